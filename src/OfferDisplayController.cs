/*
 * Shows a days-left banner for two seconds while the offer runs, and otherwise deactivates its own
 * object at once.
 */
using UnityEngine;

public class OfferDisplayController : MonoBehaviour
{	
	public UnityEngine.UI.Text rush_txt;
	void Start()
	{
		
		if (!OfferPriceController.Instance().IsExpired())
		{
			rush_txt.text = "Rush - Only " + OfferPriceController.Instance().GetDaysLeft() + " days left!";
			Invoke("Hide", 2);
		}
		else
		{
			Hide();
		}
	}
	
	void Hide()
	{
		this.gameObject.SetActive(false);
	}
}
