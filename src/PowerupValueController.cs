/*
 * Drives a powerup upgrade panel for three powerups that share one tier table: `Set` picks the
 * row, and `SetLebel` shows the next tier's duration, price and slider position. `GetNextValue`
 * reads the current duration from `GameManager` and returns the next tier index, or 0 when no tier
 * follows. `ClickOnBuy` checks coins, stores the price and fills the confirm panel.
 * `ClickOnBuyConfirm` must come after it, because it writes the new duration, deducts that stored
 * price and saves both through `PrefHelper`.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class PowerupValueController : MonoBehaviour {
	public Text label;
	public Text currentPrice;
	public Slider slider;
	public Sprite[] logos;
	public GameObject purchase_panel;
	public GameObject model_panel;
	public PurchaseController controller;
	public GameObject error_panel;

	/// <summary>
	/// Rows are indexed by `power_type` (0..2), columns by tier. A duration in seconds sits at the
	/// same column as its coin price in `costs`.
	/// </summary>
	private int[,] values = new int[,] { { 10, 15, 20, 25, 30 }, {10, 15, 20, 25, 30}, {10, 15, 20, 25, 30}};
	private int[,] costs = new int[,] { { 0, 2000, 10000, 50000, 100000 }, { 0, 2000, 10000, 50000, 100000 }, { 0, 2000, 10000, 50000, 100000 } };

	/// <summary>
	/// Kept in step with `power_type` by `Set`; `type` picks the label, logo and `GameManager`
	/// field, while `power_type` picks the table row.
	/// </summary>
	private POWERUP_TYPE type;

	public enum POWERUP_TYPE
	{
		ATV,HEADPHONE,SHOE
	}

	private int power_type;

	private int purchase_cost;

	/// <summary>
	/// A `t` outside 0..2 still stores `power_type` but leaves `type` and the label unchanged.
	/// </summary>
	public void Set(int t) {
		power_type = t;
		if (t == 0) {
			type = POWERUP_TYPE.ATV;
			SetLebel ();
		} else if (t == 1) {
			type = POWERUP_TYPE.HEADPHONE;
			SetLebel ();
		} else if (t == 2) {
			type = POWERUP_TYPE.SHOE;
			SetLebel ();
		}
	}

	private void SetLebel(){
		
		// `j` is 0 when the powerup has no next tier, which switches every display below to its
		// completed form.
		int j = GetNextValue ();
		
		if (type == POWERUP_TYPE.ATV) {
			if (j > 0) {
				label.text = "24K ATV (" + values [power_type, j] + " SEC)";
			} else {
				label.text = "24K ATV : COMPLETE";
			}
		} else if (type == POWERUP_TYPE.HEADPHONE) {
			if (j > 0) {
				label.text = "24K HEADPHONE (" + values [power_type, j]+ " SEC)";
			} else {
				label.text = "24K HEADPHONE : COMPLETE";
			}
		} else if (type == POWERUP_TYPE.SHOE) {
			if (j > 0) {
				label.text = "24K PUMAS (" + values [power_type, j]+ " SEC)";
			} else {
				label.text = "24K PUMAS : COMPLETE";
			}
		}

		if (j > 0) {
			// The slider shows the next tier's index, so buying from 15 to 20 seconds sets it to
			// 2.
			slider.value = j;
		} else {
			slider.value = slider.maxValue;
		}

		if (j > 0) {
			currentPrice.text = string.Empty + costs [power_type, j];
		} else {
			currentPrice.text = "FULL";
		}
	}

	/// <summary>
	/// The loop stops before the last column, because `GetUpperBound(1)` is 4. Example: a stored 15
	/// matches at index 1 and returns 2, which is 20 seconds for 10000 coins. A stored 25 returns
	/// 4. A stored 30, or any duration not in the row, leaves `matched` false and returns 0.
	/// </summary>
	private int GetNextValue(){
		int current_value = 0;
		if (type == POWERUP_TYPE.ATV) {
			current_value = GameManager.GOLDEN_ATV_TIME;
		} else if (type == POWERUP_TYPE.HEADPHONE) {
			current_value = GameManager.HEADPHONE_TIME;
		} else if (type == POWERUP_TYPE.SHOE) {
			current_value = GameManager.SHOE_TIME;
		}

		bool matched = false;
		int index = 0;
		for (int i = 0; i < values.GetUpperBound (1); i++) {
			if (current_value == values [power_type, i]) {
				index = i;
				matched = true;
				break;
			}
		}

		if (!matched) {
			return index;
		}
		Debug.Log ("returning 1 k " + index);
		if (index + 1 <= values.GetUpperBound (1)) {
			index++;
		} else {
			index = 0;
		}

		Debug.Log ("returning k " + index);
		Debug.Log ("returning value " + values [power_type, index]);
		Debug.Log ("returning cost " + costs [power_type, index]);
		return index;
	}

	public void ClickOnBuy(){
		int index = GetNextValue ();

		// Index 0 means no tier is left, so nothing opens and nothing is logged.
		if (index > 0) {
		
			if (GameManager.COIN_TOTAL_SCORE >= costs [power_type, index]) {
				// Held so `ClickOnBuyConfirm` charges the same price that was shown here.
				purchase_cost = costs [power_type, index];
				purchase_panel.SetActive (true);
				model_panel.SetActive (false);
				if (type == POWERUP_TYPE.ATV) {
					// The logo order in `logos` must match the enum order. The current label text
					// is reused as the confirm caption.
					controller.SetBoosterPrice (logos [0], label.text.ToString(), costs [power_type, index]);
				} else if (type == POWERUP_TYPE.HEADPHONE) {
					controller.SetBoosterPrice (logos [1], label.text.ToString(), costs [power_type, index]);
				} else if (type == POWERUP_TYPE.SHOE) {
					controller.SetBoosterPrice (logos [2], label.text.ToString(), costs [power_type, index]);
				}
			} else {
				error_panel.SetActive (true);
				// With `RequireReceiver`, Unity logs an error if nothing on `error_panel` handles
				// `SetBtnMessage`.
				error_panel.SendMessage ("SetBtnMessage", "Get Coins", SendMessageOptions.RequireReceiver);
			}

			GoogleAnalyticsV3.instance.LogEvent (GoogleAnalyticsV3.EVENT_CATAGORY.TRACK_BUSINESS.ToString (), GoogleAnalyticsV3.EVENT_ACTION.TRACK_CLICKED_ON_BUY_POWERUPS.ToString (), type.ToString (), index);
		}
	}

	public void ClickOnBuyConfirm(){
		purchase_panel.SetActive (false);
		model_panel.SetActive (true);

		if (type == POWERUP_TYPE.ATV) {
			// `GetNextValue` runs before the assignment, so it still sees the old duration and
			// returns the tier being bought.
			GameManager.GOLDEN_ATV_TIME = values [power_type, GetNextValue ()];
			PrefHelper.SetGoldenATVTime (GameManager.GOLDEN_ATV_TIME);
		} else if (type == POWERUP_TYPE.HEADPHONE) {
			GameManager.HEADPHONE_TIME = values [power_type, GetNextValue ()];
			PrefHelper.SetHeadphoneTime (GameManager.HEADPHONE_TIME);
		} else if (type == POWERUP_TYPE.SHOE) {
			GameManager.SHOE_TIME = values [power_type, GetNextValue ()];
			PrefHelper.SetShoeTime (GameManager.SHOE_TIME);
		}


		GameManager.UpdateTotalCoinScore (-purchase_cost);
		PrefHelper.SetCoins (GameManager.COIN_TOTAL_SCORE);

		// This `GetNextValue` runs after the upgrade, so the logged index is the tier after the
		// one just bought.
		GoogleAnalyticsV3.instance.LogEvent (GoogleAnalyticsV3.EVENT_CATAGORY.TRACK_BUSINESS.ToString (), GoogleAnalyticsV3.EVENT_ACTION.TRACK_CLICKED_ON_PURCHASE_POWERUPS_OK.ToString (), type.ToString (), GetNextValue ());

		SetLebel ();
	}

	public void ClickOnCancel(){
		purchase_panel.SetActive (false);
		model_panel.SetActive (true);
		GoogleAnalyticsV3.instance.LogEvent (GoogleAnalyticsV3.EVENT_CATAGORY.TRACK_BUSINESS.ToString (), GoogleAnalyticsV3.EVENT_ACTION.TRACK_CLICKED_ON_PURCHASE_CANCEL.ToString (), string.Empty, 1);
	}
}
