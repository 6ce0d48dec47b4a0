// The host's two scenes, built in code as the engine would load them from the scene files: the
// objects the scripts find by name or hold in fields, their fields set, and the button calls the
// inspector would wire. Blank objects stand for the art.
using System.Collections.Generic;
using BRIDAVEX;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// The layer numbers are used both on the boxes and, shifted into masks, for the player: 1
	/// &lt;&lt; 8 is 256.
	/// </summary>
	public const int GroundLayer = 8, ObstacleLayer = 9;

	public static void Register()
	{
		// Index 0 is the menu that Program loads first; index 1 is the game scene.
		SceneManager.Register(0, BuildMenu);
		SceneManager.Register(1, BuildGame);
	}

	/// <summary>
	/// SetParent with false keeps the new object's local values, so position is local to the
	/// parent, or world when parent is null; the active state is set last, after the object is
	/// placed.
	/// </summary>
	static GameObject Make(string name, Transform parent = null, bool active = true, Vector3 position = default)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		go.transform.localPosition = position;
		go.SetActive(active);
		return go;
	}

	static T Make<T>(string name, Transform parent = null, bool active = true) where T : Component => Make(name, parent, active).AddComponent<T>();

	static void MakeButton(string name, Transform parent, UnityEngine.Events.UnityAction onClick) => Make<Button>(name, parent).onClick.AddListener(onClick);

	static UILabel Label(string name, Transform parent, bool active = true) => Make<UILabel>(name, parent, active);

	/// <summary>
	/// Size is the collider's full extent, so the box sits centred on position.
	/// </summary>
	static void Box(string name, Transform parent, int layer, Vector3 position, Vector3 size)
	{
		GameObject go = Make(name, parent, true, position);
		go.layer = layer;
		go.AddComponent<BoxCollider>().size = size;
	}

	static void BuildMenu()
	{
		Make("ParentCanvas");
		Transform models = Make("CarModelPoint").transform;
		// Four hidden menu models, one per truck built in the game scene.
		for (int i = 0; i < 4; i++)
			Make("FireTruckModel" + i, models, false);
		Make<GameStartViewBtn>("GameStartViewBtn");
		TimeGame timer = Make<TimeGame>("TimeGame");
		// Both TimeGame panels start hidden; each holds a button wired straight to the TimeGame
		// handler for that panel.
		timer.Puse = Make("Puse", timer.transform, false);
		MakeButton("OK_Btn", timer.Puse.transform, timer.OKButton);
		timer.RemoveGame = Make("RemoveGame", timer.transform, false);
		MakeButton("Remove_Btn", timer.RemoveGame.transform, timer.RemoveGameButton);
	}

	static void BuildGame()
	{
		// Managers first: the interface reads them when it wakes.
		Make<SaveDataManager>("SaveDataManager");
		Make<InputManager>("InputManager");
		Make<AccelerometerManager>("AccelerometerManager");
		Make<RopeHandler>("RopeHandler");
		VehicleManager vehicles = Make<VehicleManager>("VehicleManager");
		CameraManager cameras = Make<CameraManager>("CameraManager");
		cameras.CameraTransform = Make<Camera>("Main Camera").transform;
		cameras.MenuCameraPoint = Make("MenuCameraPoint", null, true, new Vector3(0, 5, -20)).transform;
		SoundManager sound = Make<SoundManager>("SoundManager");
		// The source lives on the manager's own object, so PlaySound moving the source moves that
		// object.
		sound.Source = sound.gameObject.AddComponent<AudioSource>();
		// Clip order must follow SoundList, which indexes this list: EnterVehicle at 0,
		// ExitVehicle at 1.
		sound.Clips = new List<AudioClip> { new AudioClip { name = "EnterVehicle" }, new AudioClip { name = "ExitVehicle" } };
		GameManager game = Make<GameManager>("GameManager");
		game.MainAudioMixer = new AudioMixer();
		game.FiremanMenuModel = Make("FiremanMenuModel");

		TrafficLaneManager traffic = Make<TrafficLaneManager>("TrafficLaneManager");
		// The template stays inactive; SpawnRandomTrafficVehicle instantiates it and activates
		// each copy.
		traffic.TrafficVehiclePrefab = Make("TrafficCar", null, false);
		for (int map = 0; map < 2; map++)
		{
			// Map roots sit 1000 apart on x, and each map's index is its place in MapObjects and
			// MapLaneContainers alike.
			Transform mapRoot = Make("Map" + map, null, true, new Vector3(map * 1000, 0, 0)).transform;
			game.MapObjects.Add(mapRoot.gameObject);
			// A slab 1 m thick centred half a metre down puts the ground's top at y = 0.
			Box("Ground", mapRoot, GroundLayer, new Vector3(0, -0.5f, 0), new Vector3(2000, 1, 2000));
			game.SpawnPositions.Add(Make("SpawnPoint", mapRoot).transform);
			Transform lanes = Make("TrafficLanes", mapRoot).transform;
			traffic.MapLaneContainers.Add(lanes);
			// With LaneLength 500, Lane0 runs from z -250 to 250 along +z, and Lane1, turned 180
			// degrees, runs from 250 back to -250; both are relative to the map root.
			Make("Lane0", lanes, true, new Vector3(12, 0, -250));
			Make("Lane1", lanes, true, new Vector3(16, 0, 250)).transform.rotation = Quaternion.Euler(0, 180, 0);
		}
		// Only map 0 gets a wall, on the obstacle layer that the player's masks test.
		Box("Wall", game.MapObjects[0].transform, ObstacleLayer, new Vector3(-10, 2, 0), new Vector3(1, 4, 40));

		// The four trucks in the garage's order, each towing a trailer.
		for (int i = 0; i < 4; i++)
		{
			// The controller shares the truck's rigidbody, and the trailer is a separate root
			// object that TrailerController places on the hitch each physics step; the hitch is a
			// child of the truck 6 m behind it.
			GameObject truck = Make("FireTruck" + i);
			VehicleData data = truck.AddComponent<VehicleData>();
			data.Container = truck;
			data.SelfRigidbody = truck.AddComponent<Rigidbody>();
			data.CarScript = truck.AddComponent<VehicleController>();
			data.CarScript.SelfRigidbody = data.SelfRigidbody;
			truck.AddComponent<VehicleStandardInput>();
			data.Siren = Make("Siren", truck.transform, false);
			data.ExitTransform = Make("ExitPoint", truck.transform, true, new Vector3(-2.5f, 0, 1)).transform;
			data.Camera3rdPersonTransform = Make("CameraPoint", truck.transform, true, new Vector3(0, 2, 0)).transform;
			data.HoseConnectionPoint = Make("HosePoint", truck.transform, true, new Vector3(0, 1, -3)).transform;
			data.TrailerContainer = Make("Trailer" + i);
			data.TrailerControl = data.TrailerContainer.AddComponent<TrailerController>();
			data.TrailerControl.SelfRigidbody = data.TrailerContainer.AddComponent<Rigidbody>();
			data.TrailerControl.Hitch = Make("Hitch", truck.transform, true, new Vector3(0, 0, -6)).transform;
			// Vehicles are added in loop order, so list index i is FireTruck i.
			vehicles.Vehicles.Add(data);
		}

		PlayerHandler player = Make<PlayerHandler>("Player", null, false);
		player.GroundLayers = 1 << GroundLayer;
		player.ObstacleLayers = 1 << ObstacleLayer;
		player.ExitVehicleObstacleLayers = 1 << ObstacleLayer;
		player.CameraTransform = Make("PlayerCamera", player.transform).transform;
		// The nozzle is a child of the player's camera, so it turns with the view.
		player.FireHose = Make("FireHose", player.CameraTransform, true, new Vector3(0.3f, -0.4f, 0.5f)).transform;
		player.WaterSystem = Make<ParticleSystem>("Water", player.FireHose);
		// Emission and main are module structs whose setters write through to the particle system,
		// so assigning to these locals changes the system.
		ParticleSystem.EmissionModule emission = player.WaterSystem.emission;
		emission.rateOverTime = 200f;
		ParticleSystem.MainModule main = player.WaterSystem.main;
		main.gravityModifier = 0.2f;
		player.WaterHoseSound = Make<AudioSource>("HoseSound", player.transform);
		game.Player = player;

		// The hose: pinned to the truck at one end and to the player's nozzle at the other.
		game.Hose = Make("Hose", null, false);
		RopeJoint[] joints = new RopeJoint[4];
		for (int i = 0; i < joints.Length; i++)
		{
			joints[i] = Make<RopeJoint>("RopeJoint" + i, game.Hose.transform);
			joints[i].gameObject.AddComponent<Rigidbody>();
			joints[i].RopeID = i;
		}
		// Links the four joints in order: joint 0 has no previous transform and joint 3's next is
		// the nozzle, and both ends are flagged as fixed below.
		for (int i = 0; i < joints.Length; i++)
		{
			joints[i].ConnectedTransformPrev = i > 0 ? joints[i - 1].transform : null;
			joints[i].ConnectedTransformNext = i < joints.Length - 1 ? joints[i + 1].transform : player.FireHose;
		}
		joints[0].IsFixedJointPrev = true;
		joints[joints.Length - 1].IsFixedJointNext = true;

		// The NGUI interface.
		GameObject uiRoot = Make("UI Root");
		game.NGUIUIRoot = uiRoot.AddComponent<UIRoot>();
		game.NGUIUICamera = Make<Camera>("UICamera", uiRoot.transform);
		ScreenManager screens = Make<ScreenManager>("ScreenManager");
		// Order matters: index 0 is the in-game screen, used below as the parent of most widgets,
		// and index 1 is the pause screen; all four start hidden.
		foreach (string screen in new[] { "IngameScreen", "PauseScreen", "OutOfFuelScreen", "OutOfWaterScreen" })
			screens.ScreenObj.Add(Make(screen, uiRoot.transform, false));
		Transform ingame = screens.ScreenObj[0].transform;
		Make<NewOnEnaBle>("NewOnEnaBle", screens.ScreenObj[1].transform);

		IngameLabelManager labels = Make<IngameLabelManager>("IngameLabelManager");
		labels.SpeedLabel = Label("SpeedLabel", ingame);
		labels.SirenLabel = Label("SirenLabel", ingame);
		game.HandedModeLabel = Label("HandedModeLabel", ingame);
		Transform touch = Make("TouchControls", ingame).transform;
		// Touch controls go in the list hidden when a controller is used and the hints in the list
		// shown then; the hints start hidden to match touch mode.
		game.ControllerInputDisableObjects.Add(touch.gameObject);
		game.ControllerInputEnableObjects.Add(Make("ControllerHints", ingame, false));
		game.ButtonControlsContainer = Make("ButtonControls", touch);
		game.TiltControlsContainer = Make("TiltControls", touch, false);
		// One movement button per enum value on the button layout.
		foreach (PlayerMovementButtonHandler.Type type in System.Enum.GetValues<PlayerMovementButtonHandler.Type>())
			Make<PlayerMovementButtonHandler>(type + "_Btn", game.ButtonControlsContainer.transform).ButtonType = type;
		// The tilt UI's pedals; tilt steers.
		foreach (PlayerMovementButtonHandler.Type type in new[] { PlayerMovementButtonHandler.Type.MoveForward, PlayerMovementButtonHandler.Type.MoveBackward })
			Make<PlayerMovementButtonHandler>(type + "_Btn", game.TiltControlsContainer.transform).ButtonType = type;
		Make<Joystick_NGUI>("Joystick", game.ButtonControlsContainer.transform);
		// The right-handed layout and the vehicle controls start shown, and their left-handed and
		// walking counterparts start hidden.
		game.RightHandedObjects.Add(Make("RightHandedLayout", ingame));
		game.LeftHandedObjects.Add(Make("LeftHandedLayout", ingame, false));
		game.VehicleModeUI.Add(Make("VehicleControls", ingame));
		game.WalkingModeUI.Add(Make("WalkingControls", ingame, false));
		// Flash returns each button's tweener disabled; the show command prints flashing only once
		// it is enabled.
		game.BikeSelectFlash = Flash("BikeSelect_Btn", ingame);
		game.RespawnButtonFlash = Flash("Respawn_Btn", ingame);
		game.UnlinkTrailerButtonFlash = Flash("UnlinkTrailer_Btn", ingame);
		game.RepairTrailerButtonFlash = Flash("RepairTrailer_Btn", ingame);

		FuelManager fuel = Make<FuelManager>("FuelManager");
		fuel.FuelContainer = Make("FuelBar", ingame);
		fuel.WaterbarContainer = Make("WaterBar", ingame);
		// The label starts hidden; ShowMessage activates its object, and Update hides it again
		// when the time runs out.
		Make<IngameMessageManager>("IngameMessageManager").MessageLabel = Label("MessageLabel", ingame, false);
		MessagePopupManager popup = Make<MessagePopupManager>("MessagePopupManager");
		popup.PopupContainer = Make("Popup", uiRoot.transform, false);
		popup.TitleLabel = Label("PopupTitle", popup.PopupContainer.transform);
		popup.MessageLabel = Label("PopupMessage", popup.PopupContainer.transform);
		BikeSelectUpdater select = Make<BikeSelectUpdater>("BikeSelectUpdater");
		// Locks exist only for trucks 1 to 3, so truck 0 is never locked; BikeSelectUpdater hides
		// them all once anything is bought.
		for (int i = 1; i < 4; i++)
			select.LockedObjects.Add(Make("TruckLock" + i, ingame));
		Make<FireMissionManager>("FireMissionManager").MissionPrompt = Make("MissionPrompt", ingame, false);

		IAB_Manager shop = Make<IAB_Manager>("IAB_Manager");
		// One inventory entry per product ID, with only the ID filled.
		foreach (string product in new[] { "premium", "premium_highprice", "premium_price1", "premium_price2", "premium_tv" })
			shop.ItemList.Add(new IABInventory { ProductID = product });
		IAB_PriceHandler price = Make<IAB_PriceHandler>("ProPriceLabel", ingame);
		price.SelfUILabel = price.gameObject.AddComponent<UILabel>();
		price.PrependString = "Go Pro! Only [s]";
		price.AppendString = "[/b]";
		shop.PriceHandlers.Add(price);

		SunAndMoon sky = Make<SunAndMoon>("SunAndMoon");
		sky.sun = Make("Sun");
		sky.sunBox = Make("SunSkybox");
		sky.moonBox = Make("MoonSkybox", null, false);
		sky.swaySun = 10;
		GameObject title = Make("TextExtision", ingame);
		title.AddComponent<UILabel>();
		title.AddComponent<TextExtision>().Chinese = "消防车";
		MYAD ad = Make<MYAD>("MYAD");
		// The ad object gets a Button wired to ShowAD, so the click command can trigger it by
		// name.
		ad.gameObject.AddComponent<Button>().onClick.AddListener(ad.ShowAD);
		Make<Test>("Test");
	}

	static UITweener Flash(string name, Transform parent)
	{
		GameObject button = Make(name, parent);
		button.AddComponent<UIWidget>();
		UITweener tween = button.AddComponent<UITweener>();
		tween.enabled = false;
		return tween;
	}
}
