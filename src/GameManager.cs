/*
 * Runs one game session as a scene-wide manager. Start restores the saved control, handedness and
 * sensitivity settings, activates the map and starts a coroutine that fills traffic, spawns the
 * active vehicle and seats the player in it. Update then handles the back key, the pause and
 * backscreen flow, and controller shortcuts for camera, vehicle entry and siren or hose. Pause,
 * backscreen and mute each store a "before" value, so closing one restores the earlier state.
 * Purchase events from the billing agent apply premium handling, and CleanupLevel tears vehicles,
 * traffic, missions and input back down.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Audio;

public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake to the first GameManager that wakes; a later instance leaves the existing
	/// reference in place.
	/// </summary>
	public static GameManager Instance;

	public AudioMixer MainAudioMixer;

	public enum ControlMethods { Joystick, Tilt}
	public ControlMethods SelectedControlMethod;

	/// <summary>
	/// Captured only when pausing actually starts, so unpausing restores the speed the game had
	/// before, not a forced 1.
	/// </summary>
	private float TimescaleBeforePause;

	/// <summary>
	/// Remembers whether audio was already muted before pausing, so unpausing does not unmute a
	/// player who had muted on purpose.
	/// </summary>
	private bool MutedStateBeforePause;

	public GameObject ButtonControlsContainer;
	public GameObject TiltControlsContainer;

	public bool AskControlSelectionFirstLaunch = true;
	public bool AlwaysAskControlSelection = false;
	public bool AlwaysAskVehicleSelection = false;

	public bool IsAndroidTVBuild;
	public bool IsPremiumBuild;

	public UIRoot NGUIUIRoot;
	public Camera NGUIUICamera;

	public PlayerHandler Player;

	public GameObject Hose;

	public GameObject FiremanMenuModel;

	public UILabel HandedModeLabel;

	public UITweener BikeSelectFlash;
	public UITweener RespawnButtonFlash;
	public UITweener UnlinkTrailerButtonFlash;
	public UITweener RepairTrailerButtonFlash;

	public string MoreGamesURL = "https://play.google.com/store/apps/developer?id=Example+Games";

	public float MaxInterstitialWaitTime = 3f;

	/// <summary>
	/// Keeps the screen awake, keeps the game running while unfocused and asks for 60 frames per
	/// second.
	/// </summary>
	void Awake()
	{
		Instance = (Instance == null)? this : Instance;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Application.runInBackground = true;
		Application.targetFrameRate = 60;
	}

	/// <summary>
	/// Subscribes to the billing agent's static events; OnDisable removes the same three handlers,
	/// so a disabled manager stops receiving purchase callbacks.
	/// </summary>
	void OnEnable()
	{
		GoogleIABAgent.OnPurchaseCompleted += OnPurchaseCompleted;
		GoogleIABAgent.OnPurchaseFailed += OnPurchaseFailed;
		GoogleIABAgent.OnPurchaseCancelled += OnPurchaseCancelled;
	}
	void OnDisable()
	{
		GoogleIABAgent.OnPurchaseCompleted -= OnPurchaseCompleted;
		GoogleIABAgent.OnPurchaseFailed -= OnPurchaseFailed;
		GoogleIABAgent.OnPurchaseCancelled -= OnPurchaseCancelled;
	}

	public void OnPurchaseCompleted(GoogleIABReceipt Receipt)
	{
		IABInventory Item = IAB_Manager.Instance.GetItem(Receipt.sku);
		// All five premium SKUs get identical handling; any other SKU shows the invalid-purchase
		// message and changes nothing.
		switch(Receipt.sku)
		{
			case "premium":
			case "premium_highprice":
			case "premium_tv":
			case "premium_price1":
			case "premium_price2":
                MessagePopupManager.Instance.ShowMessage("Successfully Upgraded to Pro!", "You now have benefits of no ads, unlimited fuel & water and all fire trucks are now unlocked! (Including a bonus exclusive fire truck!");
                this.DisableAds();
				// Sets the persisted flag that Start checks on later launches, so the premium
				// handling is reapplied there without a new purchase event.
				SaveDataManager.Instance.PlayerAnalytics.HasPurchasedAnything = true;
				SaveDataManager.Instance.SaveSingle(SaveDataManager.SaveDataTypes.SavedData_Analytics);
				BikeSelectUpdater.Instance.UpdateScreen();
				break;
			default:
                MessagePopupManager.Instance.ShowMessage("Invalid Purchase!", "Something went wrong and the item you purchased does not exist! Please request a refund via Google Play!");
                break;
		}
	}

	/// <summary>
	/// Hides the fuel and water bar containers; Start also calls this for the TV and premium
	/// builds.
	/// </summary>
	public void DisableAds()
	{
		FuelManager.Instance.FuelContainer.SetActive(false);
		FuelManager.Instance.WaterbarContainer.SetActive(false);
	}

	public void OnPurchaseFailed(string ProductId, string Error)
	{
		MessagePopupManager.Instance.ShowMessage("Purchase Failed!", Error);
	}

	public void OnPurchaseCancelled(string ProductId)
	{
		MessagePopupManager.Instance.ShowMessage("Purchase Cancelled!", "You cancelled the purchase!");
	}

	// Use this for initialization
	void Start()
	{
		// The coroutine started by EnterGame sets the Ingame screen again, twice more, once
		// spawning has finished.
		ScreenManager.Instance.SetScreen(ScreenManager.ScreenType.Ingame, true);

		SetControlMethod(SaveDataManager.Instance.PlayerSettings.ControlMethod);
		// Passes true, so the handedness read from settings is written back and saved again at
		// startup.
		SetHandedMode(SaveDataManager.Instance.PlayerSettings.IsRightHanded, true);
		float TempSensitivity = SaveDataManager.Instance.PlayerSettings.RotationSensitivity;
		// Only saved values from 10 to 30 inclusive are kept; anything else becomes 17. For
		// example, 25 stays 25, while 5 or 40 become 17. This replaces the inspector default of 2.
		RotationSensitivity = ((TempSensitivity >= 10 && TempSensitivity <= 30) ? TempSensitivity : 17);

		//No ads for paying players or Android TV
		if(SaveDataManager.Instance.PlayerAnalytics.HasPurchasedAnything || IsAndroidTVBuild || IsPremiumBuild)
		{
			DisableAds();
		}

		SetMap(ActiveMapID);
		EnterGame();
	}

	void HandleNotificationOpened(OSNotificationOpenedResult result)
	{
	}
	
	void HandleNotificationReceived(OSNotification notification)
	{

	}

	public void SetControlMethod(ControlMethods InMethod)
	{
		SelectedControlMethod = InMethod;
		// While a controller is active, the touch containers are left untouched, but the chosen
		// method is still recorded. SetTouchUIMode re-applies it once touch input returns.
		if(!InputManager.Instance.IsControllerActive)
		{
			switch (SelectedControlMethod) {
				case ControlMethods.Joystick:
					ButtonControlsContainer.SetActive(true);
					TiltControlsContainer.SetActive(false);
					break;
				case ControlMethods.Tilt:
					ButtonControlsContainer.SetActive(false);
					TiltControlsContainer.SetActive(true);
					break;
			}
		}
	}

	public void ToggleHandedMode()
	{
		SetHandedMode(!IsRightHandedMode);

	}

	/// <summary>
	/// Shows the objects in RightHandedObjects and hides those in LeftHandedObjects, or the
	/// reverse. Settings are saved only when IsUserAction is true.
	/// </summary>
	public void SetHandedMode(bool WantRightHandedMode, bool IsUserAction = true)
	{
		IsRightHandedMode = WantRightHandedMode;
		foreach(GameObject RightHandedObject in RightHandedObjects) { RightHandedObject.SetActive(IsRightHandedMode); }
		foreach(GameObject LeftHandedObject in LeftHandedObjects) { LeftHandedObject.SetActive(!IsRightHandedMode); }
		// The label offers the opposite of the current mode. In right-handed mode it reads "Switch
		// to left handed mode".
		HandedModeLabel.text = "Switch to " + ((!IsRightHandedMode) ? "right" : "left") + " handed mode";
		if(IsUserAction)
		{
			SaveDataManager.Instance.PlayerSettings.IsRightHanded = WantRightHandedMode;
			SaveDataManager.Instance.SaveSingle(SaveDataManager.SaveDataTypes.SavedData_Settings);
		}
	}

	public bool IsPaused { get; set; }

	public bool IsMuted { get; set; }

	public bool InterstitialWanted { get; set; }

	public bool WasPausedBeforeBackscreen { get; set; }

	public bool IsBackscreenOpen { get; set; }

	public bool IsBackButtonBusy { get; set; }

	public int ActiveMapID { get; set; }

	public float TimeSinceLevelEnter { get; set; }
	public float TimeSincePaused { get; set; }

	private bool IsRightHandedMode = true;

	public List<GameObject> RightHandedObjects = new List<GameObject>();
	public List<GameObject> LeftHandedObjects = new List<GameObject>();

	public float RotationSensitivity = 2f;

	public List<GameObject> ControllerInputDisableObjects = new List<GameObject>();
	public List<GameObject> ControllerInputEnableObjects = new List<GameObject>();

	public List<GameObject> VehicleModeUI = new List<GameObject>();
	public List<GameObject> WalkingModeUI = new List<GameObject>();

	public bool IsInVehicleMode { get; set; }

	/// <summary>
	/// Re-enables the touch-only objects and hides the controller-only ones, then re-applies the
	/// saved control method. That call shows only the matching joystick or tilt container.
	/// </summary>
	public void SetTouchUIMode()
	{
		if(ControllerInputDisableObjects.Count > 0)
		{
			foreach(GameObject Input in ControllerInputDisableObjects)
			{
				Input.SetActive(true);
			}
		}
		if(ControllerInputEnableObjects.Count > 0)
		{
			foreach(GameObject Input in ControllerInputEnableObjects)
			{
				Input.SetActive(false);
			}
		}
		SetControlMethod(SaveDataManager.Instance.PlayerSettings.ControlMethod);
	}

	public void SetControllerUIMode()
	{
		if(ControllerInputDisableObjects.Count > 0)
		{
			foreach(GameObject Input in ControllerInputDisableObjects)
			{
				Input.SetActive(false);
			}
		}
		if(ControllerInputEnableObjects.Count > 0)
		{
			foreach(GameObject Input in ControllerInputEnableObjects)
			{
				Input.SetActive(true);
			}
		}
	}

	public void SetVehicleMode(bool WantVehicleMode)
	{
		// Entering the vehicle is always allowed. Leaving it is allowed only if the player can be
		// placed at the active vehicle's exit point; otherwise a message is shown for 5 seconds
		// and no state changes.
		if(WantVehicleMode || Player.CanSpawnAtPosition(VehicleManager.Instance.GetActiveVehicle().ExitTransform.position))
		{
			IsInVehicleMode = WantVehicleMode;

			foreach(GameObject UIObject in VehicleModeUI)
			{
				UIObject.SetActive(WantVehicleMode);
			}

			foreach(GameObject UIObject in WalkingModeUI)
			{
				UIObject.SetActive(!WantVehicleMode);
			}

			CameraManager.Instance.SetCameraMode(WantVehicleMode ? CameraManager.CameraMode.ThirdPerson : CameraManager.CameraMode.FirstPerson);

			// The player's spawn point is moved to the exit transform in both directions. The
			// player object is then deactivated while driving and reactivated at that point on
			// exit.
			Player.SetSpawnPosition(VehicleManager.Instance.GetActiveVehicle().ExitTransform.position, VehicleManager.Instance.GetActiveVehicle().ExitTransform.forward);
			Player.gameObject.SetActive(!WantVehicleMode);
			Hose.SetActive(!WantVehicleMode);

			if(WantVehicleMode)
			{
				SoundManager.Instance.PlaySound(SoundManager.SoundList.EnterVehicle, VehicleManager.Instance.GetActiveVehicle().Container.transform.position, 1f, 1f, false);
				// Traffic monitors the player's camera only while on foot. While driving it is
				// removed and added back on exit.
				TrafficLaneManager.Instance.RemoveMonitoredTransform(Instance.Player.CameraTransform);
			}
			else{
				SoundManager.Instance.PlaySound(SoundManager.SoundList.ExitVehicle, Player.CameraTransform.position, 1f, 1f, false);
				TrafficLaneManager.Instance.AddMonitoredTransform(Instance.Player.CameraTransform);
			}
			Player.ForceDisableHose();
		}

		else{
			IngameMessageManager.Instance.ShowMessage("车门被堵住了，稍微移动.", 5f, 1f, false);
		}
	}

	public int AnalyticsTotalRefuels { get; set; }
	public int AnalyticsTotalWaterRefills { get; set; }
	public int AnalyticsTotalInterstitialImpressions { get; set; }
	public int AnalyticsTotalBannerImpressions { get; set; }

	void Update()
	{
		if(ScreenManager.Instance.IsIngame())
		{
			TimeSinceLevelEnter += Time.deltaTime;
		}

		TimeSincePaused += Time.deltaTime;

		// IsBackButtonBusy blocks the back key entirely. Otherwise, in game and unpaused, the key
		// opens the pause screen and pauses. In every other case it toggles the backscreen.
		if(!IsBackButtonBusy && InputManager.Instance.GetBackscreenKey())
		{
			JarLoader.DoHapticFeedback(1);
			if(ScreenManager.Instance.IsIngame() && !IsPaused)
			{
				ScreenManager.Instance.SetScreen(ScreenManager.ScreenType.Pause, true);
				SetPausedState(true);
			}
			else
			{
				ToggleBackscreen();
			}
		}

		if(InputManager.Instance.IsControllerActive && ScreenManager.Instance.IsIngame())
		{
			if(InputManager.Instance.GetLeftButton())
			{
				CameraManager.Instance.NextCameraAngle();
			}
			if(InputManager.Instance.GetTopButton())
			{
				// The top button flips between driving and walking through SetVehicleMode, so the
				// exit-blocked check still applies.
				Instance.SetVehicleMode(!Instance.IsInVehicleMode);
			}

			if(InputManager.Instance.GetRightButton())
			{
				if(Instance.IsInVehicleMode)
				{
					// The right button turns the siren on or off while driving. If the vehicle has
					// no siren, the siren type is set to None and a message is shown. On foot, the
					// same button toggles the hose.
					if(VehicleManager.Instance.HasActiveVehicleGotSiren())
					{
						if(!VehicleManager.Instance.IsActiveVehicleSirenOn())
						{
							VehicleManager.Instance.ChangeSirenType(VehicleManager.SirenTypes.Stinger);
						}
						else{
							VehicleManager.Instance.ChangeSirenType(VehicleManager.SirenTypes.None);
						}
					}
					else
					{
						VehicleManager.Instance.ChangeSirenType(VehicleManager.SirenTypes.None);
						MessagePopupManager.Instance.ShowMessage("Vehicle does not have a siren attached!", "This vehicle does not have a siren!");
					}
				}
				else
				{
					Instance.Player.ToggleHose();
				}
			}


		}
	}

	public List<GameObject> MapObjects = new List<GameObject>();

	public List<Transform> SpawnPositions = new List<Transform>();


	/// <summary>
	/// Hides every map, then shows the one at index MapID. MapID must be a valid index into
	/// MapObjects, and later into SpawnPositions, or the list indexer throws.
	/// </summary>
	public void SetMap(int MapID)
	{
		ActiveMapID = MapID;
		foreach(GameObject Map in MapObjects)
		{
			Map.SetActive(false);
		}
		MapObjects[MapID].SetActive(true);

		if(TrafficLaneManager.Instance != null)
		{
			TrafficLaneManager.Instance.SetActiveMap(MapID);
		}
	}

	public void EnterGame()
	{
		StartCoroutine(LevelEnterCoroutine());
	}

	/// <summary>
	/// Spreads level setup over several frames. It hides vehicles, fills traffic, waits a frame,
	/// spawns the active vehicle at the map's spawn transform, waits again, then enters the vehicle
	/// and sets the camera.
	/// </summary>
	private IEnumerator LevelEnterCoroutine()
	{
		VehicleManager.Instance.HideAllVehicles();

		ScreenManager.Instance.SetScreen(ScreenManager.ScreenType.Ingame, true);

		if(TrafficLaneManager.Instance != null)
		{
			switch(ActiveMapID)
			{
				case 0:
					// Map 0 loops until the traffic count reaches 150 and map 1 until it reaches
					// 100. Any other map ID spawns no traffic here.
					while(TrafficLaneManager.Instance.TotalAIVehicles < 150)
					{
						TrafficLaneManager.Instance.SpawnRandomTrafficVehicle();
					}
				break;
				case 1:
					while(TrafficLaneManager.Instance.TotalAIVehicles < 100)
					{
						TrafficLaneManager.Instance.SpawnRandomTrafficVehicle();
					}
				break;
			}

		}
		yield return null;

		// Reset after the first frame so traffic spawning is not counted; Update adds frame time
		// to this counter only while the screen is in game.
		TimeSinceLevelEnter = 0;

		VehicleData Vehicle = VehicleManager.Instance.GetActiveVehicle();
		VehicleManager.Instance.SpawnVehicle(Vehicle, SpawnPositions[ActiveMapID].position, SpawnPositions[ActiveMapID].rotation);
		VehicleManager.Instance.SaveDriveDistance();


		// The calibration angle is taken during level entry, so tilt input is measured from the
		// device's orientation at that moment.
		AccelerometerManager.Instance.SetCalibrationAngle();

		yield return null;
		//Need to set it after all the spawning - housekeeping is annoying
		GameManager.Instance.SetVehicleMode(true);
		CameraManager.Instance.SetCameraAngle(CameraManager.Instance.CameraAngle, false);

		CameraManager.Instance.SetInitialCamera(Vehicle.Camera3rdPersonTransform);

		ScreenManager.Instance.SetScreen(ScreenManager.ScreenType.Ingame, true);
		yield return null;
		FiremanMenuModel.SetActive(false);
	}

	private void OnApplicationQuit()
	{
	}

	public bool HasBeenStuck { get; set; }

	public bool HasTrailerBeenBroke { get; set; }

	/// <summary>
	/// Starting a flash plays the tween forward. Stopping it rewinds the tween, disables it and
	/// forces the widget back to white, so the button does not stay stuck on a mid-tween colour.
	/// The three methods below follow the same pattern.
	/// </summary>
	public void SetIngameBikeSelectFlashState(bool IsFlashing)
	{
		if(IsFlashing)
		{
			BikeSelectFlash.PlayForward();
		}
		else{
			BikeSelectFlash.ResetToBeginning();
			BikeSelectFlash.enabled = false;
			BikeSelectFlash.GetComponent<UIWidget>().color = Color.white;
		}
	}

	public void SetIngameRespawnButtonFlashState(bool IsFlashing)
	{
		if(IsFlashing)
		{
			RespawnButtonFlash.PlayForward();
		}
		else{
			RespawnButtonFlash.ResetToBeginning();
			RespawnButtonFlash.enabled = false;
			RespawnButtonFlash.GetComponent<UIWidget>().color = Color.white;
		}
	}

	public void SetIngameUnlinkTrailerButtonFlashState(bool IsFlashing)
	{
		if(IsFlashing)
		{
			UnlinkTrailerButtonFlash.PlayForward();
		}
		else{
			UnlinkTrailerButtonFlash.ResetToBeginning();
			UnlinkTrailerButtonFlash.enabled = false;
			UnlinkTrailerButtonFlash.GetComponent<UIWidget>().color = Color.white;
		}
	}

	public void SetIngameRepairTrailerButtonFlashState(bool IsFlashing)
	{
		if(IsFlashing)
		{
			RepairTrailerButtonFlash.PlayForward();
		}
		else{
			RepairTrailerButtonFlash.ResetToBeginning();
			RepairTrailerButtonFlash.enabled = false;
			RepairTrailerButtonFlash.GetComponent<UIWidget>().color = Color.white;
		}
	}

	/// <summary>
	/// Unpauses first, which restores the time scale and mute state saved when pausing. It then
	/// stops and hides every vehicle and trailer, clears traffic, ends or cleans up the mission,
	/// and zeroes the touch input axes.
	/// </summary>
	public void CleanupLevel()
	{
		SetPausedState(false);
	
		CameraManager.Instance.SetCameraMode(CameraManager.CameraMode.Menu);
		for(int i = 0; i < VehicleManager.Instance.Vehicles.Count; i++)
		{
			Rigidbody ActiveRigidbody = VehicleManager.Instance.Vehicles[i].SelfRigidbody;
			GameObject ActiveTrailer = VehicleManager.Instance.Vehicles[i].TrailerContainer;
			if(ActiveTrailer != null)
			{
				TrailerController ActiveTrailerController = VehicleManager.Instance.Vehicles[i].TrailerControl;
				{
					if(ActiveTrailerController != null)
					{
						Rigidbody TrailerRigidbody = ActiveTrailerController.SelfRigidbody;
						if(TrailerRigidbody != null)
						{
							// Zeroing both velocities before deactivation keeps any stored motion
							// from carrying over when the trailer is shown again.
							TrailerRigidbody.velocity = Vector3.zero;
							TrailerRigidbody.angularVelocity = Vector3.zero;
						}
					}
				}
				ActiveTrailer.SetActive(false);
			}

			ActiveRigidbody.velocity = Vector3.zero;
			ActiveRigidbody.angularVelocity = Vector3.zero;




			// Drag is cleared to 0 along with the velocities, so the body starts the next level
			// without drag from this one.
			ActiveRigidbody.drag = 0;

			if(VehicleManager.Instance.Vehicles[i].CarScript != null)
			{
				VehicleManager.Instance.Vehicles[i].CarScript.ResetVehicle();
			}

			VehicleManager.Instance.DestroyJoint(VehicleManager.Instance.Vehicles[i]);
			VehicleManager.Instance.Vehicles[i].Container.SetActive(false);

		}
		if(TrafficLaneManager.Instance != null)
		{
			TrafficLaneManager.Instance.DespawnAllTraffic();
			TrafficLaneManager.Instance.ClearMonitoredTransforms();
		}


		// A running mission is failed with the reason "Quit to menu"; otherwise only the mission
		// manager's cleanup runs.
		if(FireMissionManager.Instance.IsInMission)
		{
			FireMissionManager.Instance.MissionFailed("Quit to menu");
		}
		else{
			FireMissionManager.Instance.Cleanup();
		}

		if(Joystick_NGUI.Instance != null)
		{
			Joystick_NGUI.Instance.ResetPosition();
		}
		if(InputManager.Instance != null)
		{
			InputManager.Instance.SetAxis("Vertical_TouchInput", 0);
			InputManager.Instance.SetAxis("Lean_TouchInput", 0);
			InputManager.Instance.SetAxis("Horizontal_TouchInput", 0);
			InputManager.Instance.SetAxis("Acceleration", 0);
		}

	}

	/// <summary>
	/// Runs on both gaining and losing focus. It recentres the joystick and zeroes the touch axes
	/// so input held when focus changed is not kept.
	/// </summary>
	private void OnApplicationFocus(bool IsFocused)
	{
		if(Joystick_NGUI.Instance != null)
		{
			Joystick_NGUI.Instance.ResetPosition();
		}
		if(InputManager.Instance != null)
		{
			InputManager.Instance.SetAxis("Vertical_TouchInput", 0);
			InputManager.Instance.SetAxis("Lean_TouchInput", 0);
			InputManager.Instance.SetAxis("Horizontal_TouchInput", 0);
			InputManager.Instance.SetAxis("Acceleration", 0);
		}


	}

	public void CarDestroyed()
	{
		VehicleManager.Instance.FlipVehicle();
	}

	/// <summary>
	/// Calls a Java method named Quit on the current Android activity through Unity's player class;
	/// both Java handles are disposed after the call.
	/// </summary>
	public void GoMainMenu()
	{
		using(AndroidJavaClass unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using(AndroidJavaObject currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				currentActivity.Call("Quit");
			}
		}
	}

	/// <summary>
	/// Moves the active vehicle, and any trailer, by an offset while keeping their motion.
	/// Velocities are saved, the bodies are made kinematic, moved, made non-kinematic again and the
	/// saved velocities reapplied. The camera is moved by the same final offset.
	/// </summary>
	public void SeamlessTeleport(Vector3 MovementAmount)
	{
		VehicleData Vehicle = VehicleManager.Instance.GetActiveVehicle();
		if(Vehicle.CarScript != null)
		{
			Vector3 CarVeloc = Vehicle.CarScript.SelfRigidbody.velocity;
			Vector3 CarAngularVeloc = Vehicle.CarScript.SelfRigidbody.angularVelocity;

			bool HasTrailer = Vehicle.TrailerControl != null;
			Vector3 TrailerVeloc = HasTrailer ? Vehicle.TrailerControl.SelfRigidbody.velocity : Vector3.zero;
			Vector3 TrailerAngularVeloc = HasTrailer ? Vehicle.TrailerControl.SelfRigidbody.angularVelocity : Vector3.zero;
			Vehicle.CarScript.SelfRigidbody.isKinematic = true;
			if(HasTrailer)
				Vehicle.TrailerControl.SelfRigidbody.isKinematic = true;

			Vector3 Destination = Vehicle.CarScript.transform.position + MovementAmount;

			RaycastHit Hit;
			// Casts down from 10 units above the target to snap it to the ground. For example, car
			// at (0,0,0) with offset (100,0,0) and ground hit at y=2 gives destination (100,2,0)
			// and offset (100,2,0). With no hit, the original offset is kept.
			if(Physics.Raycast(Destination + Vector3.up * 10, Vector3.down, out Hit))
			{
				Destination = Hit.point;
				MovementAmount = Destination - Vehicle.CarScript.transform.position;
			}

			Vehicle.CarScript.SelfRigidbody.position = Destination;
			Vehicle.CarScript.SelfRigidbody.isKinematic = false;
			Vehicle.CarScript.SelfRigidbody.velocity = CarVeloc;
			Vehicle.CarScript.SelfRigidbody.angularVelocity = CarAngularVeloc;
			if(HasTrailer)
			{
				// The trailer is shifted by the ground-corrected offset, not re-raycast, so it
				// keeps its position relative to the car.
				Vehicle.TrailerControl.SelfRigidbody.position = Vehicle.TrailerControl.SelfRigidbody.position + MovementAmount;
				Vehicle.TrailerControl.SelfRigidbody.isKinematic = false;
				Vehicle.TrailerControl.SelfRigidbody.velocity = TrailerVeloc;
				Vehicle.TrailerControl.SelfRigidbody.angularVelocity = TrailerAngularVeloc;
			}

		}
		// Runs even when the vehicle has no car script; in that case only the camera moves.
		CameraManager.Instance.SeamlessTeleport(MovementAmount);
	}

	//Menu functions
	
	public void ToggleBackscreen()
	{
		SetBackscreenState(!IsBackscreenOpen);
	}

	/// <summary>
	/// Does nothing if the state is unchanged. Opening stores whether the game was already paused;
	/// closing restores that state. For example, opening the backscreen from the pause screen and
	/// closing it again leaves the game paused.
	/// </summary>
	public void SetBackscreenState(bool BackscreenState)
	{
		if(IsBackscreenOpen == BackscreenState)
		{
			return;
		}
		IsBackscreenOpen = BackscreenState;
		if(IsBackscreenOpen)
		{
			WasPausedBeforeBackscreen = IsPaused;
			SetPausedState(true);
			IAS_Manager.RefreshBanners(0, 1);
		}
		else{
			SetPausedState(WasPausedBeforeBackscreen);
			IAS_Manager.RefreshBanners(0, 1);
		}
	}

	public void TogglePausedState()
	{
		SetPausedState(!IsPaused);
	}

	/// <summary>
	/// Returns early when the state is unchanged, so a second pause cannot overwrite the saved time
	/// scale and mute state with 0 and muted.
	/// </summary>
	public void SetPausedState(bool PauseState)
	{
		if(IsPaused == PauseState)
		{
			return;
		}
		IsPaused = PauseState;
		if(PauseState)
		{
			MutedStateBeforePause = IsMuted;
			TimescaleBeforePause = Time.timeScale;
			SetMutedState(true);
			// With the time scale at 0, Time.deltaTime is 0, so the two counters in Update stop
			// growing while paused.
			Time.timeScale = 0;
			FireMissionManager.Instance.TempHidePrompt();
		}
		else{
			SetMutedState(MutedStateBeforePause);
			Time.timeScale = TimescaleBeforePause;
			// After the reset, TimeSincePaused measures time since the most recent unpause.
			TimeSincePaused = 0;
		}
	}

	/// <summary>
	/// Drives the mixer's exposed "MasterVolume" parameter: 0 dB for normal level, -80 dB for mute,
	/// which is the bottom of Unity's mixer attenuation range.
	/// </summary>
	public void SetMutedState(bool MutedState)
	{
		if(IsMuted == MutedState)
		{
			return;
		}
		IsMuted = MutedState;
		if(!MutedState)
		{
			MainAudioMixer.SetFloat("MasterVolume", 0);
		}
		else{
			MainAudioMixer.SetFloat("MasterVolume", -80);
		}
	}

	public void OpenMoreGamesLink()
	{
		Application.OpenURL(MoreGamesURL);
	}

	public void OpenRateLink()
	{
		// Builds the store page address from the running app's bundle identifier.
		Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
	}
}
