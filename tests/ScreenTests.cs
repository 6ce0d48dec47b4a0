/*
 * Checks screen switching, pausing, the back key, store links, ads and the day-night cycle by
 * driving the game with Run commands after EnterGame. Assertions read ScreenManager and
 * GameManager state, Time.timeScale, object visibility and the log that GameTest collects.
 * ScreenManager keeps a stack of screens, so SetScreen with false as its second argument layers a
 * screen over the current one, and HideScreen uncovers the one beneath.
 */
using UnityEngine;
using Xunit;
using static ScreenManager.ScreenType;

public class ScreenTests : GameTest
{
	static ScreenManager Screens => ScreenManager.Instance;

	[Fact]
	public void BackKeyPausesAndMutesThenOpensAndClosesTheBackScreenBeforeResuming()
	{
		EnterGame();

		// The first Escape pauses: time scale drops to 0, sound is muted and haptic feedback is
		// logged.
		Run("key Escape");
		Assert.True(Shown("PauseScreen"));
		Assert.False(Shown("IngameScreen"));
		Assert.Equal(0f, Time.timeScale);
		Assert.True(GameManager.Instance.IsMuted);
		Assert.Contains("JarLoader.DoHapticFeedback(1)", Log.ToString());

		// The second Escape opens the back screen and refreshes the banners exactly once.
		Run("key Escape");
		Assert.True(GameManager.Instance.IsBackscreenOpen);
		Assert.Equal(1, Count("IAS_Manager.RefreshBanners(0, 1)"));

		// Closing the back screen leaves the game paused, so resuming needs both the paused state
		// cleared and the Ingame screen set.
		Run("key Escape");
		Assert.False(GameManager.Instance.IsBackscreenOpen);
		Assert.True(GameManager.Instance.IsPaused);
		Assert.Equal(0f, Time.timeScale);

		Run("send GameManager SetPausedState false", "send ScreenManager SetScreen Ingame");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(GameManager.Instance.IsMuted);
		Assert.True(Shown("IngameScreen"));
	}

	[Fact]
	public void LinksOpenTheStorePagesAndQuitAsksTheActivityToQuit()
	{
		EnterGame();

		// All three commands run in one call; the last one, GoMainMenu, ends in a request for the
		// activity to quit.
		Run("send GameManager OpenMoreGamesLink", "send GameManager OpenRateLink", "send GameManager GoMainMenu");

		Assert.Contains("Application.OpenURL https://play.google.com/store/apps/developer?id=Example+Games", Log.ToString());
		Assert.Contains("Application.OpenURL https://play.google.com/store/apps/details?id=com.example.firetruck", Log.ToString());
		Assert.Contains("Android currentActivity.Quit()", Log.ToString());
	}

	[Fact]
	public void SkySwapsToNightAndBackEveryTenSeconds()
	{
		EnterGame();
		Transform sun = GameObject.Find("Sun").transform;

		// After ten seconds the moon skybox shows and the sun faces straight up at -90 degrees
		// pitch. Ten seconds later the sun skybox returns and the pitch is 150 degrees.
		Run("wait 10");
		Assert.True(Shown("MoonSkybox"));
		Assert.False(Shown("SunSkybox"));
		Assert.Equal(Quaternion.Euler(-90, 0, 0) * Vector3.forward, sun.forward);

		Run("wait 10");
		Assert.False(Shown("MoonSkybox"));
		Assert.True(Shown("SunSkybox"));
		Assert.Equal(Quaternion.Euler(150, 0, 0) * Vector3.forward, sun.forward);
	}

	[Fact]
	public void PauseScreenAndAdButtonAskForAds()
	{
		EnterGame();
		// The baseline is taken after startup, so the check after the click expects exactly one
		// more call.
		int shoW = Count("currentActivity.ShoW()");

		Run("send ScreenManager SetScreen Pause");
		Assert.Equal(1, Count("Android currentActivity.Show()"));

		Run("click MYAD");
		Assert.Equal(shoW + 1, Count("currentActivity.ShoW()"));
	}

	[Fact]
	public void TitleLabelShowsItsText()
	{
		EnterGame();

		Assert.Equal("消防车", Label("TextExtision"));
	}

	[Fact]
	public void SetScreenSwapsScreensAndTellsWhichIsActiveAndIngame()
	{
		EnterGame();
		Assert.True(Screens.IsIngame());

		Run("send ScreenManager SetScreen OutOfFuel");
		Assert.True(Screens.IsScreenActive(OutOfFuel));
		Assert.False(Screens.IsScreenActive(Ingame));
		Assert.False(Screens.IsIngame());
		Assert.True(Shown("OutOfFuelScreen"));

		Run("send ScreenManager SetScreen Ingame");
		Assert.True(Screens.IsIngame());
		Assert.False(Screens.IsScreenActive(OutOfFuel));

		// Pause is stacked over Ingame and Ingame is then hidden, leaving Pause topmost and the
		// game not ingame.
		Run("send ScreenManager SetScreen Pause false", "send ScreenManager HideScreen Ingame");
		Assert.True(Screens.IsScreenTopmost(Pause));
		Assert.False(Screens.IsIngame());
		// Hiding Pause and waiting a tenth of a second should produce no output from Run.
		Assert.Equal("", Run("send ScreenManager HideScreen Pause", "wait 0.1"));
		Assert.False(Screens.IsScreenTopmost(Pause));
	}

	[Fact]
	public void TestComponentLogsOneToSix()
	{
		EnterGame();

		// The six numbers must appear on consecutive lines in order.
		Assert.Contains("1\n2\n3\n4\n5\n6\n", Log.ToString());
	}

	[Fact]
	public void HidingTheTopScreenReturnsToThePreviousOne()
	{
		EnterGame();
		// Both screens are stacked, so hiding OutOfWater uncovers Pause, and hiding Pause then
		// uncovers Ingame.
		Run("send ScreenManager SetScreen Pause false", "send ScreenManager SetScreen OutOfWater false");

		Run("send ScreenManager HideScreen OutOfWater");
		Assert.False(Shown("OutOfWaterScreen"));
		Assert.True(Screens.IsScreenTopmost(Pause));
		Assert.False(Screens.IsIngame());

		Run("send ScreenManager HideScreen Pause");
		Assert.False(Shown("PauseScreen"));
		Assert.True(Screens.IsIngame());
		Assert.True(Shown("IngameScreen"));
	}
}
