// Stand-in for the Cashplay cash-match SDK (namespace Cashplay): FindGame starts a one-player local
// match at once; ReportGameFinish ends it and reports the result with that score, no entry fee and
// no winnings.
#pragma warning disable 67 // events the game subscribes to but this stand-in never raises
using System;
using System.Collections.Generic;

namespace Cashplay
{
	public enum GameResult { Win }

	public enum ErrorCode { }

	public class GameInfo
	{
		public GameResult Result;
		public int PlayersCount;
		public decimal EntryFee;
		public decimal WinningAmount;
	}

	public class PlayerScore
	{
		public string Name;
		public bool Me;
		public string Country;
		public long Score;
	}

	public static class Client
	{
		public static event Action<string> OnGameStarted;
		public static event Action<string> OnGameFinished;
		public static event Action<string, GameInfo, List<PlayerScore>> OnGameResult;
		public static event Action OnCanceled;
		public static event Action<ErrorCode> OnError;

		static int matches;
		static string currentMatch;

		public static void Init()
		{
			UnityEngine.Debug.Log("Cashplay: local matches ready");
		}

		public static void FindGame()
		{
			matches++;
			currentMatch = "local-match-" + matches;
			if (OnGameStarted != null) OnGameStarted(currentMatch);
		}

		public static void ReportGameFinish(long score)
		{
			if (currentMatch == null)
				return;
			string match = currentMatch;
			currentMatch = null;
			if (OnGameFinished != null) OnGameFinished(match);
			// The outcome is fixed here: a one-player Win with zero fee and winnings for any
			// score, where a real cash match reports its own players, result and amounts.
			GameInfo info = new GameInfo { Result = GameResult.Win, PlayersCount = 1, EntryFee = 0, WinningAmount = 0 };
			List<PlayerScore> players = new List<PlayerScore> {
				new PlayerScore { Name = "local player", Me = true, Country = "--", Score = score }
			};
			if (OnGameResult != null) OnGameResult(match, info, players);
		}
	}
}
