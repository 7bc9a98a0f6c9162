/*
 * Tracks progress through a numbered sequence of missions. Each mission is a JSON object with an
 * id, a status and a list of targets. Awake seeds every mission from mission_data_asset into
 * PrefHelper once, reads back the current mission number and text, and PerseData parses it and
 * moves past a finished mission. Gameplay code reports events through IncrementMissionTask or
 * SkipMission, which edit matching targets in the parsed Hashtable. When every target is done, the
 * mission is marked finished, written back and the next one loaded. The static instace and
 * current_mission let other code reach the most recently awakened manager.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MissionManager : MonoBehaviour
{
	/// <summary>
	/// Members are compared as strings with each target's "type" field via ToString, so renaming a
	/// member stops it matching the mission JSON.
	/// </summary>
	public enum MISSION_TASK
	{
		COLLECT_COIN,
		COLLECT_DIAMOND,
		COLLECT_ATV,
		COLLECT_HEADPHONE,
		COLLECT_SHOE,
		COLLECT_BOOSTERS,
		COLLECT_STASH_BOX,
		COLLECT_WHEELIE_COIN,
		COLLECT_COIN_OMELLY,
		DO_WHEELIE,
		DO_SIDE_WHEELIE,
		DO_JUMP,
		DO_JUMP_OVER_CAR,
		DO_JUMP_OVER_BIG_CAR,
		DO_BUMP,
		DO_SKID,
		PURCHASE_CHARACTER,
		PURCHASE_OUTFIT,
		PURCHASE_OUTFIT_CHINO,
		PURCHASE_CHAIN_CHINO,
		PURCHASE_VEHICLE
	}

	/// <summary>
	/// Set in Awake to the number of missions in the asset, and stays -1 until then; mission
	/// numbers are clamped to it so the last mission is never passed.
	/// </summary>
	public static int MAX_MISSION = -1;

	public TextAsset mission_data_asset;

	public GameObject mission_popup;

	/// <summary>
	/// Set in Awake; WriteToFile and WriteToFileOnbackground do nothing while it is null.
	/// </summary>
	public static MissionManager instace;

	/// <summary>
	/// Parsed form of the current mission; updates edit this table, and the string is re-serialized
	/// from it before saving.
	/// </summary>
	private Hashtable current_mission_data_in_json;

	/// <summary>
	/// Each mission method checks that this string is non-empty; when it is null or empty they
	/// return defaults and change nothing.
	/// </summary>
	private string current_mission_data_in_string;

	/// <summary>
	/// Mission number last loaded by PerseData; -1 makes the first PerseData call load from
	/// PrefHelper.
	/// </summary>
	private int previousMission = -1;

	/// <summary>
	/// Set when a target changes; WriteToFile persists only while it is true, while
	/// WriteToFileOnbackground does not look at it.
	/// </summary>
	private bool isFileModified;

	public static int current_mission;

	/// <summary>
	/// When set true, the next Update clears the loaded flag and resets the mission count, once.
	/// </summary>
	public bool isGonnaDel;

	private void Awake()
	{
		instace = this;
		// The asset must hold a top-level "missions" array; its length becomes MAX_MISSION even
		// when the missions were already stored.
		ArrayList missions = MiniJsonExtensions.hashtableFromJson(mission_data_asset.text)["missions"] as ArrayList;
		MAX_MISSION = missions.Count;
		// Seeding runs only while the loaded flag is 0, so stored progress is kept across later
		// Awakes; Update's isGonnaDel puts the flag back to 0 so the next Awake reseeds from the
		// asset.
		if (PrefHelper.GetMissionNeedToBeLoaded() == 0)
		{
			foreach (Hashtable mission in missions)
			{
				// Each mission is stored under the number in its "id" field, and later read back
				// by mission number, so the clamps elsewhere treat ids as 1 to MAX_MISSION.
				PrefHelper.SetMissionValue(int.Parse(mission["id"].ToString()), MiniJsonExtensions.toJson(mission));
			}
			PrefHelper.SetNeedToBeMissionLoaded(1);
		}
		// Order matters: Init supplies the stored number and text, PerseData parses it and
		// advances past a finished mission, and only then are one-run targets reset on the mission
		// that ended up loaded.
		Init();
		PerseData();
		CheckForAnyUnFinishedChallange();
		isFileModified = false;
		UnityEngine.Debug.Log("mission_data " + current_mission_data_in_string);
	}

	private void Update()
	{
		if (isGonnaDel)
		{
			isGonnaDel = false;
			// A count of 1 restarts at the first mission on the next load.
			PrefHelper.SetNeedToBeMissionLoaded(0);
			PrefHelper.SetCurrentMissionCount(1);
		}
	}

	/// <summary>
	/// Loads only the text; the Hashtable is parsed later by PerseData, and resetting
	/// previousMission makes sure that parse happens.
	/// </summary>
	private void Init()
	{
		current_mission = PrefHelper.GetCurrentMissionCount();
		previousMission = -1;
		current_mission_data_in_string = PrefHelper.GetMissionValue(current_mission);
	}

	public void WriteToFileOnbackground()
	{
		// Writes whenever data is loaded, without running the one-run check or looking at
		// isFileModified.
		if (!(instace == null) && current_mission_data_in_string != null && current_mission_data_in_string.Length != 0)
		{
			if (current_mission > MAX_MISSION)
			{
				current_mission = MAX_MISSION;
			}
			current_mission_data_in_string = MiniJsonExtensions.toJson(current_mission_data_in_json);
			PrefHelper.SetMissionData(current_mission_data_in_string, current_mission);
			PrefHelper.SetCurrentMissionCount(current_mission);
		}
	}

	/// <summary>
	/// With isGonnaCheck true, unfinished one-run targets are settled first, which can itself
	/// finish the mission and write through WriteToFile(false); the completion paths pass false so
	/// the check does not call back into itself.
	/// </summary>
	public void WriteToFile(bool isGonnaCheck = true)
	{
		if (!(instace == null) && current_mission_data_in_string != null && current_mission_data_in_string.Length != 0)
		{
			if (isGonnaCheck)
			{
				CheckForInAGameCompleteTypeMission();
			}
			if (isFileModified)
			{
				if (current_mission > MAX_MISSION)
				{
					current_mission = MAX_MISSION;
				}
				current_mission_data_in_string = MiniJsonExtensions.toJson(current_mission_data_in_json);
				PrefHelper.SetMissionData(current_mission_data_in_string, current_mission);
				PrefHelper.SetCurrentMissionCount(current_mission);
			}
		}
	}

	/// <summary>
	/// Resets the progress of one-run targets that are not yet finished to 0; finished targets and
	/// other targets keep their counts.
	/// </summary>
	private void CheckForAnyUnFinishedChallange()
	{
		if (current_mission_data_in_string != null && current_mission_data_in_string.Length != 0)
		{
			ArrayList arrayList = current_mission_data_in_json["targets"] as ArrayList;
			for (int i = 0; i < arrayList.Count; i++)
			{
				bool isCompleted = (bool)(arrayList[i] as Hashtable)["status"];
				bool isInOneRun = (bool)(arrayList[i] as Hashtable)["inOneRun"];
				if (isInOneRun && !isCompleted)
				{
					((Hashtable)((ArrayList)current_mission_data_in_json["targets"])[i])["completed"] = 0;
				}
			}
			// Only the string is refreshed here; nothing is saved.
			current_mission_data_in_string = MiniJsonExtensions.toJson(current_mission_data_in_json);
		}
	}

	/// <summary>
	/// Chooses and loads the mission to play: a finished mission moves to its id + 1, the number is
	/// clamped to MAX_MISSION, and data reloads only when the number differs from previousMission.
	/// Example with MAX_MISSION 10: finished mission 3 gives 4, which is read and parsed, and if 4
	/// is also finished it steps to 5. With mission 10 finished, 11 clamps back to 10, which equals
	/// previousMission, so nothing reloads.
	/// </summary>
	private void PerseData()
	{
		if (current_mission_data_in_string != null && current_mission_data_in_string.Length != 0)
		{
			// The Hashtable is still null on the first call from Awake, so this step applies only
			// after a mission has been parsed.
			if (current_mission_data_in_json != null && int.Parse(current_mission_data_in_json["status"].ToString()) == 1)
			{
				int num = int.Parse(current_mission_data_in_json["id"].ToString());
				current_mission = num + 1;
			}
			if (current_mission > MAX_MISSION)
			{
				current_mission = MAX_MISSION;
			}
			if (previousMission != current_mission)
			{
				current_mission_data_in_string = PrefHelper.GetMissionValue(current_mission);
				if (current_mission_data_in_string != null && current_mission_data_in_string.Length > 0)
				{
					current_mission_data_in_json = MiniJsonExtensions.hashtableFromJson(current_mission_data_in_string);
					if (int.Parse(current_mission_data_in_json["status"].ToString()) == 1 && current_mission < MAX_MISSION)
					{
						int num2 = int.Parse(current_mission_data_in_json["id"].ToString());
						current_mission = num2 + 1;
						current_mission_data_in_string = PrefHelper.GetMissionValue(current_mission);
						if (current_mission_data_in_string != null && current_mission_data_in_string.Length > 0)
						{
							current_mission_data_in_json = MiniJsonExtensions.hashtableFromJson(current_mission_data_in_string);
						}
						else
						{
							// No stored text exists for the next number, so the count steps back
							// to the previous one.
							current_mission--;
						}
					}
					// Recording the number means a repeat call with the same mission skips the
					// reload.
					previousMission = current_mission;
					PrefHelper.SetCurrentMissionCount(current_mission);
					if (current_mission > 7 && PurchaseCheckingScript._instance != null)
					{
						PurchaseCheckingScript._instance.CheckForPurchase();
					}
				}
			}
		}
	}

	/// <summary>
	/// Adds number to the progress of every unfinished target whose type equals the task name, or
	/// with isGonnaSet replaces it. Example: target 5 with completed 3 and number 2 gives 5, which
	/// marks the target done and shows the popup for its index.
	/// </summary>
	public void IncrementMissionTask(MISSION_TASK task, int number = 1, bool isGonnaSet = false)
	{
		if (current_mission_data_in_string != null && current_mission_data_in_string.Length != 0)
		{
			bool allCompleted = true;
			ArrayList arrayList = current_mission_data_in_json["targets"] as ArrayList;
			for (int i = 0; i < arrayList.Count; i++)
			{
				Hashtable hashtable = arrayList[i] as Hashtable;
				if (task.ToString() == hashtable["type"].ToString() && !(bool)hashtable["status"])
				{
					int target = int.Parse(hashtable["target"].ToString());
					int completed = int.Parse(hashtable["completed"].ToString());
					if (!isGonnaSet)
					{
						completed += number;
					}
					else
					{
						completed = number;
					}
					hashtable["completed"] = completed;
					if (completed >= target)
					{
						hashtable["status"] = true;
						mission_popup.SetActive(true);
						mission_popup.SendMessage("showPopUp", i);
					}
					isFileModified = true;
				}
				// Checked after the update above, so a target finished in this pass counts as done
				// and the mission can finish on the same call.
				if (!(bool)hashtable["status"])
				{
					allCompleted = false;
				}
			}
			// Setting status 1 before WriteToFile(false) saves the finished mission, then
			// PerseData sees status 1 and loads the next one.
			if (allCompleted)
			{
				current_mission_data_in_json["status"] = 1;
				WriteToFile(false);
				PerseData();
			}
		}
	}

	/// <summary>
	/// Follows the same flow as IncrementMissionTask with isGonnaSet true, but the type comes as a
	/// raw string, so it can match types that are not MISSION_TASK names.
	/// </summary>
	public void SkipMission(string task, int number)
	{
		if (current_mission_data_in_string != null && current_mission_data_in_string.Length != 0)
		{
			bool allCompleted = true;
			ArrayList arrayList = current_mission_data_in_json["targets"] as ArrayList;
			for (int i = 0; i < arrayList.Count; i++)
			{
				Hashtable hashtable = arrayList[i] as Hashtable;
				if (task == hashtable["type"].ToString() && !(bool)hashtable["status"])
				{
					int target = int.Parse(hashtable["target"].ToString());
					int completed = int.Parse(hashtable["completed"].ToString());
					completed = number;
					hashtable["completed"] = completed;
					if (completed >= target)
					{
						hashtable["status"] = true;
						mission_popup.SetActive(true);
						mission_popup.SendMessage("showPopUp", i);
					}
					isFileModified = true;
				}
				if (!(bool)hashtable["status"])
				{
					allCompleted = false;
				}
			}
			if (allCompleted)
			{
				current_mission_data_in_json["status"] = 1;
				WriteToFile(false);
				PerseData();
			}
		}
	}

	/// <summary>
	/// Settles one-run targets: an unfinished one with progress becomes done if it met its target,
	/// otherwise its count drops to 0. Example: target 10 with completed 6 becomes 0, and completed
	/// 10 becomes done. Targets with 0 progress are left alone and do not mark the data modified.
	/// </summary>
	public void CheckForInAGameCompleteTypeMission()
	{
		if (current_mission_data_in_string != null && current_mission_data_in_string.Length != 0)
		{
			bool allCompleted = true;
			ArrayList arrayList = current_mission_data_in_json["targets"] as ArrayList;
			for (int i = 0; i < arrayList.Count; i++)
			{
				Hashtable hashtable = arrayList[i] as Hashtable;
				if (!(bool)hashtable["status"] && (bool)hashtable["inOneRun"])
				{
					int target = int.Parse(hashtable["target"].ToString());
					int completed = int.Parse(hashtable["completed"].ToString());
					if (completed > 0)
					{
						isFileModified = true;
						if (completed >= target)
						{
							hashtable["completed"] = completed;
							hashtable["status"] = true;
						}
						else
						{
							hashtable["completed"] = 0;
							hashtable["status"] = false;
						}
					}
				}
				if (!(bool)hashtable["status"])
				{
					allCompleted = false;
				}
			}
			if (allCompleted)
			{
				current_mission_data_in_json["status"] = 1;
				WriteToFile(false);
				PerseData();
			}
		}
	}

	/// <summary>
	/// subMission indexes the targets list, and an index outside it throws from the ArrayList;
	/// returns false when no mission is loaded.
	/// </summary>
	public bool GetCurrentMissionStatus(int subMission)
	{
		bool result = false;
		if (current_mission_data_in_string != null && current_mission_data_in_string.Length != 0)
		{
			Hashtable hashtable = ((ArrayList)current_mission_data_in_json["targets"])[subMission] as Hashtable;
			result = (bool)hashtable["status"];
		}
		return result;
	}

	/// <summary>
	/// Indexes targets the same way; returns 0 when no mission is loaded.
	/// </summary>
	public int GetCurrentMissionDone(int subMission)
	{
		int result = 0;
		if (current_mission_data_in_string != null && current_mission_data_in_string.Length != 0)
		{
			Hashtable hashtable = ((ArrayList)current_mission_data_in_json["targets"])[subMission] as Hashtable;
			result = int.Parse(hashtable["completed"].ToString());
		}
		return result;
	}

	/// <summary>
	/// Indexes targets the same way; returns 0 when no mission is loaded.
	/// </summary>
	public int GetCurrentMissionTarget(int subMission)
	{
		int result = 0;
		if (current_mission_data_in_string != null && current_mission_data_in_string.Length != 0)
		{
			Hashtable hashtable = ((ArrayList)current_mission_data_in_json["targets"])[subMission] as Hashtable;
			result = int.Parse(hashtable["target"].ToString());
		}
		return result;
	}

	/// <summary>
	/// Returns the stored type string that the update methods compare with task names; empty when
	/// no mission is loaded.
	/// </summary>
	public string GetCurrentMissionType(int subMission)
	{
		string result = string.Empty;
		if (current_mission_data_in_string != null && current_mission_data_in_string.Length != 0)
		{
			Hashtable hashtable = ((ArrayList)current_mission_data_in_json["targets"])[subMission] as Hashtable;
			result = (string)hashtable["type"];
		}
		return result;
	}

	/// <summary>
	/// The "isSkipable" field must be a JSON boolean, since it is cast directly to bool.
	/// </summary>
	public bool IsCurrentMissionSkipable(int subMission)
	{
		bool result = false;
		if (current_mission_data_in_string != null && current_mission_data_in_string.Length != 0)
		{
			Hashtable hashtable = ((ArrayList)current_mission_data_in_json["targets"])[subMission] as Hashtable;
			result = (bool)hashtable["isSkipable"];
			UnityEngine.Debug.Log($"isSkipable: {hashtable["isSkipable"]}, toBool: {(bool)hashtable["isSkipable"]}");
		}
		return result;
	}

	/// <summary>
	/// Clamps the number into 1..MAX_MISSION, then parses that mission's stored JSON fresh instead
	/// of using the loaded one. Returns true only when every target has status true, so a mission
	/// with no targets counts as complete. Returns false whenever no current mission is loaded,
	/// whatever number is asked for.
	/// </summary>
	public bool CheckForMissionComplete(int mission)
	{
		if (current_mission_data_in_string != null && current_mission_data_in_string.Length != 0)
		{
			bool result = true;
			if (mission > MAX_MISSION)
			{
				mission = MAX_MISSION;
			}
			if (mission < 1)
			{
				mission = 1;
			}
			Hashtable hashtable = MiniJsonExtensions.hashtableFromJson(PrefHelper.GetMissionValue(mission));
			ArrayList arrayList = hashtable["targets"] as ArrayList;
			for (int i = 0; i < arrayList.Count; i++)
			{
				if (!(bool)(arrayList[i] as Hashtable)["status"])
				{
					result = false;
				}
			}
			return result;
		}
		return false;
	}
}
