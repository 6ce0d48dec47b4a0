using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void StartButtonAsksForAnAdAndOpensTheGarageOnTheFirstModel()
	{
		Run("click GameStart_Btn");

		Assert.Contains("currentActivity.ShoW()", Log.ToString());
		Assert.Null(GameObject.Find("GameStartView"));
		Assert.NotNull(GameObject.Find("GarageView"));
		Assert.True(GameObject.Find("CarModelPoint").transform.GetChild(0).gameObject.activeSelf);
	}
}
