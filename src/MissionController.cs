/*
 * The mission screen and the mission popup. On the screen it lists the current mission's targets
 * with their progress, and a skippable target that is not done yet shows its skip button. Skipping
 * costs CHALLENGE_SKIP_COST coins times the mission number: the ChallenheSkipScript dialog asks
 * first (or says there are not enough coins), and on yes the coins are taken and
 * MissionManager.SkipMission completes the target. On the popup object it receives showPopUp from
 * MissionManager when a target is completed, shows that target and hides itself after popUpTime.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MissionController : MonoBehaviour
{
	public static int CHALLENGE_SKIP_COST = 500;

	public Text missionTitle;
	public Text[] targetTexts;
	public Text[] progressTexts;
	public GameObject[] skipButtons;
	public ChallenheSkipScript skipDialog;

	public Text popUpText;
	public float popUpTime = 2f;

	private int skipIndex = -1;

	void OnEnable()
	{
		skipIndex = -1;
		if (skipDialog != null) {
			skipDialog.gameObject.SetActive(false);
		}
		ShowMission();
	}

	public void ShowMission()
	{
		if (MissionManager.instace == null) {
			return;
		}

		int count = GetTargetCount();
		bool allDone = count > 0;
		for (int i = 0; i < count; i++) {
			if (!MissionManager.instace.GetCurrentMissionStatus(i)) {
				allDone = false;
			}
		}

		if (missionTitle != null) {
			if (allDone && MissionManager.current_mission >= MissionManager.MAX_MISSION) {
				missionTitle.text = "ALL MISSIONS COMPLETED";
			} else {
				missionTitle.text = "MISSION " + MissionManager.current_mission;
			}
		}

		for (int i = 0; i < targetTexts.Length; i++) {
			bool hasTarget = i < count;
			bool isDone = hasTarget && MissionManager.instace.GetCurrentMissionStatus(i);

			if (targetTexts[i] != null) {
				targetTexts[i].gameObject.SetActive(hasTarget);
				if (hasTarget) {
					targetTexts[i].text = GetTargetDescription(i);
				}
			}
			if (i < progressTexts.Length && progressTexts[i] != null) {
				progressTexts[i].gameObject.SetActive(hasTarget);
				if (hasTarget) {
					progressTexts[i].text = isDone ? "DONE" : MissionManager.instace.GetCurrentMissionDone(i) + "/" + MissionManager.instace.GetCurrentMissionTarget(i);
				}
			}
			if (i < skipButtons.Length && skipButtons[i] != null) {
				skipButtons[i].SetActive(hasTarget && !isDone && MissionManager.instace.IsCurrentMissionSkipable(i));
			}
		}
	}

	public static int GetSkipCost()
	{
		return CHALLENGE_SKIP_COST * MissionManager.current_mission;
	}

	//call when click on the skip button of a target
	public void ClickOnSkip(int index)
	{
		skipIndex = index;
		int cost = GetSkipCost();
		skipDialog.gameObject.SetActive(true);
		if (GameManager.COIN_TOTAL_SCORE >= cost) {
			skipDialog.SetChallengeIndex(index, cost);
		} else {
			skipDialog.SetNoCoinDialog();
		}
	}

	//call when click yes on the skip dialog
	public void ClickOnSkipYes()
	{
		int cost = GetSkipCost();
		if (skipIndex < 0 || skipIndex >= GetTargetCount()) {
			ClickOnSkipNo();
			return;
		}
		if (GameManager.COIN_TOTAL_SCORE < cost) {
			skipDialog.SetNoCoinDialog();
			return;
		}

		string type = MissionManager.instace.GetCurrentMissionType(skipIndex);
		int target = MissionManager.instace.GetCurrentMissionTarget(skipIndex);

		GameManager.UpdateTotalCoinScore(-cost);
		PrefHelper.SetCoins(GameManager.COIN_TOTAL_SCORE);
		MissionManager.instace.SkipMission(type, target);
		MissionManager.instace.WriteToFileOnbackground();

		ClickOnSkipNo();
		ShowMission();
	}

	//call when click no or cancel on the skip dialog
	public void ClickOnSkipNo()
	{
		skipIndex = -1;
		skipDialog.gameObject.SetActive(false);
	}

	//sent by MissionManager when a target of the current mission is completed
	public void showPopUp(int index)
	{
		if (popUpText != null) {
			popUpText.text = "MISSION " + MissionManager.current_mission + " TARGET DONE: " + GetTargetDescription(index);
		}
		CancelInvoke("HidePopUp");
		Invoke("HidePopUp", popUpTime);
	}

	void HidePopUp()
	{
		gameObject.SetActive(false);
	}

	Hashtable GetStoredMission()
	{
		string data = PrefHelper.GetMissionValue(MissionManager.current_mission);
		if (data == null || data.Length == 0) {
			return null;
		}
		return MiniJsonExtensions.hashtableFromJson(data);
	}

	int GetTargetCount()
	{
		Hashtable mission = GetStoredMission();
		if (mission == null) {
			return 0;
		}
		ArrayList targets = mission["targets"] as ArrayList;
		return targets == null ? 0 : targets.Count;
	}

	string GetTargetDescription(int index)
	{
		string type = MissionManager.instace.GetCurrentMissionType(index);
		int target = MissionManager.instace.GetCurrentMissionTarget(index);
		string text = DescribeTask(type, target);

		Hashtable mission = GetStoredMission();
		if (mission != null) {
			ArrayList targets = mission["targets"] as ArrayList;
			if (targets != null && index < targets.Count) {
				Hashtable stored = targets[index] as Hashtable;
				if (stored != null && stored.ContainsKey("inOneRun") && (bool)stored["inOneRun"]) {
					text += " in one run";
				}
			}
		}
		return text;
	}

	static string DescribeTask(string type, int target)
	{
		switch (type) {
		case "COLLECT_COIN":
			return "Collect " + target + " coins";
		case "COLLECT_DIAMOND":
			return "Collect " + target + " diamonds";
		case "COLLECT_ATV":
			return "Pick up " + target + " golden vehicles";
		case "COLLECT_HEADPHONE":
			return "Pick up " + target + " headphones";
		case "COLLECT_SHOE":
			return "Pick up " + target + " power shoes";
		case "COLLECT_BOOSTERS":
			return "Pick up " + target + " boosters";
		case "COLLECT_WHEELIE_COIN":
			return "Earn " + target + " coins with wheelies and stunts";
		case "DO_WHEELIE":
			return "Do " + target + " wheelies";
		case "DO_JUMP_OVER_CAR":
			return "Jump over " + target + " cars";
		case "DO_JUMP_OVER_BIG_CAR":
			return "Jump over " + target + " buses or trucks";
		case "DO_BUMP":
			return "Bump into " + target + " cars";
		case "DO_SKID":
			return "Skid on " + target + " oil spills";
		case "PURCHASE_OUTFIT":
			return "Buy " + target + " outfits";
		case "PURCHASE_OUTFIT_CHINO":
			return "Buy " + target + " outfits for Chino";
		case "PURCHASE_CHAIN_CHINO":
			return "Buy " + target + " chains for Chino";
		}
		return type + " " + target;
	}
}
