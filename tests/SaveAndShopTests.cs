/*
 * Drives the game through the GameTest helpers to check how settings and analytics are kept in
 * PlayerPrefs and how the in-app purchase flow behaves. Each test starts the game with EnterGame,
 * sometimes after seeding saved data or canned store answers with GoogleIAB.SetTestAnswers. It
 * then acts either by sending commands through Run or by calling the singletons directly. Results
 * are checked against shown objects, labels, the log and the raw PlayerPrefs strings, with
 * SaveDataManager.Instance as the shared state that save, load and delete all work on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SaveAndShopTests : GameTest
{
	/// <summary>
	/// Canned store answers: the struck-through price in the Pro label comes from premium_highprice
	/// and the offered price from premium.
	/// </summary>
	static readonly Dictionary<string, GoogleIABItem> Prices = new Dictionary<string, GoogleIABItem>
	{
		["premium"] = new GoogleIABItem { formattedPrice = "$4.99", description = "Pro" },
		["premium_highprice"] = new GoogleIABItem { formattedPrice = "$9.99", description = "Pro" },
	};

	static SaveDataManager Store => SaveDataManager.Instance;

	[Fact]
	public void SettingsAreStoredEncryptedLoadedOnTheNextStartAndDeleted()
	{
		EnterGame();
		Run("send GameManager ToggleHandedMode");
		string stored = PlayerPrefs.GetString("SavedData_Settings");
		Assert.NotEmpty(stored);
		// Once URL-unescaped, the stored value must not parse as Base64, so plain Base64-encoded
		// settings would fail here.
		Assert.Throws<FormatException>(() => Convert.FromBase64String(WWW.UnEscapeURL(stored)));

		Restart();
		EnterGame();
		Assert.False(Store.PlayerSettings.IsRightHanded);
		Assert.True(Shown("LeftHandedLayout"));

		Run("send SaveDataManager DeleteSaveData");
		Assert.Contains("Clearing all saved data!", Log.ToString());
		Assert.False(PlayerPrefs.HasKey("DriveDistance"));
		Assert.True(Store.PlayerSettings.IsRightHanded);
		// After deletion the settings key still exists, and it decrypts to right-handed defaults,
		// so DeleteSaveData writes the defaults back rather than leaving the key empty.
		Assert.True(((SettingsStore)Store.DecryptString(PlayerPrefs.GetString("SavedData_Settings"), null)).IsRightHanded);
	}

	[Fact]
	public void CompletedPurchaseUpgradesToProHidesTheBarsSavesAndUnlocksTheTrucks()
	{
		// With true as the second answer the purchase completes; the theory below passes false and
		// gets a billing-unavailable popup instead.
		GoogleIAB.SetTestAnswers(Prices, true);
		EnterGame();
		// Example: $9.99 is wrapped in strike tags and $4.99 in bold green tags.
		Assert.Equal("Go Pro! Only [s]$9.99[/s] [b][00FF00]$4.99[/b]", Label("ProPriceLabel"));

		Run("send IAB_Manager PurchaseItem premium");

		Assert.Equal("Successfully Upgraded to Pro!", Label("PopupTitle"));
		Assert.False(Shown("FuelBar"));
		Assert.False(Shown("WaterBar"));
		Assert.False(Shown("TruckLock1"));
		Assert.False(Shown("TruckLock3"));
		Assert.True(((AnalyticsStore)Store.DecryptString(PlayerPrefs.GetString("SavedData_Analytics"), null)).HasPurchasedAnything);
	}

	[Fact]
	public void SavedSettingsAndAnalyticsLoadBackUnchanged()
	{
		EnterGame();
		Store.PlayerSettings = new SettingsStore(false, false, GameManager.ControlMethods.Tilt) { IsRightHanded = false, RotationSensitivity = 25 };
		Store.PlayerAnalytics = new AnalyticsStore { HasPurchasedAnything = true };
		Store.SaveData();
		// Clearing both stores makes the assertions below depend on LoadData, not on the objects
		// that were just saved.
		Store.PlayerSettings = null;
		Store.PlayerAnalytics = null;

		Store.LoadData();

		SettingsStore settings = Store.PlayerSettings;
		Assert.Equal((false, false, GameManager.ControlMethods.Tilt, false, 25f),
			(settings.IsUIAlwaysOn, settings.UseProperFading, settings.ControlMethod, settings.IsRightHanded, settings.RotationSensitivity));
		Assert.True(Store.PlayerAnalytics.HasPurchasedAnything);
	}

	[Fact]
	public void AnEmptyStoreGivesTheDefaults()
	{
		EnterGame();

		SettingsStore settings = Store.PlayerSettings;
		// Defaults expected on a fresh store: UI always on, proper fading, joystick control,
		// right-handed and a sensitivity of 17.
		Assert.Equal((true, true, GameManager.ControlMethods.Joystick, true, 17f),
			(settings.IsUIAlwaysOn, settings.UseProperFading, settings.ControlMethod, settings.IsRightHanded, settings.RotationSensitivity));
		Assert.False(Store.PlayerAnalytics.HasPurchasedAnything);
		Assert.Equal(17f, GameManager.Instance.RotationSensitivity);
		Assert.True(Shown("ButtonControls"));
		Assert.True(Shown("FuelBar"));
	}

	[Fact]
	public void ACorruptSaveIsReportedAndTheGameStartsWithTheDefaults()
	{
		Saved(new SettingsStore(true, true, GameManager.ControlMethods.Tilt), new AnalyticsStore { HasPurchasedAnything = true });
		// Only the settings key is overwritten, so analytics must still load while the settings
		// fall back to Joystick instead of the saved Tilt.
		PlayerPrefs.SetString("SavedData_Settings", "not saved data");
		EnterGame();

		Assert.Contains("Load data serialization failed!", Log.ToString());
		Assert.True(Store.PlayerAnalytics.HasPurchasedAnything);
		Assert.Equal(GameManager.ControlMethods.Joystick, Store.PlayerSettings.ControlMethod);
		Assert.True(GameManager.Instance.IsInVehicleMode);
		Assert.True(Shown("ButtonControls"));
		Assert.True(Shown("RightHandedLayout"));
	}

	[Fact]
	public void ShopHandlesOnlyTheReceiptOfItsOwnPurchase()
	{
		GoogleIAB.SetTestAnswers(Prices, true);
		EnterGame();

		// A purchase made straight through GoogleIAB, with its own payload, must not reach the
		// shop's receipt handling, so no Order ID is logged.
		GoogleIAB.Instance().Purchase("premium", GoogleIAB.PurchaseType.INAPP, "12345");
		Assert.DoesNotContain("Order ID:", Log.ToString());

		Run("send IAB_Manager PurchaseItem premium");
		Assert.Contains("Order ID: TEST.premium", Log.ToString());
	}

	/// <summary>
	/// Without item data the call returns false with the internet message and shows no popup. With
	/// item data it returns true with an empty message, and the popup reports billing as
	/// unavailable because the second answer is false. Either way the fuel bar stays, so nothing
	/// was upgraded.
	/// </summary>
	[Theory]
	[InlineData(false, false, "You need an active internet connection to purchase items!")]
	[InlineData(true, true, "")]
	public void CheckedPurchaseIsRefusedWithoutItemData(bool itemData, bool sent, string error)
	{
		GoogleIAB.SetTestAnswers(itemData ? Prices : null, false);
		EnterGame();

		Assert.Equal(sent, IAB_Manager.Instance.PurchaseItem("premium", out string message));

		Assert.Equal(error, message);
		Assert.Equal(sent, Shown("Popup"));
		if (sent)
			Assert.Equal(("Purchase Failed!", "Billing is unavailable"), (Label("PopupTitle"), Label("PopupMessage")));
		Assert.True(Shown("FuelBar"));
	}

	[Theory]
	[InlineData("PREMIUM_TV", "premium_tv")]
	[InlineData("premium_gold", null)]
	public void ProductsAreFoundByIdWhateverTheCase(string id, string found)
	{
		EnterGame();

		// PREMIUM_TV matches premium_tv, and an unknown id yields null, which the ?. turns into a
		// null ProductID.
		Assert.Equal(found, IAB_Manager.Instance.GetItemByProductID(id)?.ProductID);
	}
}
