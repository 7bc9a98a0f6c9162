/*
 * Fills a purchase confirm panel with a logo, an optional model image, a label and a price, in an
 * upgrade form and a booster form.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchaseController : MonoBehaviour {

	public Image logoImage;
	public Image modelImage;
	
	public Text price;
	
	public Text label;
	
	
	public void SetUpgradePrice(Sprite logoImage,Sprite modelImage,int price){
		// A sprite is replaced only when both the argument and the target image exist, so a null
		// argument keeps the previous sprite.
		if (logoImage != null && this.logoImage != null) {
			this.logoImage.sprite = logoImage;
		}
		
		if (modelImage != null && this.modelImage != null) {
			this.modelImage.sprite = modelImage;
		}

		this.price.text = string.Empty + price;
	}
	
	public void SetBoosterPrice(Sprite logoImage,string label,int price){
		if (modelImage != null) {
			// Boosters hide the model image; `SetUpgradePrice` leaves its `enabled` state as it
			// is.
			modelImage.enabled = false;
		}
		
		if (logoImage != null && this.logoImage != null) {
			this.logoImage.sprite = logoImage;
		}
		this.label.text = label;
		this.price.text = string.Empty + price;
	}
}
