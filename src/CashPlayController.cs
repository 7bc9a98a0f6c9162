/*
 * Connects the run to Cashplay matches. Handlers are subscribed in Start before Client.Init: a
 * started match launches a normal game through the menu controller, and finish, result, cancel and
 * error events are logged to the console text. FindGame and CashPlayGameEnd are guarded by
 * playingTheGame, which is set only between the started and finished events.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

using Cashplay;

public class CashPlayController : MonoBehaviour {
	public static CashPlayController _instance = null;
	/// <summary>
	/// True from OnGameStarted until OnGameFinished.
	/// </summary>
	bool playingTheGame = false;

	public Text console;

	void Awake(){
		_instance = this;
	}

	void Start() {
		Cashplay.Client.OnGameStarted += (string matchId) => {
			UnityEngine.Debug.Log("[Cashplay.SimpleGame] Game started: " + matchId);
			console.text = "[Cashplay.SimpleGame] Game started: " + matchId;
			playingTheGame = true;
			// A matched game starts the same way as a run from the menu.
			MenuButtonController._instance.StartGame();
		};

		Cashplay.Client.OnGameFinished += (string matchId) => {
			UnityEngine.Debug.Log("[Cashplay.SimpleGame] Game finished: " + matchId);
			console.text = "[Cashplay.SimpleGame] Game finished: " + matchId;
			playingTheGame = false;
		};

		Cashplay.Client.OnGameResult += (string matchId, GameInfo gameInfo, List<Cashplay.PlayerScore> playerScores) => {
			// Writes the result summary, then one line per player, with "(me)" marking the local
			// player.
			UnityEngine.Debug.Log("[Cashplay.OnGameResult] Result: " + gameInfo.Result + "\n  Players: " + gameInfo.PlayersCount + "\n  Entry fee: " + gameInfo.EntryFee + "\n  Winning amount" + gameInfo.WinningAmount);
			foreach (Cashplay.PlayerScore playerScore in playerScores) {
				UnityEngine.Debug.Log("  " + playerScore.Name + (playerScore.Me ? " (me)" : string.Empty) + " [" + playerScore.Country + "] - " + playerScore.Score);
			}
			console.text = "[Cashplay.OnGameResult] Result: " + gameInfo.Result + "\n  Players: " + gameInfo.PlayersCount + "\n  Entry fee: " + gameInfo.EntryFee + "\n  Winning amount" + gameInfo.WinningAmount;
		};

		Cashplay.Client.OnCanceled += () => {
			UnityEngine.Debug.Log("[Cashplay.SimpleGame] Returned");
			console.text = "[Cashplay.SimpleGame] Returned";
		};

		Cashplay.Client.OnError += (Cashplay.ErrorCode error) => {
			UnityEngine.Debug.Log("[Cashplay.SimpleGame] Error: " + error);
			console.text = "[Cashplay.SimpleGame] Error: " + error;
		};

		Cashplay.Client.Init();
	}

	public void FindGame(){
		// Prevents a new search while a match is in progress.
		if (!playingTheGame) {
			Cashplay.Client.FindGame ();
		}
	}

	public void CashPlayGameEnd(){
		// Reports GameManager.SCORE only for runs started by a match.
		if (playingTheGame) {
			Cashplay.Client.ReportGameFinish (GameManager.SCORE);
		}
	}
}
