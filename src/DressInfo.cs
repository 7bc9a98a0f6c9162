/*
 * One item tile in the dress list. SetInfo loads its thumbnail and shows a lock until the item is
 * bought. A click applies an owned item, opens the purchase dialog through DressController when
 * the item is affordable, or else shows the not-enough-coins dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class DressInfo : MonoBehaviour
{
    public Image dress_image;
    public GameObject selected_image;
    public GameObject locked_image;

    [HideInInspector]
    public string dress_name;
    [HideInInspector]
    public string charName;
    private int price;
    
    public void SetInfo(string image, int price, string charName)
    {
        // The thumbnail is loaded from Resources at dress_thumbnail/ followed by the item name.
        dress_image.sprite = Resources.Load<Sprite>("dress_thumbnail/" + image);
        this.dress_name = image;
        this.price = price;
        this.charName = charName;

        if (PrefHelper.IsDressPurchased(dress_name) == false)
            locked_image.SetActive(true);
        else
            locked_image.SetActive(false);
    }

    public void OnClickOnDress()
    {
        if (PrefHelper.IsDressPurchased(dress_name))
        {
            // Only the outfit slot is compared. Clicking the worn outfit does nothing, while owned
            // chain and sunglass items are applied again on every click.
            if (dress_name != PrefHelper.GetCurrentDress(charName))
                DressController._instance.ApplyTexture(charName, dress_name);
        }
        else if (GameManager.COIN_TOTAL_SCORE >= price)
        {
            // A balance equal to the price is enough. The pending item goes into DressController's
            // static fields, where OnClickOnPurchase reads it.
            DressController.PRICE = price;
            DressController.CHAR_NAME = charName;
            DressController.DRESS_NAME = dress_name;
            DressController.LOCKED_IMAGE = locked_image;
            DressController._instance.ShowPurchaseDialog(dress_image.sprite, price);
          
			}
        else
        {
            DressController._instance.ShowNotEnoughCoinsDialog();
        }

        // Logged on every click, whichever branch ran.
        GoogleAnalyticsV3.instance.LogEvent(GoogleAnalyticsV3.EVENT_CATAGORY.Dress.ToString(),
        GoogleAnalyticsV3.EVENT_ACTION.IAP_BUY.ToString(), dress_name, 1);


    }
}
