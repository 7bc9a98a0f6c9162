// Stand-in for the SmartIAP store-billing plug-in: no store is reachable, so every purchase fails
// (OnPurchaseFailed) and a restore finds nothing owned (OnCompletedTransactionsRestored). Only a test
// may set SmartIAP.TestPaid, under which a purchase completes with a local receipt.
#pragma warning disable 67 // events the game subscribes to but this stand-in never raises
using System;
using UnityEngine;

public enum SmartIAPStoreType { }

public class SmartIAPReceipt
{
	public string sku;
	public long purchaseTime;
	public string orderId;
	public int purchaseState;
	public string packageName;
	public string developerPayload;
	public string data;
}

public static class SmartIAPAgent
{
	public static event Action<bool, string> OnBillingSupported;
	public static event Action<bool, string> OnSubscriptionSupported;
	public static event Action OnItemDataReady;
	public static event Action<string> OnItemDataFailed;
	public static event Action<string> OnOwnedItemReported;
	public static event Action<SmartIAPReceipt> OnPurchaseCompleted;
	public static event Action<string, string> OnPurchaseFailed;
	public static event Action<string> OnPurchaseCancelled;
	public static event Action<string> OnItemAlreadyOwned;
	public static event Action<string> OnPurchaseCancelledByStore;
	public static event Action<string> OnReceiptPosted;
	public static event Action<string> OnFailedToPostReceipt;
	public static event Action<SmartIAPStoreType> OnStoreDetected;
	public static event Action OnCompletedTransactionsRestored;
	public static event Action<string> OnCompletedTransactionsFailedToRestore;

	internal static void PurchaseFailed(string sku, string err)
	{
		if (OnPurchaseFailed != null) OnPurchaseFailed(sku, err);
	}

	internal static void PurchaseCompleted(SmartIAPReceipt receipt)
	{
		if (OnPurchaseCompleted != null) OnPurchaseCompleted(receipt);
	}

	internal static void TransactionsRestored()
	{
		if (OnCompletedTransactionsRestored != null) OnCompletedTransactionsRestored();
	}
}

public class SmartIAP
{
	// Test-only switch: purchases succeed while true. The game and the host never set it.
	public static bool TestPaid = false;

	static SmartIAP instance;
	static int orders;

	public static SmartIAP Instance()
	{
		if (instance == null)
			instance = new SmartIAP();
		return instance;
	}

	public void Purchase(string sku)
	{
		if (!TestPaid)
		{
			Debug.Log("SmartIAP: no store available, purchase of " + sku + " failed");
			SmartIAPAgent.PurchaseFailed(sku, "billing unavailable");
			return;
		}
		orders++;
		// The receipt is built locally: order ids count up from one in each run, and data and
		// developerPayload are empty, where a store receipt carries the store's own order id and
		// purchase data.
		SmartIAPAgent.PurchaseCompleted(new SmartIAPReceipt {
			sku = sku, purchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), orderId = "test-order-" + orders,
			purchaseState = 0, packageName = "test", developerPayload = "", data = ""
		});
	}

	public void RestoreCompletedTransactions()
	{
		Debug.Log("SmartIAP: nothing owned to restore");
		SmartIAPAgent.TransactionsRestored();
	}
}
