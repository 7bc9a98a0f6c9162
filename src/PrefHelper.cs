/*
 * Persists the player's progress and settings through Unity PlayerPrefs, each value under its own
 * fixed string key, with paired static getters and setters that other code calls directly. Most
 * getters return a default when the key is missing, so a fresh install reads zero coins, sound
 * "on" and so on. Scores take a longer path: SetScore records the latest score, merges it into a
 * comma-separated descending list kept both in PlayerPrefs and in GameManager.HIGH_SCORES, stores
 * the selected character model for that score as JSON, and only then raises the best score.
 * Several boolean flags are inverted and read true while their stored value is still 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// All members are static and read or write PlayerPrefs at the moment they are called; the only
/// other state touched is the GameManager score fields written during score handling.
/// </summary>
public class PrefHelper {
	public static int GetCoins() {
		return PlayerPrefs.GetInt("com.allarex.solvovexpresentsbikelifeAdhoc.coins", 0);
	}

	public static int GetScore() {
		return PlayerPrefs.GetInt("com.allarex.solvovexpresentsbikelifeAdhoc.score", 0);
	}

	public static int GetDiamond() {
		return PlayerPrefs.GetInt("com.allarex.solvovexpresentsbikelifeAdhoc.diamond", 0);

	}

	/// <summary>
	/// Overwrites the stored coin count with no bounds check, so the value passed is the new total,
	/// not an amount to add.
	/// </summary>
	public static void SetCoins(int value) {
		PlayerPrefs.SetInt("com.allarex.solvovexpresentsbikelifeAdhoc.coins", value);
	}

	/// <summary>
	/// Order matters: SetHighScores runs first and may return early on a duplicate, but this method
	/// still goes on to compare against the best score. Example: best 250 and value 300 adds 300 to
	/// the list and then replaces the best with 300; value 200 only joins the list.
	/// </summary>
	public static void SetScore(int value) {
		SetHighScores (value);
		if(value > GetScore() )
			PlayerPrefs.SetInt ("com.allarex.solvovexpresentsbikelifeAdhoc.score", value);
	}

	/// <summary>
	/// Same best-score rule as SetScore but without touching the latest score, the score list or
	/// the avatar table; a value equal to or below the stored best is ignored.
	/// </summary>
	public static void SetScoreFromFacebook(int value) {
		if(value > GetScore() )
			PlayerPrefs.SetInt ("com.allarex.solvovexpresentsbikelifeAdhoc.score", value);
	}

	/// <summary>
	/// Keeps a map from score text to the character model in use when that score was reached. The
	/// whole table is read, one entry changed and the JSON written back, so a score equal to an
	/// existing key replaces its model instead of adding a second entry.
	/// </summary>
	static void SetHighScoreAvatar(int score, string avatar) {
		// A UnityException raised while reading, changing or writing the table is swallowed, so a
		// failed save never interrupts score handling.
		try	{
			Hashtable scoreAvatarTable = GetHighScoreAvatar ();
			string json = string.Empty;

			// Keys are the score's decimal string, e.g. 300 is stored under "300", since JSON
			// object keys are strings.
			if (scoreAvatarTable.ContainsKey(score.ToString())) {
				scoreAvatarTable[score.ToString()] = avatar;
			} else {
				scoreAvatarTable.Add (score.ToString (), avatar);
			}

			json = MiniJsonExtensions.toJson(scoreAvatarTable);
			PlayerPrefs.SetString ("com.allarex.solvovexpresentsbikelifeAdhoc.highscoreavatar", json);
		} catch (UnityException) {
			
		}
	}

	public static Hashtable GetHighScoreAvatar ()
	{
		// With nothing saved the default "{}" is an empty JSON object, so a first call works on an
		// empty table rather than on a missing key.
		string jsonStr = PlayerPrefs.GetString("com.allarex.solvovexpresentsbikelifeAdhoc.highscoreavatar", "{}");
		Hashtable scoreAvatarTable = MiniJsonExtensions.hashtableFromJson(jsonStr); 

		return scoreAvatarTable;
	}
	
	/// <summary>
	/// Merges score into the saved descending list. GameManager.LATEST_SCORE and the saved latest
	/// score are updated first, so they change even when the early return below skips the rest.
	/// </summary>
	static void SetHighScores(int score) {
		GameManager.LATEST_SCORE = score;
		SetLatestScore (score);

		// Reloads the list from PlayerPrefs rather than relying on the static copy.
		GameManager.HIGH_SCORES = getHighScores ();

		// With no list saved yet, splitting the empty string gives one empty entry, which the
		// length check below skips, so the list starts empty and ends holding only the new score.
		string[] scores = GameManager.HIGH_SCORES.Split(',');

		List<int> highScoreList = new List<int> ();

		if (scores.Length > 0) {
			for (int i = 0; i < scores.Length; i++) {
				if ( scores [i].Length > 0) {
					// int.Parse throws on any entry that is not a plain integer, so the stored
					// string must hold only integers separated by commas.
					int s = int.Parse (scores [i].ToString());
					// A score already in the list ends the method here: nothing is saved and the
					// avatar table is not updated, so this method never adds a duplicate.
					if(s == score) {
						return;
					}
					highScoreList.Add (s);
				}
			}
		}
		highScoreList.Add (score);
		// Sort is ascending; the loop below walks it backwards to write the string in descending
		// order. Example: saved "300,120" and score 200 give [120, 200, 300], written back as
		// "300,200,120".
		highScoreList.Sort ();

		GameManager.HIGH_SCORES = string.Empty;

		// The first pass, holding the largest value, starts the string without a leading comma;
		// each later pass appends a comma and the next smaller value. The list is never trimmed,
		// so it grows by one entry per new distinct score.
		for (int j = highScoreList.Count - 1; j > -1; --j) {
			if(j == highScoreList.Count - 1) {
				GameManager.HIGH_SCORES = string.Empty + highScoreList[j];
			} else {
				GameManager.HIGH_SCORES = GameManager.HIGH_SCORES + ","+ highScoreList[j];
			}
		}
		PlayerPrefs.SetString ("com.allarex.solvovexpresentsbikelifeAdhoc.highscores", GameManager.HIGH_SCORES);
		// The avatar is recorded only after a new score has been saved to the list, using the
		// model currently held in GameManager.SELECTED_CHARACTER_MODEL.
		SetHighScoreAvatar (score, GameManager.SELECTED_CHARACTER_MODEL);
	}

	static void SetLatestScore(int score) {
		PlayerPrefs.SetInt ("com.allarex.solvovexpresentsbikelifeAdhoc.latest_score", score);
	}
	
	public static int GetLatestScore() {
		return PlayerPrefs.GetInt ("com.allarex.solvovexpresentsbikelifeAdhoc.latest_score", 0);
	}
	
	/// <summary>
	/// Besides returning the saved list, this overwrites GameManager.HIGH_SCORES with it; an empty
	/// string means no score has been recorded yet.
	/// </summary>
	public static string getHighScores()  {
		GameManager.HIGH_SCORES = PlayerPrefs.GetString ("com.allarex.solvovexpresentsbikelifeAdhoc.highscores", string.Empty);
		return GameManager.HIGH_SCORES;
	}

	public static void SetDiamond(int value) {
		PlayerPrefs.SetInt ("com.allarex.solvovexpresentsbikelifeAdhoc.diamond", value);
	}

	public static void SetMusic(string value) {
		PlayerPrefs.SetString ("com.allarex.solvovexpresentsbikelifeAdhoc.music", value);
	}

	public static string GetMusic() {
		// Music and sound are stored as strings and default to "on"; setters store whatever string
		// they are given.
		return PlayerPrefs.GetString ("com.allarex.solvovexpresentsbikelifeAdhoc.music", "on");
	}

	public static void SetSound(string value) {
		PlayerPrefs.SetString ("com.allarex.solvovexpresentsbikelifeAdhoc.sound", value);
	}

	public static string GetSound() {
		return PlayerPrefs.GetString ("com.allarex.solvovexpresentsbikelifeAdhoc.sound", "on");
	}

	public static string GetVehicleTexture() {
		return PlayerPrefs.GetString ("com.allarex.solvovexpresentsbikelifeAdhoc.vehicleTexture", "ATV BikeTM_default");
	}

	public static void SetVehicleTexture(string texture) {
		PlayerPrefs.SetString ("com.allarex.solvovexpresentsbikelifeAdhoc.vehicleTexture", texture);
	}

	public static string GetCharacterModel() {
		return PlayerPrefs.GetString ("com.allarex.solvovexpresentsbikelifeAdhoc.charactermodel", "Chino");
	}

	public static void SetCharacterModel(string model) {
		PlayerPrefs.SetString ("com.allarex.solvovexpresentsbikelifeAdhoc.charactermodel", model);
	}

	public static int GetGoldenATVTime() {
		// The three booster times each default to 10 when never saved.
		return PlayerPrefs.GetInt ("com.allarex.solvovexpresentsbikelifeAdhoc.goldenatvtime", 10);
	}
	
	public static void SetGoldenATVTime(int time) {
		PlayerPrefs.SetInt ("com.allarex.solvovexpresentsbikelifeAdhoc.goldenatvtime", time);
	}
	
	public static int GetHeadphoneTime() {
		return PlayerPrefs.GetInt ("com.allarex.solvovexpresentsbikelifeAdhoc.headphonetime", 10);
	}
	
	public static void SetHeadphoneTime(int time) {
		PlayerPrefs.SetInt ("com.allarex.solvovexpresentsbikelifeAdhoc.headphonetime", time);
	}
	
	public static int GetShoeTime() {
		return PlayerPrefs.GetInt ("com.allarex.solvovexpresentsbikelifeAdhoc.shoetime", 10);
	}
	
	public static void SetShoeTime(int time) {
		PlayerPrefs.SetInt ("com.allarex.solvovexpresentsbikelifeAdhoc.shoetime", time);
	}
	
	/// <summary>
	/// Stores 1; isDoubleCoinActive treats any nonzero value as active.
	/// </summary>
	public static void setDoubleCoinActive () {
		PlayerPrefs.SetInt ("com.allarex.solvovexpresentsbikelifeAdhoc.doubleCoin", 1);
	}
	
	public static bool isDoubleCoinActive () {
		int isDoubleCoinActive = PlayerPrefs.GetInt ("com.allarex.solvovexpresentsbikelifeAdhoc.doubleCoin", 0);
		return isDoubleCoinActive == 0 ? false : true;
	}
	
	/// <summary>
	/// Reads true while the stored value is 0, which includes a fresh install; SetTutorialPlaying
	/// with any nonzero index makes it false, and storing 0 makes it true again.
	/// </summary>
	public static bool isFirstTimeGamePlaying() {
		int isFirstTimePlaying = PlayerPrefs.GetInt("com.allarex.solvovexpresentsbikelifeAdhoc.isFirstTimeGamePlaying", 0);
		return isFirstTimePlaying == 0 ? true : false;
	}
	
	public static void SetTutorialPlaying (int index) {
		PlayerPrefs.SetInt("com.allarex.solvovexpresentsbikelifeAdhoc.isFirstTimeGamePlaying", index);
	}

	/// <summary>
	/// Each recognised character name maps to its own purchase key set to 1; a name not in the
	/// chain, including one differing only in letter case, writes nothing.
	/// </summary>
	public static void SetPurchasedCharacter(string name) {
		if (name == "Meek") {
			PlayerPrefs.SetInt ("com.allarex.solvovexpresentsbikelifeAdhoc.purchase_meek", 1);
		} else if (name == "Meek_B") {
			PlayerPrefs.SetInt("com.allarex.solvovexpresentsbikelifeAdhoc.purchase_meek_bandana", 1);
		} else if (name == "Nicki") {
			PlayerPrefs.SetInt ("com.allarex.solvovexpresentsbikelifeAdhoc.purchase_nicki", 1);
		} else if (name == "Rickross") {
			PlayerPrefs.SetInt ("com.allarex.solvovexpresentsbikelifeAdhoc.purchase_rick", 1);
		} else if (name == "DirtBikeRell") {
			PlayerPrefs.SetInt("com.allarex.solvovexpresentsbikelifeAdhoc.purchase_DirtBikeRell", 1);
		} else if (name == "Akon") {
			PlayerPrefs.SetInt("com.allarex.solvovexpresentsbikelifeAdhoc.purchase_Akon", 1);
		} else if (name == "DJKhaled") {
			PlayerPrefs.SetInt("com.allarex.solvovexpresentsbikelifeAdhoc.purchase_DJKhaled", 1);
		} else if (name == "FrenchMontana") {
			PlayerPrefs.SetInt("com.allarex.solvovexpresentsbikelifeAdhoc.purchase_FrenchMontana", 1);
		} else if (name == "CyraLor") {
			PlayerPrefs.SetInt("com.allarex.solvovexpresentsbikelifeAdhoc.purchase_CyraLor", 1);
		}

	}

	/// <summary>
	/// Uses the same names as SetPurchasedCharacter; an unknown name leaves value at 0 and so reads
	/// as not purchased, and any nonzero stored value reads as purchased.
	/// </summary>
	public static bool isCharacterPurchased(string name) {
		int value = 0;

		if (name == "Meek") {
			value = PlayerPrefs.GetInt ("com.allarex.solvovexpresentsbikelifeAdhoc.purchase_meek", 0);
		} else if (name == "Meek_B") {
			value = PlayerPrefs.GetInt("com.allarex.solvovexpresentsbikelifeAdhoc.purchase_meek_bandana", 0);
		} else if (name == "Nicki") {
			value = PlayerPrefs.GetInt("com.allarex.solvovexpresentsbikelifeAdhoc.purchase_nicki", 0);
		} else if (name == "Rickross") {
			value = PlayerPrefs.GetInt ("com.allarex.solvovexpresentsbikelifeAdhoc.purchase_rick", 0);
		} else if (name == "DirtBikeRell") {
			value = PlayerPrefs.GetInt("com.allarex.solvovexpresentsbikelifeAdhoc.purchase_DirtBikeRell", 0);
		} else if (name == "Akon") {
			value = PlayerPrefs.GetInt("com.allarex.solvovexpresentsbikelifeAdhoc.purchase_Akon", 0);
		} else if (name == "DJKhaled") {
			value = PlayerPrefs.GetInt("com.allarex.solvovexpresentsbikelifeAdhoc.purchase_DJKhaled", 0);
		} else if (name == "FrenchMontana") {
			value = PlayerPrefs.GetInt("com.allarex.solvovexpresentsbikelifeAdhoc.purchase_FrenchMontana", 0);
		} else if (name == "CyraLor") {
			value = PlayerPrefs.GetInt("com.allarex.solvovexpresentsbikelifeAdhoc.purchase_CyraLor", 0);
		}
		return value == 0 ? false : true;
	}

	/// <summary>
	/// Keys exist for indices 2 to 6 and 8 to 13; any other index, such as 0, 1 or 7, writes
	/// nothing.
	/// </summary>
	public static void SetAtvPurchased(int index) {
		if(index == 2) {
			PlayerPrefs.SetInt("com.allarex.solvovexpresentsbikelifeAdhoc.purchase_atv_black", 1);
		} else if(index == 3) {
			PlayerPrefs.SetInt("com.allarex.solvovexpresentsbikelifeAdhoc.purchase_atv_green", 1);
		} else if(index == 4) {
			PlayerPrefs.SetInt("com.allarex.solvovexpresentsbikelifeAdhoc.purchase_atv_red", 1);
		} else if(index == 5) {
			PlayerPrefs.SetInt("com.allarex.solvovexpresentsbikelifeAdhoc.purchase_atv_white", 1);
		} else if(index == 6) {
			PlayerPrefs.SetInt("com.allarex.solvovexpresentsbikelifeAdhoc.dirt_bike", 1);
		} else if(index == 8) {
			PlayerPrefs.SetInt("com.allarex.solvovexpresentsbikelifeAdhoc.dirt_bike3", 1);
		} else if(index == 9) {
			PlayerPrefs.SetInt("com.allarex.solvovexpresentsbikelifeAdhoc.canam", 1);
		} else if(index == 10) {
			PlayerPrefs.SetInt("com.allarex.solvovexpresentsbikelifeAdhoc.canam_black", 1);
		} else if(index == 11) {
			PlayerPrefs.SetInt("com.allarex.solvovexpresentsbikelifeAdhoc.ducati1", 1);
		} else if (index == 12) {
			PlayerPrefs.SetInt("com.allarex.solvovexpresentsbikelifeAdhoc.phunkee1", 1);
		} else if (index == 13) {
			PlayerPrefs.SetInt("com.allarex.solvovexpresentsbikelifeAdhoc.phunkee2", 1);
		}
	}

	/// <summary>
	/// Uses the same index-to-key table as SetAtvPurchased; an index without a key always reports
	/// false.
	/// </summary>
	public static bool isAtvPurchased(int index) {
		int value = 0;

		if(index == 2) {
			value = PlayerPrefs.GetInt("com.allarex.solvovexpresentsbikelifeAdhoc.purchase_atv_black", 0);
		} else if(index == 3) {
			value = PlayerPrefs.GetInt("com.allarex.solvovexpresentsbikelifeAdhoc.purchase_atv_green", 0);
		} else if(index == 4) {
			value = PlayerPrefs.GetInt("com.allarex.solvovexpresentsbikelifeAdhoc.purchase_atv_red", 0);
		} else if(index == 5) {
			value = PlayerPrefs.GetInt("com.allarex.solvovexpresentsbikelifeAdhoc.purchase_atv_white", 0);
		} else if(index == 6) {
			value = PlayerPrefs.GetInt("com.allarex.solvovexpresentsbikelifeAdhoc.dirt_bike", 0);
		} else if(index == 8) {
			value = PlayerPrefs.GetInt("com.allarex.solvovexpresentsbikelifeAdhoc.dirt_bike3", 0);
		} else if(index == 9) {
			value = PlayerPrefs.GetInt("com.allarex.solvovexpresentsbikelifeAdhoc.canam", 0);
		} else if(index == 10) {
			value = PlayerPrefs.GetInt("com.allarex.solvovexpresentsbikelifeAdhoc.canam_black", 0);
		} else if(index == 11) {
			value = PlayerPrefs.GetInt("com.allarex.solvovexpresentsbikelifeAdhoc.ducati1", 0);
		} else if(index == 12) {
			value = PlayerPrefs.GetInt("com.allarex.solvovexpresentsbikelifeAdhoc.phunkee1", 0);
		} else if(index == 13) {
			value = PlayerPrefs.GetInt("com.allarex.solvovexpresentsbikelifeAdhoc.phunkee2", 0);
		}

		return value == 0 ? false : true;
	}

	/// <summary>
	/// Inverted flag: 0 or a missing key means the promo code is still usable, and
	/// DeActivatePromoCode stores 1 to turn it off.
	/// </summary>
	public static bool isPromoActive() {
		return ((PlayerPrefs.GetInt ("com.allarex.solvovexpresentsbikelifeAdhoc.promo_code", 0) == 0) ? true : false);
	}
	
	public static void DeActivatePromoCode () {
		PlayerPrefs.SetInt("com.allarex.solvovexpresentsbikelifeAdhoc.promo_code", 1);
	}

	/// <summary>
	/// The key is built from the dress name, so any name gets its own flag without a fixed list.
	/// </summary>
	public static void SetDressPurchase(string dressName) {
		PlayerPrefs.SetInt("com.allarex.solvovexpresentsbikelifeAdhoc.dress_" + dressName, 1);
	}

	/// <summary>
	/// Only a stored value of exactly 1 counts as purchased, unlike the character and vehicle
	/// checks that accept any nonzero value.
	/// </summary>
	public static bool IsDressPurchased(string dressName) {
		return PlayerPrefs.GetInt("com.allarex.solvovexpresentsbikelifeAdhoc.dress_" + dressName, 0) == 1 ? true : false;
	}

	/// <summary>
	/// Six character names have a dress slot; any other name writes nothing, and GetCurrentDress
	/// returns string.Empty for it.
	/// </summary>
	public static void SetCurrentDress(string charName, string dressName) {
		if (charName == "Meek") {
			PlayerPrefs.SetString("com.allarex.solvovexpresentsbikelifeAdhoc.meek_dress", dressName);
		} else if(charName == "Meek_B") {
			PlayerPrefs.SetString("com.allarex.solvovexpresentsbikelifeAdhoc.meek_b_dress", dressName);
        } else if (charName == "Chino") {
			PlayerPrefs.SetString("com.allarex.solvovexpresentsbikelifeAdhoc.chino_dress", dressName);
        } else if (charName == "Omelly") {
			PlayerPrefs.SetString("com.allarex.solvovexpresentsbikelifeAdhoc.omelly_dress", dressName);
        }  else if (charName == "FrenchMontana") {
			PlayerPrefs.SetString("com.allarex.solvovexpresentsbikelifeAdhoc.frenchmontana_dress", dressName);
        } else if (charName == "CyraLor") {
			PlayerPrefs.SetString("com.allarex.solvovexpresentsbikelifeAdhoc.cyralor_dress", dressName);
        }
	}

	/// <summary>
	/// Each known character falls back to its own default dress name when none was saved.
	/// </summary>
	public static string GetCurrentDress(string charName) {
		if (charName == "Meek") {
			return PlayerPrefs.GetString("com.allarex.solvovexpresentsbikelifeAdhoc.meek_dress", "meek_default");
		} else if(charName == "Meek_B") {
			return PlayerPrefs.GetString("com.allarex.solvovexpresentsbikelifeAdhoc.meek_b_dress", "meek_b_default");
        } else if (charName == "Chino") {
			return PlayerPrefs.GetString("com.allarex.solvovexpresentsbikelifeAdhoc.chino_dress", "chino_default");
        } else if (charName == "Omelly") {
			return PlayerPrefs.GetString("com.allarex.solvovexpresentsbikelifeAdhoc.omelly_dress", "omelly_default");
        } else if (charName == "FrenchMontana") {
			return PlayerPrefs.GetString("com.allarex.solvovexpresentsbikelifeAdhoc.frenchmontana_dress", "frenchmontana_default");
        } else if (charName == "CyraLor") {
			return PlayerPrefs.GetString("com.allarex.solvovexpresentsbikelifeAdhoc.cyralor_dress", "cyralor_default");
        } 
		return string.Empty;
	}

	/// <summary>
	/// Only four characters have a chain slot, fewer than have a dress slot; the second parameter
	/// is stored as the chain name.
	/// </summary>
	public static void SetCurrentChain(string charName, string dressName) {
		if (charName == "Meek") {
			PlayerPrefs.SetString("com.allarex.solvovexpresentsbikelifeAdhoc.meek_chain", dressName);
		} else if(charName == "Meek_B") {
			PlayerPrefs.SetString("com.allarex.solvovexpresentsbikelifeAdhoc.meek_b_chain", dressName);
        } else if (charName == "Chino") {
			PlayerPrefs.SetString("com.allarex.solvovexpresentsbikelifeAdhoc.chino_chain", dressName);
        }  else if (charName == "Omelly") {
			PlayerPrefs.SetString("com.allarex.solvovexpresentsbikelifeAdhoc.omelly_chain", dressName);
        } 
	}
	
	public static string GetCurrentChain(string charName) {
		if (charName == "Meek") {
			return PlayerPrefs.GetString("com.allarex.solvovexpresentsbikelifeAdhoc.meek_chain", "meek_chain_default");
		} else if(charName == "Meek_B") {
			return PlayerPrefs.GetString("com.allarex.solvovexpresentsbikelifeAdhoc.meek_b_chain", "meek_b_chain_default");
        } else if (charName == "Chino") {
			return PlayerPrefs.GetString("com.allarex.solvovexpresentsbikelifeAdhoc.chino_chain", "chino_chain_default");
		} else if (charName == "Omelly") {
			return PlayerPrefs.GetString("com.allarex.solvovexpresentsbikelifeAdhoc.omelly_chain", "omelly_chain_default");
        } 
		return string.Empty;
	}

	/// <summary>
	/// Only one character has a sunglass slot; calls for any other name are ignored, and
	/// GetCurrentSunglass returns string.Empty for them.
	/// </summary>
	public static void SetCurrentSunglass(string charName, string dressName) {
		if (charName == "CyraLor") {
			PlayerPrefs.SetString("com.allarex.solvovexpresentsbikelifeAdhoc.cyralor_sunglass", dressName);
        }
	}
	
	public static string GetCurrentSunglass(string charName) {
		if (charName == "CyraLor") {
			return PlayerPrefs.GetString("com.allarex.solvovexpresentsbikelifeAdhoc.cyralor_sunglass", "cyralor_sunglass_default");
        }
		return string.Empty;
	}

	/// <summary>
	/// Stores the int as given; GetMissionNeedToBeLoaded returns 0 when it was never set.
	/// </summary>
	public static void SetNeedToBeMissionLoaded(int loaded) {
		PlayerPrefs.SetInt ("com.allarex.solvovexpresentsbikelifeAdhoc.need_to_load_mission", loaded);
	}

	public static int GetMissionNeedToBeLoaded() {
		return PlayerPrefs.GetInt ("com.allarex.solvovexpresentsbikelifeAdhoc.need_to_load_mission", 0);
	}

	/// <summary>
	/// Writes only when no data exists yet for this mission index, so the first value saved is
	/// kept; SetMissionData uses the same key and always overwrites it.
	/// </summary>
	public static void SetMissionValue(int missionIndex, string missionsData) {
		string key = string.Format ("com.allarex.solvovexpresentsbikelifeAdhoc.mission_{0}", missionIndex);
		if (PlayerPrefs.HasKey (key) == false) {
			PlayerPrefs.SetString (key, missionsData);
		}
	}
	
	public static string GetMissionValue(int missionIndex) {
		string key = string.Format ("com.allarex.solvovexpresentsbikelifeAdhoc.mission_{0}", missionIndex);
		return PlayerPrefs.GetString (key, string.Empty);
	}

    public static void SetCurrentMissionCount(int index) {
		PlayerPrefs.SetInt ("com.allarex.solvovexpresentsbikelifeAdhoc.currentMission", index);
    }

    /// <summary>
    /// Returns 1 when nothing was saved, so mission counting read from here starts at 1.
    /// </summary>
    public static int GetCurrentMissionCount() {
		return PlayerPrefs.GetInt ("com.allarex.solvovexpresentsbikelifeAdhoc.currentMission", 1);
    }

	public static void SetMissionData(string data, int missionIndex) {
		string key = string.Format ("com.allarex.solvovexpresentsbikelifeAdhoc.mission_{0}", missionIndex);
		PlayerPrefs.SetString (key, data);
	}

	/// <summary>
	/// Inverted like the promo flag: true until SetFirstTimeFacebookLogin stores 1.
	/// </summary>
	public static bool isFirstTimeFacebookLogin() {
		return ((PlayerPrefs.GetInt ("com.allarex.solvovexpresentsbikelifeAdhoc.firstTimeFacebook", 0) == 0) ? true : false);
	}
	
	public static void SetFirstTimeFacebookLogin() {
		PlayerPrefs.SetInt ("com.allarex.solvovexpresentsbikelifeAdhoc.firstTimeFacebook", 1);
	}

	/// <summary>
	/// True while the stored value is 0 or missing; SetDiscountOfferInactive stores 1 to end the
	/// offer.
	/// </summary>
	public static bool IsDiscountOfferActive() {
		return ((PlayerPrefs.GetInt ("com.allarex.solvovexpresentsbikelifeAdhoc.discountOffer", 0) == 0) ? true : false);
	}
	
	public static void SetDiscountOfferInactive() {
		PlayerPrefs.SetInt ("com.allarex.solvovexpresentsbikelifeAdhoc.discountOffer", 1);
	}

}
