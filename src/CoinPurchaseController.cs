/*
 * Starts an in-app purchase of the product named by sku and logs an analytics IAP buy event for it
 * with value 1. The event is sent when the request is made.
 */
using UnityEngine;using System.Collections;

public class CoinPurchaseController : MonoBehaviour
{
    public string sku = string.Empty;

    public void OnClickPurchase()
    {
        Debug.Log("--- OnClickPurchase");
        SmartIAPListener._instance.DoPurchase(sku);

        GoogleAnalyticsV3.instance.LogEvent(GoogleAnalyticsV3.EVENT_CATAGORY.IAP.ToString(), GoogleAnalyticsV3.EVENT_ACTION.IAP_BUY.ToString(), sku, 1);


    }

    public void RestorePurchase()
    {

    }
}
