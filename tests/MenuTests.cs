/*
 * Exercises the start menu, the garage and the loading screen through clicks sent to Run. The
 * tests check which views exist by name and which calls were written to the captured log. In the
 * garage, mileage stored under DriveDistance decides whether Play opens loading or the locked
 * panel.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
	static string Text(string name) => Find<Text>(name).text;

	/// <summary>
	/// Indices of the active children under CarModelPoint; the garage should leave only the
	/// selected truck's model active, so a one-element array is compared.
	/// </summary>
	static int[] ShownModels()
	{
		Transform models = GameObject.Find("CarModelPoint").transform;
		return Enumerable.Range(0, models.childCount).Where(i => models.GetChild(i).gameObject.activeSelf).ToArray();
	}

	static void Garage(int truck)
	{
		Run("click GameStart_Btn");
		for (int i = 0; i < truck; i++)
			Run("click R_Btn");
	}

	[Fact]
	public void MoreButtonAsksForMoreGamesAndStartButtonAsksForAnAdAndOpensTheGarageOnTheFirstModel()
	{
		Run("click MoreBtn");
		Assert.Contains("currentActivity.ShowMore()", Log.ToString());
		Assert.True(Shown("GameStartView"));

		Run("click GameStart_Btn");

		Assert.Contains("currentActivity.ShoW()", Log.ToString());
		Assert.False(Shown("GameStartView"));
		Assert.True(Shown("GarageView"));
		Assert.Equal(new[] { 0 }, ShownModels());
	}

	[Fact]
	public void GarageShowsTheNextTruckLockedAndItsLockedPanelClosesOnReturn()
	{
		Garage(1);

		Assert.Equal(new[] { 1 }, ShownModels());
		Assert.Contains("100M", Text("SpeedText"));
		Assert.Contains("2100L", Text("WaterText"));
		Assert.Contains("0.00  mi", Text("MileageText"));
		Assert.Equal("未解锁,完成100KM里程解锁", Text("LockText"));

		Run("click Play_Btn");
		Assert.True(Shown("NoLockCar"));
		Assert.False(Shown("LoadingView"));

		Run("click Return_Btn");
		Assert.False(Shown("NoLockCar"));
		Assert.True(Shown("GarageView"));
	}

	[Fact]
	public async Task LoadingFillsTheSliderThenClosesAndActivatesTheGameScene()
	{
		Garage(0);
		// The click runs on another task, so a click that never returns fails the test by timeout
		// after 5 seconds.
		await Task.Run(() => Run("click Play_Btn")).WaitAsync(TimeSpan.FromSeconds(5));
		Slider slider = Find<Slider>("Slider");
		Assert.InRange(slider.value, 0f, 0.1f);

		Run("wait 4");

		Assert.Equal(1f, slider.value);
		Assert.False(Shown("LoadingView"));
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
		Assert.True(Shown("GameManager"));
	}

	[Fact]
	public void TimedBreakStopsTheGameAfterThirtySecondsUntilOkAndResume()
	{
		// The break comes 30 seconds after the menu starts: none at 29.5, shown by 30.5, with time
		// scale 0 until Remove_Btn is clicked.
		Run("wait 29.5");
		Assert.False(Shown("Puse"));

		Run("wait 1");
		Assert.True(Shown("Puse"));
		Assert.Equal(0f, Time.timeScale);

		Run("click OK_Btn");
		Assert.Contains("currentActivity.ShowYS()", Log.ToString());
		Assert.False(Shown("Puse"));
		Assert.True(Shown("RemoveGame"));

		Run("click Remove_Btn");
		Assert.False(Shown("RemoveGame"));
		Assert.Equal(1f, Time.timeScale);
	}

	/// <summary>
	/// Truck 1 unlocks at 30 miles, truck 2 at 100 and truck 3 at 200, and 0.01 mile less keeps
	/// each one locked. A locked truck opens NoLockCar instead of the loading view.
	/// </summary>
	[Theory]
	[InlineData(1, 29.99f, false)]
	[InlineData(1, 30f, true)]
	[InlineData(2, 99.99f, false)]
	[InlineData(2, 100f, true)]
	[InlineData(3, 199.99f, false)]
	[InlineData(3, 200f, true)]
	public void GarageUnlocksATruckAtItsMileage(int truck, float miles, bool unlocked)
	{
		PlayerPrefs.SetFloat("DriveDistance", miles);
		Garage(truck);
		Run("click Play_Btn");

		Assert.Contains(miles.ToString("F2") + "  mi", Text("MileageText"));
		Assert.Equal(unlocked, Text("LockText") == "已解锁");
		Assert.Equal(unlocked, Shown("LoadingView"));
		Assert.Equal(!unlocked, Shown("NoLockCar"));
	}

	/// <summary>
	/// There are four trucks, 0 to 3: L on the first and R on the last leave the index and the
	/// shown model unchanged.
	/// </summary>
	[Theory]
	[InlineData(0, "L_Btn", 0)]
	[InlineData(3, "R_Btn", 3)]
	public void GarageArrowsStopAtTheEnds(int truck, string arrow, int expected)
	{
		Garage(truck);
		Run("click " + arrow);

		Assert.Equal(expected, GarageViewBtn.index);
		Assert.Equal(new[] { expected }, ShownModels());
	}
}
