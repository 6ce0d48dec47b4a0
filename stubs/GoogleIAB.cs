// Stand-in for the Google Play billing plug-in (GoogleIAB, GoogleIABAgent, GoogleIABReceipt,
// GoogleIABItem), written from the game's calls. Billing is not to be had here: it answers unpaid
// (billing unavailable, item data failed, every purchase failed). Only a test's own call to
// SetTestAnswers makes it report item info or complete purchases. This is not the plug-in's code.
using System;
using System.Collections.Generic;

public class GoogleIABItem
{
	public string description;
	public string formattedPrice;
}

public class GoogleIABReceipt
{
	public string sku, orderId, purchaseToken, packageName, developerPayload, data;
	public long purchaseTime;
	public int purchaseState;
}

public static class GoogleIABAgent
{
	public static event Action<bool, string> OnBillingSupported, OnSubscriptionSupported;
	public static event Action OnItemDataReady;
	public static event Action<string> OnItemDataFailed, OnOwnedItemReported, OnPurchaseCancelled, OnItemConsumed,
		OnItemFailedToConsume, OnReceiptPosted, OnFailedToPostReceipt;
	public static event Action<GoogleIABReceipt> OnPurchaseCompleted;
	public static event Action<string, string> OnPurchaseFailed;

	internal static void BillingSupported(bool supported, string code) => OnBillingSupported?.Invoke(supported, code);
	internal static void ItemDataReady() => OnItemDataReady?.Invoke();
	internal static void ItemDataFailed(string error) => OnItemDataFailed?.Invoke(error);
	internal static void PurchaseCompleted(GoogleIABReceipt receipt) => OnPurchaseCompleted?.Invoke(receipt);
	internal static void PurchaseFailed(string productId, string error) => OnPurchaseFailed?.Invoke(productId, error);
}

public class GoogleIAB
{
	public enum PurchaseType { INAPP, SUBS }

	static readonly GoogleIAB Self = new GoogleIAB();
	Dictionary<string, GoogleIABItem> TestItems;
	bool TestCompletesPurchases;

	public static GoogleIAB Instance() => Self;

	// Test side only: the item info to report and whether purchases complete.
	public static void SetTestAnswers(Dictionary<string, GoogleIABItem> items, bool completesPurchases)
	{
		Self.TestItems = items;
		Self.TestCompletesPurchases = completesPurchases;
	}

	public void Initialize(string publicKey, string[] inAppSkus, string[] subscriptionSkus, string[] consumableSkus, string extra)
	{
		if (TestItems == null)
		{
			GoogleIABAgent.BillingSupported(false, "BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE");
			GoogleIABAgent.ItemDataFailed("Billing is unavailable");
			return;
		}
		GoogleIABAgent.BillingSupported(true, "BILLING_RESPONSE_RESULT_OK");
		GoogleIABAgent.ItemDataReady();
	}

	public GoogleIABItem GetItemInfo(string productId) =>
		TestItems != null && TestItems.TryGetValue(productId, out GoogleIABItem item) ? item : null;

	public void Purchase(string productId, PurchaseType type, string developerPayload)
	{
		if (!TestCompletesPurchases)
		{
			GoogleIABAgent.PurchaseFailed(productId, "Billing is unavailable");
			return;
		}
		GoogleIABAgent.PurchaseCompleted(new GoogleIABReceipt { sku = productId, developerPayload = developerPayload,
			orderId = "TEST." + productId, purchaseTime = DateTime.UtcNow.Ticks });
	}
}
