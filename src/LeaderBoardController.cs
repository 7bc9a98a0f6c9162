/*
 * Fills a leaderboard list: one on the leaderboard screen and one on the game-over screen
 * (KeepPublicObject's main and sub-main controllers). Without Facebook it lists the stored high
 * scores, highest first, each with the rider it was made with, and marks the last run. When
 * Facebook is connected it lists the scores FacebookHandler fetched and marks the player. The list
 * is rebuilt each time the object is enabled. CalculateScore runs after a run: it posts the run's
 * score and fetches the Facebook list again, or lists the stored scores.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class LeaderBoardController : MonoBehaviour
{
	public Text titleText;
	public Text[] entries;

	private const float FETCH_TIMEOUT = 10f;

	void OnEnable()
	{
		if (FB.IsLoggedIn && FacebookHandler._instance != null) {
			showFacebookLeadeBoard();
		} else {
			ShowLocalScores();
		}
	}

	void OnDisable()
	{
		StopCoroutine("FillFacebookList");
	}

	public void CalculateScore()
	{
		if (FB.IsLoggedIn && FacebookHandler._instance != null) {
			FacebookHandler._instance.PostScore(GameManager.SCORE);
			GameManager.is_leaderboard_fetching_start = true;
			FacebookHandler._instance.QueryScores();
			showFacebookLeadeBoard();
		} else {
			ShowLocalScores();
		}
	}

	public void showFacebookLeadeBoard()
	{
		if (!gameObject.activeInHierarchy) {
			return;
		}
		StopCoroutine("FillFacebookList");
		StartCoroutine("FillFacebookList");
	}

	IEnumerator FillFacebookList()
	{
		SetTitle("LOADING...");
		// The login callback asks for the list only after this call, so wait a frame before
		// looking at the fetching flag.
		yield return null;
		float waited = 0f;
		while (GameManager.is_leaderboard_fetching_start && waited < FETCH_TIMEOUT) {
			waited += Time.deltaTime;
			yield return null;
		}

		List<object> scores = null;
		if (FacebookHandler._instance != null) {
			scores = FacebookHandler._instance.GetLeaderBoardData();
		}

		if (FB.IsLoggedIn && scores != null && scores.Count > 0) {
			ShowFacebookScores(scores);
		} else {
			ShowLocalScores();
		}
	}

	void ShowFacebookScores(List<object> scores)
	{
		SetTitle("FACEBOOK FRIENDS");
		int row = 0;
		for (int i = 0; i < scores.Count && row < entries.Length; i++) {
			Dictionary<string, object> user = FacebookHandler._instance.getPlayerNameFromEntry(scores[i]) as Dictionary<string, object>;
			string name = "Player";
			bool isMe = false;
			if (user != null) {
				if (user.ContainsKey("name")) {
					name = user["name"].ToString();
				} else if (user.ContainsKey("first_name")) {
					name = user["first_name"].ToString();
				} else if (user.ContainsKey("id")) {
					name = user["id"].ToString();
				}
				isMe = user.ContainsKey("id") && user["id"].ToString() == FB.UserId;
			}
			int score = FacebookHandler._instance.getScoreFromEntry(scores[i]);
			SetEntry(row, i + 1, name, score, isMe ? "  <- YOU" : string.Empty);
			row++;
		}
		HideEntriesFrom(row);
	}

	void ShowLocalScores()
	{
		StopCoroutine("FillFacebookList");

		// PrefHelper keeps the high scores highest first.
		List<int> scores = new List<int>();
		string[] stored = PrefHelper.getHighScores().Split(',');
		for (int i = 0; i < stored.Length; i++) {
			int s;
			if (stored[i].Length > 0 && int.TryParse(stored[i], out s)) {
				scores.Add(s);
			}
		}

		if (scores.Count == 0) {
			SetTitle("NO SCORES YET");
			HideEntriesFrom(0);
			return;
		}
		SetTitle("HIGH SCORES");

		Hashtable avatars = PrefHelper.GetHighScoreAvatar();
		int latest = PrefHelper.GetLatestScore();
		int latestRank = scores.IndexOf(latest);

		int rows = scores.Count < entries.Length ? scores.Count : entries.Length;
		for (int i = 0; i < rows; i++) {
			int rank = i;
			// A last run ranked below the list takes the last row, so it is always shown.
			if (i == rows - 1 && latestRank >= rows) {
				rank = latestRank;
			}
			string rider = avatars != null && avatars.ContainsKey(scores[rank].ToString()) ? avatars[scores[rank].ToString()].ToString() : string.Empty;
			SetEntry(i, rank + 1, rider, scores[rank], rank == latestRank ? "  <- LAST RUN" : string.Empty);
		}
		HideEntriesFrom(rows);
	}

	void SetEntry(int row, int rank, string name, int score, string mark)
	{
		if (entries[row] == null) {
			return;
		}
		entries[row].gameObject.SetActive(true);
		entries[row].text = (rank + ". " + score + "  " + name + mark).TrimEnd();
	}

	void HideEntriesFrom(int row)
	{
		for (int i = row; i < entries.Length; i++) {
			if (entries[i] != null) {
				entries[i].gameObject.SetActive(false);
			}
		}
	}

	void SetTitle(string title)
	{
		if (titleText != null) {
			titleText.text = title;
		}
	}
}
