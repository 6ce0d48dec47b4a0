/*
 * Tests the on-foot part. Each test enters a level with truck 0 and sends SetVehicleMode false,
 * then checks the walking view, the camera, movement, traffic and the hose by object name. The
 * truck starts at the origin, so the player steps out at x -2.5, z 1.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class OnFootTests : GameTest
{
	static PlayerHandler Player => GameManager.Instance.Player;

	static Vector3 At(string name) => GameObject.Find(name).transform.position;

	static void LeaveTheTruck()
	{
		EnterGame();
		Run("send GameManager SetVehicleMode false");
	}

	[Fact]
	public void LeavingTheTruckShowsTheWalkingViewAndFirstPersonCameraUntilBackInside()
	{
		LeaveTheTruck();

		Assert.False(GameManager.Instance.IsInVehicleMode);
		Assert.True(Shown("WalkingControls"));
		Assert.False(Shown("VehicleControls"));
		Assert.True(Shown("Hose"));
		Assert.Equal((-2.5f, 1f), (At("Player").x, At("Player").z));
		Assert.Equal("ExitVehicle", Find<AudioSource>("SoundManager").clip.name);
		Assert.Equal(At("PlayerCamera"), At("Main Camera"));

		Run("send GameManager SetVehicleMode true", "wait 1");
		Assert.False(Shown("Player"));
		Assert.True(Shown("VehicleControls"));
		Assert.True((At("Main Camera") - new Vector3(0, 5, -8)).magnitude < 0.1f);
	}

	[Fact]
	public void TrafficHaltsForThePlayerSteppingOutInFrontOfItAndGoesOnOnceBackInside()
	{
		EnterGame();
		Transform car = GameObject.Find("TrafficCar(Clone)").transform;
		// The exit spot is 2.5 left and 1 along z from the truck, so the offset (2.5, 0, -1) puts
		// the player 6 units ahead of the car on its heading.
		GameObject.Find("FireTruck0").transform.position = car.position + car.forward * 6 + new Vector3(2.5f, 0, -1);

		Run("send GameManager SetVehicleMode false", "wait 1");
		Vector3 halted = car.position;
		Run("wait 1");
		Assert.Equal(halted, car.position);

		Run("send GameManager SetVehicleMode true", "wait 1");
		Assert.NotEqual(halted, car.position);
	}

	[Fact]
	public void WalkingFollowsTheGroundStopsAtWallsBobsAndLooksAround()
	{
		LeaveTheTruck();
		// Walking left from -2.5 for 3 s ends against the wall near -8.5. The next 25 steps of
		// 0.02 s must stay near height 1.5 yet vary by over 0.02, and the height settles at 1.5
		// once the player stops.
		Run("send MoveLeft_Btn OnPress true", "wait 3");
		float[] heights = Enumerable.Range(0, 25).Select(i => { Run("wait 0.02"); return Player.transform.position.y; }).ToArray();

		Assert.InRange(Player.transform.position.x, -8.6f, -8.4f);
		Assert.InRange(heights.Min(), 1.4f, 1.6f);
		Assert.InRange(heights.Max(), 1.4f, 1.6f);
		Assert.True(heights.Max() - heights.Min() > 0.02f);

		Run("send MoveLeft_Btn OnPress false", "wait 2");
		Assert.Equal(1.5f, Player.transform.position.y, 3);

		Run("send Player SetWantedRotationPlayer 100,0");
		Assert.InRange(Player.transform.eulerAngles.y, 5f, 15f);
	}

	[Fact]
	public void HoseSpraysWithSoundAndItsJointsRunFromTheTruckToTheNozzleOnTheGround()
	{
		LeaveTheTruck();
		Run("send Player ToggleHose", "wait 1");

		Assert.Equal(200f, Player.WaterSystem.emission.rateOverTime.constant);
		Assert.Equal(0.2f, Player.WaterSystem.main.gravityModifier.constant, 3);
		Assert.True(Player.WaterHoseSound.isPlaying);
		Assert.Equal(1f, Player.WaterHoseSound.volume);
		// The first rope joint sits at the hose point and the last at the nozzle; the middle one
		// lies at height 0.1, halfway between its neighbours.
		Assert.Equal(At("HosePoint"), At("RopeJoint0"));
		Assert.Equal(At("FireHose"), At("RopeJoint3"));
		Vector3 middle = At("RopeJoint1"), between = (At("RopeJoint0") + At("RopeJoint2")) / 2;
		Assert.Equal(0.1f, middle.y, 3);
		Assert.True(new Vector2(middle.x - between.x, middle.z - between.z).magnitude < 0.01f);
	}

	[Fact]
	public void WalkingPastTheHoseLengthIsRefusedWithAMessageButWalkingBackIsAllowed()
	{
		LeaveTheTruck();
		// Walking forward from 29 units out, the player is held about 30 units from the truck at
		// the origin.
		Player.SetSpawnPosition(new Vector3(-2.5f, 1.5f, 29), Vector3.forward);

		Run("send MoveForward_Btn OnPress true", "wait 1");
		Vector3 limit = Player.transform.position;
		Assert.InRange(limit.magnitude, 29.9f, 30.3f);
		Assert.StartsWith("消防水管长度不够", Label("MessageLabel"));

		Run("send MoveForward_Btn OnPress false", "send MoveBackward_Btn OnPress true", "wait 0.5");
		Assert.True(Player.transform.position.z < limit.z - 1);
	}

	// Seconds with the hose on, then off; the flow, gravity and sound then.
	[Theory]
	[InlineData(0f, 0f, 80f, 0.6f, 0.4f, true)]
	[InlineData(0.04f, 0f, 200f, 0.2f, 1f, true)]
	[InlineData(1f, 0.2f, 180f, 0.6f, 0.9f, true)]
	[InlineData(1f, 2.1f, 0f, 1f, 0f, false)]
	public void HoseWaterAndGravityRampUpAndDown(float on, float off, float rate, float gravity, float volume, bool playing)
	{
		LeaveTheTruck();
		// Invariant formatting keeps a decimal point in the wait command whatever the culture.
		Run("send Player ToggleHose", FormattableString.Invariant($"wait {on}"));
		if (off > 0)
			Run("send Player ToggleHose", FormattableString.Invariant($"wait {off - 0.02f}"));

		// At once the values are 80, 0.6 and 0.4; by 0.04 s they are 200, 0.2 and 1. 0.2 s after
		// switching off they are 180, 0.6 and 0.9, and by 2.1 s the flow is 0, gravity 1 and the
		// sound stopped. Pitch follows volume but never drops below 0.5.
		Assert.Equal(rate, Player.WaterSystem.emission.rateOverTime.constant, 2);
		Assert.Equal(gravity, Player.WaterSystem.main.gravityModifier.constant, 2);
		Assert.Equal(playing, Player.WaterHoseSound.isPlaying);
		if (playing)
		{
			Assert.Equal(volume, Player.WaterHoseSound.volume, 2);
			Assert.Equal(Mathf.Max(volume, 0.5f), Player.WaterHoseSound.pitch, 2);
		}
	}

	// The wall's face is at x -9.5, the door 2.5 left of the truck.
	[Theory]
	[InlineData(-6.1f, true)]
	[InlineData(-5.9f, false)]
	public void LeavingTheTruckNextToAWallIsRefusedWithTheBlockedDoorMessage(float truckX, bool blocked)
	{
		EnterGame();
		// The door spot is 2.5 left: at -6.1 it is -8.6, 0.9 from the wall, and refused; at -5.9
		// it is -8.4, 1.1 from the wall, and allowed.
		GameObject.Find("FireTruck0").transform.position = new Vector3(truckX, 0, 0);

		Run("send GameManager SetVehicleMode false");

		Assert.Equal(blocked, GameManager.Instance.IsInVehicleMode);
		Assert.Equal(blocked, Shown("VehicleControls"));
		Assert.Equal(!blocked, Shown("Player"));
		Assert.Equal(blocked, Shown("MessageLabel") && Label("MessageLabel").StartsWith("车门被堵住了"));
	}
}
