/*
 * Drives the game through the shared GameTest helpers: each test enters a level, feeds script
 * lines to Run, then checks the scene by object name, the labels and the stored preferences. Truck
 * and Traffic look their objects up again on each read, so they follow whatever the current level
 * has spawned.
 */
using System.Linq;
using BRIDAVEX;
using UnityEngine;
using Xunit;

public class DrivingTests : GameTest
{
	/// <summary>
	/// Name of the default truck, garage index 0; EnterGame(1) spawns FireTruck1 instead, as the
	/// first test checks.
	/// </summary>
	static VehicleController Truck => Find<VehicleController>("FireTruck0");

	static GameObject[] Traffic => Engine.Roots.Where(o => o.name == "TrafficCar(Clone)").ToArray();

	[Fact]
	public void LevelStartAppliesTheSavedSettingsHidesAdsForPayersAndSpawnsTrafficAndTheChosenTruck()
	{
		// 30 miles is the mileage at which the garage tests unlock truck 1, so EnterGame(1) below
		// can start it.
		PlayerPrefs.SetFloat("DriveDistance", 30);
		Saved(new SettingsStore(true, true, GameManager.ControlMethods.Tilt) { IsRightHanded = false, RotationSensitivity = 25 },
			new AnalyticsStore { HasPurchasedAnything = true });

		EnterGame(1);

		Assert.True(Shown("TiltControls"));
		Assert.False(Shown("ButtonControls"));
		Assert.True(Shown("LeftHandedLayout"));
		Assert.False(Shown("RightHandedLayout"));
		Assert.Equal(25f, GameManager.Instance.RotationSensitivity);
		Assert.False(Shown("FuelBar"));
		Assert.False(Shown("WaterBar"));
		Assert.Equal(150, Traffic.Length);
		Assert.True(Shown("FireTruck1"));
		Assert.True(Shown("Trailer1"));
		Assert.False(Shown("FireTruck0"));
		Assert.True(GameManager.Instance.IsInVehicleMode);
		Assert.True(Shown("VehicleControls"));
		Assert.False(Shown("Player"));
		Assert.False(Shown("FiremanMenuModel"));
	}

	[Theory]
	[InlineData("buttons")]
	[InlineData("controller")]
	[InlineData("tilt")]
	public void DrivingShowsTheSpeedInMphAndSavesTheMileage(string source)
	{
		EnterGame();
		switch (source)
		{
			case "buttons":
				Run("send MoveForward_Btn OnPress true", "send MoveRight_Btn OnPress true");
				break;
			case "controller":
				Run("controller on", "stick 1 1");
				break;
			case "tilt":
				Run("send GameManager SetControlMethod Tilt", "tilt 0.5 0 -1", "send MoveForward_Btn OnPress true");
				break;
		}
		Run("wait 3");

		Assert.InRange(Truck.speed, 20f, 23f);
		Assert.True(Truck.transform.position.x > 1);
		// 2.23694 converts m/s to mph: at 21 m/s that is 46.98, shown as 47 mph.
		Assert.Equal("[b]Speed:[/b] " + Mathf.RoundToInt(Truck.speed * 2.23694f) + " mph", Label("SpeedLabel"));
		// Straight-line distance from the origin, where the truck starts, in miles of 1609.344 m;
		// the saved mileage must lie between half of it and all of it.
		float miles = Truck.transform.position.magnitude / 1609.344f;
		Assert.InRange(PlayerPrefs.GetFloat("DriveDistance"), miles / 2, miles);
	}

	[Fact]
	public void ControllerButtonTogglesTheSirenAndItsLabelAndATruckWithoutOneGetsThePopup()
	{
		EnterGame();
		// The siren label starts at None; with a controller on, each JoystickButton1 press
		// switches between None and Stinger and shows or hides the Siren object.
		Assert.Equal("None", Label("SirenLabel"));

		Run("controller on", "key JoystickButton1");
		Assert.Equal("Stinger", Label("SirenLabel"));
		Assert.True(Shown("Siren"));

		Run("key JoystickButton1");
		Assert.Equal("None", Label("SirenLabel"));
		Assert.False(Shown("Siren"));
		Assert.False(Shown("Popup"));

		Find<VehicleData>("FireTruck0").Siren = null;
		Run("key JoystickButton1");
		Assert.Equal("Vehicle does not have a siren attached!", Label("PopupTitle"));
	}

	[Fact]
	public void HandedModeControlMethodAndControllerSwapTheTouchInterface()
	{
		EnterGame();
		Assert.Equal("Switch to left handed mode", Label("HandedModeLabel"));

		Run("send GameManager ToggleHandedMode");
		Assert.True(Shown("LeftHandedLayout"));
		Assert.False(Shown("RightHandedLayout"));
		Assert.Equal("Switch to right handed mode", Label("HandedModeLabel"));

		Run("send GameManager SetControlMethod Tilt");
		Assert.True(Shown("TiltControls"));
		Assert.False(Shown("ButtonControls"));

		Run("controller on");
		Assert.False(Shown("TouchControls"));
		Assert.True(Shown("ControllerHints"));

		Run("controller off");
		Assert.True(Shown("TouchControls"));
		Assert.False(Shown("ControllerHints"));
	}

	[Fact]
	public void SeamlessTeleportFlipCleanupAndTheSecondMap()
	{
		EnterGame();
		Transform truck = Truck.transform, camera = GameObject.Find("Main Camera").transform;
		Vector3 view = camera.position;

		// The truck, its trailer 6 behind and the camera are all shifted by x 50, while the y of 3
		// is not kept: the truck lands on (50, 0, 0) and the trailer on (50, 0, -6).
		GameManager.Instance.SeamlessTeleport(new Vector3(50, 3, 0));
		Assert.Equal(new Vector3(50, 0, 0), truck.position);
		Assert.Equal(new Vector3(50, 0, -6), GameObject.Find("Trailer0").transform.position);
		Assert.Equal(view + new Vector3(50, 0, 0), camera.position);
		VehicleManager.Instance.GetActiveVehicle().TrailerControl = null;
		GameManager.Instance.SeamlessTeleport(new Vector3(50, 0, 0));
		Assert.Equal(new Vector3(100, 0, 0), truck.position);
		Assert.False(truck.GetComponent<Rigidbody>().isKinematic);

		// Euler(0, 90, 180) turns the truck upside down while it faces +x; CarDestroyed must bring
		// its up back to world up and set it at a height of 1.
		truck.rotation = Quaternion.Euler(0, 90, 180);
		Run("send GameManager CarDestroyed");
		Assert.True((truck.up - Vector3.up).magnitude < 1e-3f);
		Assert.Equal(1f, truck.position.y, 3);

		Run("send GameManager CleanupLevel");
		Assert.False(Shown("FireTruck0"));
		Assert.False(Shown("Trailer0"));
		Assert.Empty(Traffic);
		Assert.Equal(GameObject.Find("MenuCameraPoint").transform.position, camera.position);

		// On map 1 the truck starts at x 1000 and all 100 cars lie further along +x.
		Run("send GameManager SetMap 1", "send GameManager EnterGame", "wait 0.1");
		Assert.False(Shown("Map0"));
		Assert.Equal(new Vector3(1000, 0, 0), Truck.transform.position);
		Assert.Equal(100, Traffic.Length);
		Assert.All(Traffic, car => Assert.True(car.transform.position.x > 1000));
	}

	[Theory]
	[InlineData("SetIngameBikeSelectFlashState", "BikeSelect_Btn")]
	[InlineData("SetIngameRespawnButtonFlashState", "Respawn_Btn")]
	[InlineData("SetIngameUnlinkTrailerButtonFlashState", "UnlinkTrailer_Btn")]
	[InlineData("SetIngameRepairTrailerButtonFlashState", "RepairTrailer_Btn")]
	public void FlashStateStartsAndStopsTheButtonsTween(string method, string button)
	{
		EnterGame();
		// The colour is set to red before the stop, so the final white shows that the stop
		// restores it.
		UITweener tween = Find<UITweener>(button);

		Run("send GameManager " + method + " true", "wait 0.5");
		Assert.True(tween.enabled);
		Assert.True(tween.tweenFactor > 0);

		Find<UIWidget>(button).color = Color.red;
		Run("send GameManager " + method + " false");
		Assert.False(tween.enabled);
		Assert.Equal(0f, tween.tweenFactor);
		Assert.Equal(Color.white, Find<UIWidget>(button).color);
	}

	// Speed in m/s, then the touch throttle and steer; the inputs the truck gets.
	[Theory]
	[InlineData(-1f, 0.6f, 0f, 0.6f, 0f, 0f)]
	[InlineData(-1f, 0f, 0f, 0.1f, 0f, 0f)]
	[InlineData(-5f, -0.6f, 0f, 0f, 0f, -0.6f)]
	[InlineData(1f, 0.6f, 0f, 0f, 0f, 0.6f)]
	[InlineData(1f, 0f, 0f, 0.1f, 0f, 0f)]
	[InlineData(9.9f, -0.8f, 1f, 0.8f, 0f, 0f)]
	[InlineData(10f, -0.8f, 0.1f, 0.8f, 0f, 0f)]
	[InlineData(10f, -0.8f, -0.11f, 0f, 0.8f, 0f)]
	[InlineData(0.99f, 0f, 0.5f, 1f, 1f, 0f)]
	[InlineData(-0.99f, -0.5f, 0f, 0f, 0f, -0.5f)]
	public void InputTurnsIntoBrakeHandbrakeAndThrottleBySpeed(float speed, float throttle, float steer, float brake, float handbrake, float throttleOut)
	{
		EnterGame();
		Truck.SelfRigidbody.isKinematic = true;
		Truck.speed = speed;
		InputManager.Instance.SetAxis("Vertical_TouchInput", throttle);
		InputManager.Instance.SetAxis("Horizontal_TouchInput", steer);

		Run("wait 0.02");

		// Steer passes through unchanged in every row. Throttle against the direction of travel
		// becomes brake (-1 m/s with 0.6 gives brake 0.6). No throttle at ±1 m/s gives a 0.1
		// brake. Backward throttle at 10 m/s with steer past 0.1 becomes handbrake (-0.11 gives
		// 0.8), but it stays brake at 9.9 m/s or at steer 0.1. At 0.99 m/s with no throttle both
		// brakes are full.
		Assert.Equal(brake, Truck.brakeInput, 4);
		Assert.Equal(handbrake, Truck.handbrakeInput, 4);
		Assert.Equal(throttleOut, Truck.throttleInput, 4);
		Assert.Equal(steer, Truck.steerInput, 4);
	}

	[Fact]
	public void LeftWhileDrivingTheTruckIsHeldWithFullBrakes()
	{
		EnterGame();
		Run("send MoveForward_Btn OnPress true", "wait 1", "send GameManager SetVehicleMode false", "wait 2");
		Vector3 stopped = Truck.transform.position;
		Run("wait 1");

		Assert.Equal(1f, Truck.brakeInput);
		Assert.Equal(1f, Truck.handbrakeInput);
		Assert.Equal(0f, Truck.speed);
		Assert.Equal(stopped, Truck.transform.position);
	}
}
