/*
 * Receives store billing events and turns completed purchases into game rewards. A single instance
 * survives scene loads, subscribes its handlers to the static SmartIAPAgent events while enabled,
 * and starts purchases and restores through SmartIAP. Completed purchases go to
 * OnPurchaseComplete, which matches the SKU against the static strings, credits coins or diamonds,
 * enables the coin doubler or unlocks a character through PrefHelper, and logs an analytics event.
 * Messages to the player appear only for a purchase or restore begun by DoPurchase or DoRestore,
 * tracked by isPurchaseInitiated.
 */
using UnityEngine;

public class SmartIAPListener : MonoBehaviour {
    
    public static SmartIAPListener _instance;

	/// <summary>
	/// Static and never reset, so after the first listener awakes, every later one destroys its own
	/// GameObject.
	/// </summary>
	private static bool _instanceFound = false;
	/// <summary>
	/// When true, purchases use the test product and the reward follows the SKU passed to
	/// DoPurchase instead of the receipt's.
	/// </summary>
	public bool isDebugMode;
	/// <summary>
	/// Rewards are chosen by exact string equality with these SKUs, so each must match the store's
	/// product id exactly.
	/// </summary>
	public static string TEN_K_COINS = "com.solvovex.tenkcoins";
	public static string FIFTY_K_COINS = "com.solvovex.fiftykcoins";
	public static string TWO_LAKH_COINS = "com.solvovex.twolakhcoins";
	public static string FIVE_LAKH_COINS = "com.solvovex.fivelakhcoins";
	public static string TWELVE_LAKH_COINS = "com.solvovex.twelvelakhcoins";

	public static string DIAMOND_25 = "com.solvovex.twentyfivediamonds";
	public static string DIAMOND_100 = "com.solvovex.hundreddiamonds";
	public static string DIAMOND_300 = "com.solvovex.threehundreddiamonds";
	public static string DIAMOND_650 = "com.solvovex.sixhundredfiftydiamonds";

	/// <summary>
	/// The character and doubler SKUs are also matched in OnOwnedItemReported; the coin and diamond
	/// ones are not.
	/// </summary>
	public static string DIRT_BIKE_RELL = "com.solvovex.dirtbikerell";
	public static string AKON = "com.solvovex.akon";
	public static string DJKHALED = "com.solvovex.djkhaled";
	public static string FRENCHMONTANA = "com.solvovex.frenchmontana";
	public static string CYRALOR = "com.solvovex.cyralor";
	public static string COIN_DOBLER = "com.solvovex.coindoubler";

	/// <summary>
	/// Always true, so every handler logs.
	/// </summary>
	private bool _debug = true;
    /// <summary>
    /// Holds the SKU requested in debug mode, since the store is then asked for the test product
    /// instead of this SKU.
    /// </summary>
    private string DEBUG_SKU = string.Empty;
    /// <summary>
    /// True from DoPurchase or DoRestore until the first shown message or completed purchase;
    /// OnShowMessage reads and clears it.
    /// </summary>
    private bool isPurchaseInitiated;

    void Awake() {
        isPurchaseInitiated = false;
        if (_instanceFound)
        {
            Destroy(this.gameObject);
            return;
        }

        _instanceFound = true;
        // DontDestroyOnLoad on a component keeps its whole GameObject across scene loads.
        DontDestroyOnLoad(this);

        _instance = this;
        SmartIAP.Instance();
    }

    /// <summary>
    /// Each += here is undone in OnDisable; the SmartIAPAgent events are static, so a listener left
    /// subscribed would keep receiving callbacks after it is disabled or destroyed.
    /// </summary>
    void OnEnable() {

		SmartIAPAgent.OnBillingSupported += OnBillingSupported;
		SmartIAPAgent.OnSubscriptionSupported += OnSubscriptionSupported;
		SmartIAPAgent.OnItemDataReady += OnItemDataReady;
		SmartIAPAgent.OnItemDataFailed += OnItemDataFailed;
		SmartIAPAgent.OnOwnedItemReported += OnOwnedItemReported;
		SmartIAPAgent.OnPurchaseCompleted += OnPurchaseCompleted;
		SmartIAPAgent.OnPurchaseFailed += OnPurchaseFailed;
		SmartIAPAgent.OnPurchaseCancelled += OnPurchaseCancelled;
		SmartIAPAgent.OnItemAlreadyOwned += OnItemAlreadyOwned;
		SmartIAPAgent.OnPurchaseCancelledByStore += OnPurchaseCancelledByStore;
		SmartIAPAgent.OnReceiptPosted += OnReceiptPosted;
		SmartIAPAgent.OnFailedToPostReceipt += OnFailedToPostReceipt;
		SmartIAPAgent.OnStoreDetected += OnStoreDetected;
		SmartIAPAgent.OnCompletedTransactionsRestored += OnCompletedTransactionsRestored;
		SmartIAPAgent.OnCompletedTransactionsFailedToRestore += OnCompletedTransactionsFailedToRestore;
	}

	void OnDisable() {
		SmartIAPAgent.OnBillingSupported -= OnBillingSupported;
		SmartIAPAgent.OnSubscriptionSupported -= OnSubscriptionSupported;
		SmartIAPAgent.OnItemDataReady -= OnItemDataReady;
		SmartIAPAgent.OnItemDataFailed -= OnItemDataFailed;
		SmartIAPAgent.OnOwnedItemReported -= OnOwnedItemReported;
		SmartIAPAgent.OnPurchaseCompleted -= OnPurchaseCompleted;
		SmartIAPAgent.OnPurchaseFailed -= OnPurchaseFailed;
		SmartIAPAgent.OnPurchaseCancelled -= OnPurchaseCancelled;
		SmartIAPAgent.OnItemAlreadyOwned -= OnItemAlreadyOwned;
		SmartIAPAgent.OnPurchaseCancelledByStore -= OnPurchaseCancelledByStore;
		SmartIAPAgent.OnReceiptPosted -= OnReceiptPosted;
		SmartIAPAgent.OnFailedToPostReceipt -= OnFailedToPostReceipt;
		SmartIAPAgent.OnStoreDetected -= OnStoreDetected;
		SmartIAPAgent.OnCompletedTransactionsRestored -= OnCompletedTransactionsRestored;
		SmartIAPAgent.OnCompletedTransactionsFailedToRestore -= OnCompletedTransactionsFailedToRestore;
	}

	void OnBillingSupported(bool supported, string response) {
		if (_debug) {
			Debug.Log(GetType().ToString() + " - OnBillingSupported: " +
					  "supported -> " + supported.ToString() + ", response -> " + response);
		}
	}

	void OnSubscriptionSupported(bool supported, string response) {
		if (_debug) {
			Debug.Log(GetType().ToString() + " - OnSubscriptionSupported: " +
					  "supported -> " + supported.ToString() + ", response -> " + response);
		}
	}

	void OnStoreDetected(SmartIAPStoreType store) {
		if (_debug) {
			Debug.Log(GetType().ToString() + " - OnStoreDetected Fired. Detected Store -> " + store.ToString());
		}
	}

	void OnItemDataReady() {
		if (_debug) {
			Debug.Log(GetType().ToString() + " - OnItemDataReady() Fired.");
		}
	}

	void OnItemDataFailed(string err) {
		if (_debug) {
			Debug.Log(GetType().ToString() + " - OnItemDataFailed Fired. Err -> " + err);
		}
	}

	/// <summary>
	/// Grants the coin doubler or a character for an item the store reports as owned, with no
	/// message and no analytics event; the coin and diamond SKUs are not handled here.
	/// </summary>
	void OnOwnedItemReported(string sku) {
		if (_debug) {
			Debug.Log(GetType().ToString() + " - OnOwnedItemReported(" + sku + ") Fired.");
		}

		if (sku == COIN_DOBLER) {
			GameManager.is_double_coin_active = true;
			PrefHelper.setDoubleCoinActive();
		}
		else if (sku == DIRT_BIKE_RELL)	{
			PrefHelper.SetPurchasedCharacter("DirtBikeRell");
		}
		else if (sku == AKON) {
			PrefHelper.SetPurchasedCharacter("Akon");
		}
		else if (sku == DJKHALED) {
			PrefHelper.SetPurchasedCharacter("DJKhaled");
		}
		else if (sku == FRENCHMONTANA) {
			PrefHelper.SetPurchasedCharacter("FrenchMontana");
		}
		else if (sku == CYRALOR) {
			PrefHelper.SetPurchasedCharacter("CyraLor");
		}

	}

	/// <summary>
	/// Logs the receipt, then hands it to OnPurchaseComplete with the message enabled.
	/// </summary>
	void OnPurchaseCompleted(SmartIAPReceipt receipt) {	
		
		if (_debug) {
			Debug.Log(GetType().ToString() + " - OnPurchaseCompleted Fired.\n" +
					  "{\n" +
					  "  sku -> " + receipt.sku + ", \n" +
					  "  purchaseTime -> " + receipt.purchaseTime.ToString() + ", \n" +
					  "  orderId -> " + receipt.orderId + ", \n" +
					  "  purchaseState -> " + receipt.purchaseState + ", \n" +
					  "  packageName -> " + receipt.packageName + ", \n" +
					  "  developerPayload -> " + receipt.developerPayload + ", \n" +
					  "  data -> " + receipt.data + "\n" +
					  "}\n");
		}
		OnPurchaseComplete(receipt);

	}

	/// <summary>
	/// This handler and the two cancel handlers log and pass a message to OnShowMessage, which
	/// shows it only when a purchase is pending.
	/// </summary>
	void OnPurchaseFailed (string sku, string err) {
		if (_debug) {
			Debug.Log(GetType().ToString() + " - OnPurchaseFailed Fired. " +
					  "sku -> " + sku + ", err -> " + err);
		}

		OnShowMessage("Purchase failed");
	}

	void OnPurchaseCancelled(string sku) {
		if (_debug) {
			Debug.Log(GetType().ToString() + " - OnPurchaseCancelled Fired. sku -> " + sku);
		}

		OnShowMessage("Purchase Cancelled");
	}
	
	/// <summary>
	/// Only logs, so isPurchaseInitiated stays set and the next message still shows.
	/// </summary>
	void OnItemAlreadyOwned(string sku) {
		if (_debug) {
			Debug.Log(GetType().ToString() + " - OnItemAlreadyOwned(" + sku + ") Fired.");
		}
	}
	void OnPurchaseCancelledByStore(string sku) {
		if (_debug) {
			Debug.Log(GetType().ToString() + " - OnPurchaseCancelledByStore: sku -> " + sku);
		}	
		OnShowMessage("Purchase Cancelled By Store");
	}

	void OnReceiptPosted(string response) {
		if (_debug) {
			Debug.Log(GetType().ToString() + " - OnReceiptPosted Fired. " +
					  "Server Response: " + response);
		}	
	}
	
	void OnFailedToPostReceipt(string err) {
		if (_debug) {
			Debug.Log(GetType().ToString() + " - OnFailedToPostReceipt Fired. " +
					  "Err: " + err);
		}	
	}
	
	/// <summary>
	/// Restore success and failure both report through OnShowMessage, using up the flag set by
	/// DoRestore.
	/// </summary>
	void OnCompletedTransactionsRestored() {
		if (_debug) {
			Debug.Log(GetType().ToString() + " - OnCompletedTransactionsRestored() Fired.");
		}	
		OnShowMessage("Transactions are successfully restored");
	}
	
	void OnCompletedTransactionsFailedToRestore(string err) {
		if (_debug) {
			Debug.Log(GetType().ToString() + " - OnCompletedTransactionsFailedToRestore Fired. " +
					  "err -> " + err);
		}	
		OnShowMessage("Transactions failed to restore");
	}

    /// <summary>
    /// Grants the reward for one SKU, taken from DEBUG_SKU in debug mode and from the receipt
    /// otherwise. An unknown SKU grants nothing, but the success message still shows and the
    /// pending flag is cleared. With isGonnaShowMSG false, a caller can grant the reward without a
    /// message.
    /// </summary>
    public void OnPurchaseComplete(SmartIAPReceipt purchase,bool isGonnaShowMSG = true) {
		string purchase_sku = string.Empty;
		

		if (isDebugMode)
		{
			purchase_sku = DEBUG_SKU;
		}
		else
		{
			purchase_sku = purchase.sku;
		}

		string purchase_type_string = string.Empty;
		// Each coin branch reads the balance into purchase_type_string before
		// UpdateTotalCoinScore, so the event label pairs the balance before and after; if the
		// update adds, 3000 coins with TEN_K_COINS gives "3000 , 13000".
		if (purchase_sku == TEN_K_COINS)
		{
			purchase_type_string += GameManager.COIN_TOTAL_SCORE;
			GameManager.UpdateTotalCoinScore (10000);
			PrefHelper.SetCoins (GameManager.COIN_TOTAL_SCORE);
			GoogleAnalyticsV3.instance.LogEvent (GoogleAnalyticsV3.EVENT_CATAGORY.INAPP_PURCHASE.ToString (), purchase.orderId, purchase_type_string + " , " + GameManager.COIN_TOTAL_SCORE, 1);



		}
		else if (purchase_sku == FIFTY_K_COINS)
		{
			purchase_type_string += GameManager.COIN_TOTAL_SCORE;
			GameManager.UpdateTotalCoinScore (50000);
			PrefHelper.SetCoins (GameManager.COIN_TOTAL_SCORE);
			GoogleAnalyticsV3.instance.LogEvent (GoogleAnalyticsV3.EVENT_CATAGORY.INAPP_PURCHASE.ToString (), purchase.orderId, purchase_type_string + " , " + GameManager.COIN_TOTAL_SCORE, 1);

		}
		else if (purchase_sku == TWO_LAKH_COINS)
		{
			purchase_type_string += GameManager.COIN_TOTAL_SCORE;
			GameManager.UpdateTotalCoinScore (200000);
			PrefHelper.SetCoins (GameManager.COIN_TOTAL_SCORE);
			GoogleAnalyticsV3.instance.LogEvent (GoogleAnalyticsV3.EVENT_CATAGORY.INAPP_PURCHASE.ToString (), purchase.orderId, purchase_type_string + " , " + GameManager.COIN_TOTAL_SCORE, 1);

		}
		else if (purchase_sku == FIVE_LAKH_COINS)
		{
			purchase_type_string += GameManager.COIN_TOTAL_SCORE;
			GameManager.UpdateTotalCoinScore (500000);
			PrefHelper.SetCoins (GameManager.COIN_TOTAL_SCORE);
			GoogleAnalyticsV3.instance.LogEvent (GoogleAnalyticsV3.EVENT_CATAGORY.INAPP_PURCHASE.ToString (), purchase.orderId, purchase_type_string + " , " + GameManager.COIN_TOTAL_SCORE, 1);

		}
		else if (purchase_sku == TWELVE_LAKH_COINS)
		{
			purchase_type_string += GameManager.COIN_TOTAL_SCORE;
			GameManager.UpdateTotalCoinScore (1200000);
			PrefHelper.SetCoins (GameManager.COIN_TOTAL_SCORE);
			GoogleAnalyticsV3.instance.LogEvent (GoogleAnalyticsV3.EVENT_CATAGORY.INAPP_PURCHASE.ToString (), purchase.orderId, purchase_type_string + " , " + GameManager.COIN_TOTAL_SCORE, 1);

		}
		else if (purchase_sku == DIAMOND_25)
		{
			// Diamond branches use the same before-and-after label under the IAPCURRENCY category,
			// while coin packs log under INAPP_PURCHASE.
			purchase_type_string += GameManager.DIAMOND_SCORE;
			GameManager.UpdateDiamond (25);
			PrefHelper.SetDiamond (GameManager.DIAMOND_SCORE);
			GoogleAnalyticsV3.instance.LogEvent (GoogleAnalyticsV3.EVENT_CATAGORY.IAPCURRENCY.ToString (), purchase.orderId, purchase_type_string + " , " + GameManager.DIAMOND_SCORE, 1);

		}
		else if (purchase_sku == DIAMOND_100)
		{
			purchase_type_string += GameManager.DIAMOND_SCORE;
			GameManager.UpdateDiamond (100);
			PrefHelper.SetDiamond (GameManager.DIAMOND_SCORE);
			GoogleAnalyticsV3.instance.LogEvent (GoogleAnalyticsV3.EVENT_CATAGORY.IAPCURRENCY.ToString (), purchase.orderId, purchase_type_string + " , " + GameManager.DIAMOND_SCORE, 1);

		}
		else if (purchase_sku == DIAMOND_300)
		{
			purchase_type_string += GameManager.DIAMOND_SCORE;
			GameManager.UpdateDiamond (300);
			PrefHelper.SetDiamond (GameManager.DIAMOND_SCORE);
			GoogleAnalyticsV3.instance.LogEvent (GoogleAnalyticsV3.EVENT_CATAGORY.IAPCURRENCY.ToString (), purchase.orderId, purchase_type_string + " , " + GameManager.DIAMOND_SCORE, 1);

		}
		else if (purchase_sku == DIAMOND_650)
		{
			purchase_type_string += GameManager.DIAMOND_SCORE;
			GameManager.UpdateDiamond (650);
			PrefHelper.SetDiamond (GameManager.DIAMOND_SCORE);
			GoogleAnalyticsV3.instance.LogEvent (GoogleAnalyticsV3.EVENT_CATAGORY.IAPCURRENCY.ToString (), purchase.orderId, purchase_type_string + " , " + GameManager.DIAMOND_SCORE, 1);

		}
		else if (purchase_sku == COIN_DOBLER)
		{
			// The doubler and character branches have no balance, so their label is the SKU or
			// character name and the category is IAPBUNDLE.
			GameManager.is_double_coin_active = true;
			PrefHelper.setDoubleCoinActive ();

			GoogleAnalyticsV3.instance.LogEvent (GoogleAnalyticsV3.EVENT_CATAGORY.IAPBUNDLE.ToString (), purchase.orderId, COIN_DOBLER, 1);

		}
		else if (purchase_sku == DIRT_BIKE_RELL)
		{
			PrefHelper.SetPurchasedCharacter("DirtBikeRell");

			GoogleAnalyticsV3.instance.LogEvent (GoogleAnalyticsV3.EVENT_CATAGORY.IAPBUNDLE.ToString (), purchase.orderId, "DirtBikeRell", 1);

		}
		else if (purchase_sku == AKON)
		{
			PrefHelper.SetPurchasedCharacter("Akon");

			GoogleAnalyticsV3.instance.LogEvent (GoogleAnalyticsV3.EVENT_CATAGORY.IAPBUNDLE.ToString (), purchase.orderId, "Akon", 1);

		}
		else if (purchase_sku == DJKHALED)
		{
			PrefHelper.SetPurchasedCharacter("DJKhaled");

			GoogleAnalyticsV3.instance.LogEvent (GoogleAnalyticsV3.EVENT_CATAGORY.IAPBUNDLE.ToString (), purchase.orderId, "DJKhaled", 1);

		}
		else if (purchase_sku == FRENCHMONTANA)
		{
			PrefHelper.SetPurchasedCharacter("FrenchMontana");

			GoogleAnalyticsV3.instance.LogEvent (GoogleAnalyticsV3.EVENT_CATAGORY.IAPBUNDLE.ToString (), purchase.orderId, "FrenchMontana", 1);

		}
		else if (purchase_sku == CYRALOR)
		{
			PrefHelper.SetPurchasedCharacter("CyraLor");

			GoogleAnalyticsV3.instance.LogEvent (GoogleAnalyticsV3.EVENT_CATAGORY.IAPBUNDLE.ToString (), purchase.orderId, "CyraLor", 1);

		}

		// The message is shown before isPurchaseInitiated is cleared, because OnShowMessage
		// ignores messages once the flag is false.
		if (isGonnaShowMSG)
		{
			OnShowMessage("Purchase Success!");
		}
        isPurchaseInitiated = false;
    }
    
    /// <summary>
    /// Shows at most one message per started purchase or restore: the first call with the flag set
    /// shows its text and clears the flag. Later calls, and calls for store events that no
    /// DoPurchase or DoRestore started, show nothing.
    /// </summary>
    public void OnShowMessage(string str) {
		if (isPurchaseInitiated) {
			KeepPublicObject._instance.OnShowMessage(str);
			isPurchaseInitiated = false;
		}
    }

	/// <summary>
	/// The flag is set before the store call so the result handlers can show their message.
	/// </summary>
	public void DoPurchase(string sku) {
		isPurchaseInitiated = true;
		if (isDebugMode) {
			Debug.Log("here " + sku);
			DEBUG_SKU = sku;
			// In debug mode the store is asked for the fixed Android test product, and DEBUG_SKU
			// tells OnPurchaseComplete which reward to grant.
			SmartIAP.Instance().Purchase("android.test.purchased");
		}
		else {        	
			SmartIAP.Instance().Purchase(sku);
		}
	}

	/// <summary>
	/// Restore uses the same flag so its success or failure message is shown.
	/// </summary>
	public void DoRestore() {
		isPurchaseInitiated = true;
		SmartIAP.Instance().RestoreCompletedTransactions();
	}
}
