/*
 * Each test launches the game through Play, drives it with host commands (tap, swipe, wait, type,
 * key, app) and checks both the printed screen and what PrefHelper reads from the prefs file
 * afterwards. Most tests start as a returning player on a fresh temporary prefs file. Tests that
 * need stored coins or scores write them through PrefHelper, then call Play.Start again with
 * Play.PrefsFile so the relaunched game loads them. The opening "wait 2" gives the menu time to
 * appear before the first tap, and "wait 8" after Play lets a run get under way.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>The menu's and the run's end jobs, played through the host's scene and commands.</summary>
public class MenuJobTests
{

	[Fact]
	public void PauseResumesAfterACountdownAndTheAppGoingAwaySavesAndPauses()
	{
		// Seed 15 fixes the road, so the nine downward swipes below collect exactly one diamond
		// before the pause.
		Play.StartReturning(15);
		string paused = Play.Do("wait 2\ntap play\nwait 8\n" + string.Concat(Enumerable.Repeat("swipe down\nwait 0.8\n", 9)) + "tap pause\nshow");
		Assert.Contains("paused: PAUSED", paused);
		Assert.Contains("diamonds: 1", paused);
		// Resuming does not restart the run at once: a three-second countdown runs first, so after
		// 3.5 seconds the pause button is back and no countdown line is printed.
		Assert.Contains("countdown: 3", Play.Do("tap resume\nshow"));
		string running = Play.Do("wait 3.5\nshow");
		Assert.Contains("[pause]", running);
		Assert.DoesNotContain("countdown", running);
		// The app going to the background saves the run's diamonds to prefs and stops the run, so
		// the score is unchanged five seconds later.
		string away = Play.Do("app pause\nshow");
		Assert.Equal(1, PrefHelper.GetDiamond());
		Assert.Equal(Play.Number(away, "score"), Play.Number(Play.Do("wait 5\nshow"), "score"));
		Assert.Contains("countdown: 3", Play.Do("app resume\nshow"));
		// Quitting from the pause panel ends the run, and after five seconds the game-over screen
		// offers a new run.
		Assert.Contains("[run_again]", Play.Do("wait 3.5\ntap pause\ntap quit\nwait 5\nshow"));
	}

	[Fact]
	public void GameOverCountsUpAndSavesTheTotalsThenRunsAgain()
	{
		Play.StartReturning();
		// The pause freezes coins and score, so the values read here must match those the
		// game-over screen counts up to after quitting.
		string run = Play.Do("wait 2\ntap play\nwait 8\nwait 5\ntap pause\nshow");
		int coins = Play.Number(run, "coins"), score = Play.Number(run, "score");
		Assert.True(coins > 0 && score > 0);
		string over = Play.Do("tap quit\nwait 5\nshow");
		Assert.Equal(coins, Play.Number(over, "run_coins"));
		Assert.Equal(score, Play.Number(over, "run_score"));
		Assert.Contains("rank_1: 1. " + score + "  Chino  <- LAST RUN", over);
		// The prefs file started empty, so every saved total equals this one run: the coin total,
		// the best score, a high-score list of one entry and mission 1's progress, which counts
		// collected coins.
		Assert.Equal(coins, PrefHelper.GetCoins());
		Assert.Equal(score, PrefHelper.GetScore());
		Assert.Equal(score.ToString(), PrefHelper.getHighScores());
		Assert.Contains("\"completed\":" + coins, PrefHelper.GetMissionValue(1));
		string again = Play.Do("tap run_again\nwait 8\nshow");
		Assert.DoesNotContain("[run_again]", again);
		Assert.Contains("[pause]", again);
	}

	[Fact]
	public void TheFirstPlayShowsTheTutorialAndTheSettingsSwitchTurnsItBackOn()
	{
		// A fresh prefs file makes this the first play, so the tutorial runs.
		Play.Start(1);
		Assert.Contains("tutorial_hint: SWIPE AS THE THUMB SHOWS", Play.Do("wait 2\ntap play\nwait 8\nshow"));
		// Without a swipe the rider runs into the tutorial's cars and is put back before them.
		int[] carAhead = Enumerable.Range(0, 8).Select(i => Regex.Match(Play.Do("wait 1\nshow"), "red_car left (\\d+)"))
			.Where(m => m.Success).Select(m => int.Parse(m.Groups[1].Value)).ToArray();
		// These are eight one-second readings of the red car's distance in the left lane; the
		// rider being put back shows as a reading more than 20 beyond the one before it.
		Assert.Contains(Enumerable.Range(1, carAhead.Length - 1), i => carAhead[i] > carAhead[i - 1] + 20);
		// A returning player has the tutorial off; switching it on in settings marks the game as
		// first play again, so the next run shows the hint.
		Play.StartReturning();
		Assert.Contains("tutorial: OFF", Play.Do("wait 2\ntap settings\nshow"));
		Assert.Contains("tutorial: ON", Play.Do("tap tutorial\nshow"));
		Assert.True(PrefHelper.isFirstTimeGamePlaying());
		Assert.Contains("tutorial_hint: SWIPE AS THE THUMB SHOWS", Play.Do("tap back\ntap play\nwait 8\nshow"));
	}

	[Fact]
	public void MissionsShowProgressAndSkippingForCoinsMovesToTheNextMission()
	{
		Play.StartReturning();
		// Coins are written before relaunching on the same prefs file, so the menu starts with
		// 1500.
		PrefHelper.SetCoins(1500);
		Play.Start(1, Play.PrefsFile);
		string missions = Play.Do("wait 2\ntap missions\nshow");
		Assert.Contains("mission: MISSION 1", missions);
		Assert.Contains("progress_1: 0/100", missions);
		Assert.Contains("skip_question: Do you want to skip this mission for 500 coins ?", Play.Do("tap skip_1\nshow"));
		string skipped = Play.Do("tap yes\nshow");
		Assert.Contains("progress_1: DONE", skipped);
		// Each skip costs 500 coins: 1500 becomes 1000 after mission 1's first task, and 0 after
		// the other two, which completes the mission and moves on to mission 2.
		Assert.Equal(1000, Play.Number(skipped, "coins"));
		Assert.Contains("mission: MISSION 2", Play.Do("tap skip_2\ntap yes\ntap skip_3\ntap yes\nwait 1\nshow"));
		Assert.Equal(0, PrefHelper.GetCoins());
		// With mission 1 completed, the next run shows a 2X multiplier.
		Assert.Contains("multiplier: 2X", Play.Do("tap close\ntap play\nwait 8\nshow"));
	}

	[Fact]
	public void SettingsSwitchesAreSaved()
	{
		Play.StartReturning();
		string settings = Play.Do("wait 2\ntap settings\ntap music\ntap sound\ntap credits\nshow");
		Assert.Contains("music: OFF", settings);
		Assert.Contains("sound: OFF", settings);
		Assert.Contains("facebook_status: FACEBOOK NOT CONNECTED", settings);
		Assert.Contains("credits: SOLVOVEX PRESENTS BIKE LIFE", settings);
		// Relaunching on the same prefs file shows that both switches were stored as "off".
		Play.Start(1, Play.PrefsFile);
		string relaunched = Play.Do("wait 2\ntap settings\nshow");
		Assert.Contains("music: OFF", relaunched);
		Assert.Contains("sound: OFF", relaunched);
		Assert.Equal("off", PrefHelper.GetMusic());
		Assert.Equal("off", PrefHelper.GetSound());
	}

	[Fact]
	public void ABoosterUpgradeIsBoughtWithCoinsElseNotEnoughCoinsLeadsToGetCoins()
	{
		Play.StartReturning();
		PrefHelper.SetCoins(3000);
		Play.Start(1, Play.PrefsFile);
		// The label and price describe the next level: buying at 2000 stores 15 seconds, moves the
		// label on to 20 SEC and leaves 1000 coins.
		Assert.Contains("booster: 24K ATV (15 SEC)", Play.Do("wait 2\ntap boosters\nshow"));
		Assert.Contains("price: 2000", Play.Do("tap buy\nshow"));
		Assert.Contains("booster: 24K ATV (20 SEC)", Play.Do("tap confirm\nwait 1\nshow"));
		Assert.Equal(1000, PrefHelper.GetCoins());
		Assert.Equal(15, PrefHelper.GetGoldenATVTime());
		// The 1000 coins left are below the next level's price, so Buy shows the not-enough-coins
		// panel, and OK leads to the coin shop without changing the balance.
		Assert.Contains("not_enough_coins: NOT ENOUGH COINS", Play.Do("tap buy\nshow"));
		string shop = Play.Do("tap ok\nwait 1\nshow");
		Assert.Contains("[coins_10k]", shop);
		Assert.Equal(1000, Play.Number(shop, "coins"));
	}

	[Fact]
	public void AnOutfitIsBoughtAfterConfirmingElseNotEnoughCoins()
	{
		Play.StartReturning();
		PrefHelper.SetCoins(15000);
		Play.Start(1, Play.PrefsFile);
		// Tapping an outfit only opens the price dialog; the coins are taken on confirm, so 15000
		// - 10000 = 5000.
		string dialog = Play.Do("wait 2\ntap upgrades\nwait 1\ntap chino_pink\nshow");
		Assert.Contains("price: 10000", dialog);
		Assert.Equal(15000, Play.Number(dialog, "coins"));
		string bought = Play.Do("tap confirm\nwait 1\nshow");
		Assert.Contains("chino_pink: SELECTED", bought);
		Assert.Equal(5000, Play.Number(bought, "coins"));
		Assert.Equal(5000, PrefHelper.GetCoins());
		Assert.True(PrefHelper.IsDressPurchased("chino_pink"));
		// An outfit already owned is selected without a price dialog.
		Assert.Contains("chino_default: SELECTED", Play.Do("tap chino_default\nwait 1\nshow"));
		// The 5000 coins left cannot pay for this outfit, so the panel shows and no confirm button
		// is offered.
		string poor = Play.Do("tap chino_red\nshow");
		Assert.Contains("not_enough_coins: NOT ENOUGH COINS", poor);
		Assert.DoesNotContain("[confirm]", poor);

		// Meek's last chain is his own.
		PrefHelper.SetCharacterModel("Meek");
		// The rider model is switched and the game relaunched with 25000 coins, so the chain
		// purchase is recorded under that rider.
		PrefHelper.SetCoins(25000);
		Play.Start(1, Play.PrefsFile);
		Play.Do("wait 2\ntap upgrades\nwait 1\ntap meek_chain_white\ntap confirm\nwait 1");
		Assert.Equal("meek_chain_white", PrefHelper.GetCurrentChain("Meek"));
	}

	[Fact]
	public void StorePurchasesFailUnpaidRestoreAnswersAndNoVideoIsAvailable()
	{
		Play.StartReturning();
		// No purchase is paid here, so each store purchase reports failure and leaves coins at 0
		// and the coin doubler off; restore reports its message through the same error panel.
		string failed = Play.Do("wait 2\ntap get_coins\ntap coins_10k\nwait 1\nshow");
		Assert.Contains("error: Purchase failed", failed);
		Assert.Equal(0, Play.Number(failed, "coins"));
		Assert.Contains("error: Purchase failed", Play.Do("tap ok\ntap coin_doubler\nwait 1\nshow"));
		Assert.False(PrefHelper.isDoubleCoinActive());
		Assert.Contains("error: Transactions are successfully restored", Play.Do("tap ok\ntap restore\nwait 1\nshow"));
		string video = Play.Do("tap ok\ntap watch_video\nwait 1\nshow");
		// With no video to show, the button is replaced by a no-video line.
		Assert.Contains("watch_video: NO VIDEO AVAILABLE", video);
		Assert.DoesNotContain("[watch_video]", video);
	}

	[Fact]
	public void TheFirstFacebookConnectionGivesTenThousandCoinsOnce()
	{
		Play.StartReturning();
		// The first connection adds 10000 coins, both on screen and in prefs.
		string connected = Play.Do("wait 2\ntap settings\ntap facebook\nwait 1\nshow");
		Assert.Contains("facebook_status: FACEBOOK CONNECTED", connected);
		Assert.Contains("error: You have earend 10000 coins", connected);
		Assert.Equal(10000, Play.Number(connected, "coins"));
		Assert.Equal(10000, PrefHelper.GetCoins());
		Assert.Contains("facebook_status: FACEBOOK NOT CONNECTED", Play.Do("tap ok\ntap facebook\nwait 1\nshow"));
		// Disconnecting and connecting again leaves coins at 10000, so the reward is given once.
		string again = Play.Do("tap facebook\nwait 1\nshow");
		Assert.Contains("facebook_status: FACEBOOK CONNECTED", again);
		Assert.Equal(10000, Play.Number(again, "coins"));
		Assert.Equal(10000, PrefHelper.GetCoins());
	}

	[Fact]
	public void APromoCodeIsCheckedByThePromoService()
	{
		// All HttpClient requests go through this proxy; the test starts no server on its loopback
		// port yet, so a code sent now ends in a network error, while an empty code is refused
		// with its own message.
		var proxy = new WebProxy("http://127.0.0.1:9");
		System.Net.Http.HttpClient.DefaultProxy = proxy;
		Play.StartReturning();
		Assert.Contains("error: Please insert your promo code !", Play.Do("wait 2\ntap promo_code\ntap promo_done\nshow"));
		Assert.Contains("error: Network Error ! Please try again !", Play.Do("tap ok\ntype promo_text BIKE250\ntap promo_done\nwait 2\nshow"));

		// Binding port 0 and stopping at once yields a port number that is free at this moment for
		// the promo server.
		var free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		// The server runs on a background thread so it does not keep the test process alive; the
		// loop below waits until its port is listening.
		new Thread(() => PromoServer.Main(new[] { port.ToString(), "BIKE250" })) { IsBackground = true }.Start();
		while (!IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners().Any(e => e.Port == port)) Thread.Sleep(10);
		// The same proxy object stays the default, so changing its address routes later promo
		// requests to the server started above, which accepts only BIKE250.
		proxy.Address = new Uri("http://127.0.0.1:" + port);

		Assert.Contains("error: Invalid promo code !", Play.Do("tap ok\ntype promo_text WRONG\ntap promo_done\nwait 2\nshow"));
		string valid = Play.Do("tap ok\ntype promo_text BIKE250\ntap promo_done\nwait 2\nshow");
		Assert.Contains("error: You have got 250000 coins !", valid);
		Assert.Equal(250000, Play.Number(valid, "coins"));
		Assert.Equal(250000, PrefHelper.GetCoins());
	}

	[Fact]
	public void TheLeaderboardShowsTheStoredHighScores()
	{
		Play.StartReturning();
		// Two scores are stored before relaunching; the board lists them highest first.
		PrefHelper.SetScore(300);
		PrefHelper.SetScore(500);
		Play.Start(1, Play.PrefsFile);
		string board = Play.Do("wait 2\ntap leaderboard\nwait 1\nshow");
		Assert.Contains("leaderboard_title: HIGH SCORES", board);
		Assert.Matches("(?m)^rank_1: 1\\. 500\\b", board);
		Assert.Matches("(?m)^rank_2: 2\\. 300\\b", board);
	}

	[Fact]
	public void ARunPlayedWhileConnectedReachesAnotherPlayersFacebookList()
	{
		const string Connect = "wait 2\ntap settings\ntap facebook\nwait 1\ntap ok\ntap back";
		Play.StartReturning();
		// A run played while connected leaves its score where a second fresh prefs file, acting as
		// another device, finds it on the friends board.
		int score = Play.Number(Play.Do(Connect + "\ntap play\nwait 8\nwait 5\ntap pause\ntap quit\nwait 5\nshow"), "run_score");
		Play.StartReturning();   // another device
		string board = Play.Do(Connect + "\ntap leaderboard\nwait 1\nshow");
		Assert.Contains("leaderboard_title: FACEBOOK FRIENDS", board);
		Assert.Matches("(?m)^rank_\\d+: \\d+\\. " + score + "  local player$", board);

		// This device's stored best is 100 above its score on the server, so its own row shows the
		// stored best at rank 1, and the you marker appears only once.
		Play.StartReturning();   // a device whose stored best beats its score on the server
		PrefHelper.SetScore(score + 100);
		board = Play.Do(Connect + "\ntap leaderboard\nwait 1\nshow");
		Assert.Contains("rank_1: 1. " + (score + 100) + "  local player  <- YOU", board);
		Assert.Single(Regex.Matches(board, "<- YOU"));
	}

	[Fact]
	public void ACashplayMatchStartsARunAndTheCrashReportsTheScore()
	{
		Play.StartReturning();
		long reported = -1;
		// The result handler records the first score the match client reports.
		Cashplay.Client.OnGameResult += (match, info, scores) => reported = scores[0].Score;
		// The match button starts a run directly, without passing through the play button.
		string started = Play.Do("wait 2\ntap cashplay\nwait 8\nshow");
		Assert.Contains("cashplay: [Cashplay.SimpleGame] Game started: local-match-1", started);
		Assert.DoesNotContain("[play]", started);
		Assert.Contains("[pause]", started);
		string over = started;
		// Polls for up to 60 seconds until the run ends, then waits five more for the result.
		for (int i = 0; i < 60 && !over.Contains("[run_again]"); i++) over = Play.Do("wait 1\nshow");
		over = Play.Do("wait 5\nshow");
		Assert.Contains("cashplay: [Cashplay.OnGameResult] Result: Win", over);
		// The reported score must lie between 1 and the run's score on the game-over screen.
		Assert.InRange(reported, 1, Play.Number(over, "run_score"));
	}

	[Fact]
	public void EscapeOnTheMenuSavesAndQuits()
	{
		Play.StartReturning();
		PrefHelper.SetCoins(1500);
		Play.Start(1, Play.PrefsFile);
		// Escape on the menu saves and asks the engine to quit.
		Play.Do("wait 2\nkey escape");
		Assert.True(Engine.QuitRequested);
		// PlayerPrefs is pointed at the launch's file, so the checks below read what was saved
		// there.
		PlayerPrefs.FilePath = Play.PrefsFile;
		Assert.Equal(1500, PrefHelper.GetCoins());
		Assert.Equal(1, PrefHelper.GetCurrentMissionCount());
	}
}
