/*
 * Counts items already bought from saved preferences and reports each nonzero count to
 * `MissionManager`. Vehicles, characters, outfits, and the separate chino outfit and chain totals
 * each go to their own mission task. After each report the mission data is written in the
 * background.
 */
using UnityEngine;

public class PurchaseCheckingScript : MonoBehaviour
{

	/// <summary>
	/// Vehicle indices 0..12 are checked.
	/// </summary>
	private static int TOTAL_BIKES = 13;

	public static PurchaseCheckingScript _instance;

	void Awake ()
	{
		// The static instance points at whichever copy ran `Awake` last.
		_instance = this;
	}

	public void CheckForPurchase ()
	{
		CheckForAnyATVPurchased ();
		CheckForAnyCharacterPurchased ();
		CheckForOutfitPurchased ();
	}

	private void CheckForAnyATVPurchased ()
	{
		int count = 0;
		for (int i = 0; i < TOTAL_BIKES; i++) {
			if (PrefHelper.isAtvPurchased (i)) {		
				count++;
			}
		}

		if (count > 0) {
			MissionManager.instace.IncrementMissionTask (MissionManager.MISSION_TASK.PURCHASE_VEHICLE, count, true);
			MissionManager.instace.WriteToFileOnbackground ();
		}
	}

	private void CheckForAnyCharacterPurchased ()
	{
		int count = 0;
		// Each key adds its stored integer, with 0 when the key is absent, so the total is a sum
		// of stored values.
		count += PlayerPrefs.GetInt ("com.allarex.solvovexpresentsbikelifeAdhoc.purchase_meek", 0);
		count += PlayerPrefs.GetInt ("com.allarex.solvovexpresentsbikelifeAdhoc.purchase_meek_bandana", 0);
		count += PlayerPrefs.GetInt ("com.allarex.solvovexpresentsbikelifeAdhoc.purchase_nicki", 0);
		count += PlayerPrefs.GetInt ("com.allarex.solvovexpresentsbikelifeAdhoc.purchase_rick", 0);
		count += PlayerPrefs.GetInt ("com.allarex.solvovexpresentsbikelifeAdhoc.purchase_DirtBikeRell", 0);
		count += PlayerPrefs.GetInt ("com.allarex.solvovexpresentsbikelifeAdhoc.purchase_Akon", 0);
		count += PlayerPrefs.GetInt ("com.allarex.solvovexpresentsbikelifeAdhoc.purchase_DJKhaled", 0);
		count += PlayerPrefs.GetInt ("com.allarex.solvovexpresentsbikelifeAdhoc.purchase_FrenchMontana", 0);
		count += PlayerPrefs.GetInt ("com.allarex.solvovexpresentsbikelifeAdhoc.purchase_CyraLor", 0);

		if (count > 0) {
			MissionManager.instace.IncrementMissionTask (MissionManager.MISSION_TASK.PURCHASE_CHARACTER, count, true);
			MissionManager.instace.WriteToFileOnbackground ();
		}
	}

	private void CheckForOutfitPurchased ()
	{
		int count = 0;
		int count_outfit_chino = 0;
		int count_chain_chino = 0;
		string dress = string.Empty;
		for (int i = 0; i < DressController.meek_dress.Length; i++) {
			dress = DressController.meek_dress [i];
			// Names containing "default" or "chain" are left out of the outfit total.
			if (!dress.Contains ("default") && !dress.Contains ("chain") && PrefHelper.IsDressPurchased (dress)) {
				count++;
			}
		}

		for (int i = 0; i < DressController.chino_dress.Length; i++) {
			dress = DressController.chino_dress [i];
			// Chino outfits count toward both the general outfit total and the chino total.
			if (!dress.Contains ("default") && !dress.Contains ("chain") && PrefHelper.IsDressPurchased (dress)) {
				count++;
				count_outfit_chino++;
			}
			
			// Chain items are counted only for the chino list; chains in other lists are counted
			// nowhere.
			if (!dress.Contains ("default") && dress.Contains ("chain") && PrefHelper.IsDressPurchased (dress)) {
				count_chain_chino++;
			}
		}

		for (int i = 0; i < DressController.omelly_dress.Length; i++) {
			dress = DressController.omelly_dress [i];
			if (!dress.Contains ("default") && !dress.Contains ("chain") && PrefHelper.IsDressPurchased (dress)) {
				count++;
			}
		}

		for (int i = 0; i < DressController.frenchmontana_dress.Length; i++) {
			dress = DressController.frenchmontana_dress [i];
			if (!dress.Contains ("default") && !dress.Contains ("chain") && PrefHelper.IsDressPurchased (dress)) {
				count++;
			}
		}

		for (int i = 0; i < DressController.cyralor_dress.Length; i++) {
			dress = DressController.cyralor_dress [i];
			if (!dress.Contains ("default") && !dress.Contains ("chain") && PrefHelper.IsDressPurchased (dress)) {
				count++;
			}
		}
		
		if (count > 0) {
			MissionManager.instace.IncrementMissionTask (MissionManager.MISSION_TASK.PURCHASE_OUTFIT, count, true);
			MissionManager.instace.WriteToFileOnbackground ();
		}

		if (count_outfit_chino > 0) {
			MissionManager.instace.IncrementMissionTask (MissionManager.MISSION_TASK.PURCHASE_OUTFIT_CHINO, count_outfit_chino, true);
			MissionManager.instace.WriteToFileOnbackground ();
		}

		if (count_chain_chino > 0) {
			MissionManager.instace.IncrementMissionTask (MissionManager.MISSION_TASK.PURCHASE_CHAIN_CHINO, count_chain_chino, true);
			MissionManager.instace.WriteToFileOnbackground ();
		}
	}
}
