using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The challenge scene, opened from Get Coins → win coins and played with the host's commands.</summary>
public class ChallengeTests
{
	// Menu → Get Coins → win coins → confirmation Play → level Play (after its half-second delay): the full wheelie runs.
	const string Open = "wait 2\ntap get_coins\ntap win_coins\ntap play\nwait 1\ntap play\nwait 1";
	static readonly string[] Lanes = { "left", "middle", "right" };

	[Fact]
	public void AFailedChallengeShowsRetryWhichOpensTheFirstLevelAgain()
	{
		Play.StartReturning();
		string shown = Play.Do(Open + "\nwait 2\nshow");   // no swipe: the wheelie drops
		Assert.Contains("loser: CHALLENGE FAILED", shown);
		Assert.Contains("[retry]", shown);
		Assert.Contains("Full Wheelie", Play.Do("tap retry\nshow"));
	}

	[Fact]
	public void ClearingAllFourAddsTheCoinsShownToTheSavedTotal()
	{
		Play.StartReturning();
		int before = PrefHelper.GetCoins();
		string rider = Play.Do(Open + "\nswipe down 86\nwait 1\ntap play\nshow");
		Play.Do("wait 1\nswipe " + (rider.Contains("LEFT SIDE WHEELIE") ? "left" : "right") + " 86\nwait 1\ntap play");
		// A swipe back while still changing lanes returns to the lane the rider came from.
		Play.Do("swipe left\nswipe right\nwait 1");
		Assert.Equal(0f, UnityEngine.GameObject.FindGameObjectWithTag("Player").transform.position.x);
		// Jumps: move to the road block's lane between rows (a bus or truck fills each other lane), jump 5–8 before it.
		int lane = 0, steps = 0;
		for (string shown; !(shown = Play.Do("show")).Contains("level:");)
		{
			Assert.True(!shown.Contains("[retry]") && ++steps < 3000, shown);
			var items = Regex.Matches(shown, @"ahead: (\w+) (\w+) (\d+)")
				.Select(m => (tag: m.Groups[1].Value, lane: Array.IndexOf(Lanes, m.Groups[2].Value) - 1, d: int.Parse(m.Groups[3].Value))).ToList();
			var row = items.Where(b => b.tag == "road_block" && items.Count(o => (o.tag == "bus" || o.tag == "truck") && o.lane != b.lane && Math.Abs(o.d - b.d) <= 1) >= 2)
				.OrderBy(b => b.d).FirstOrDefault();
			if (row.tag != null && row.lane != lane && row.d >= 10 && row.d <= 24)
			{
				Play.Do("swipe " + (row.lane < lane ? "left" : "right") + "\nwait 0.2");
				lane += Math.Sign(row.lane - lane);
			}
			else Play.Do(row.tag != null && row.lane == lane && row.d >= 5 && row.d <= 8 ? "swipe up\nwait 0.5" : "wait 0.1");
		}
		string end = Play.Do("wait 0.5\ntap play\nwait 1\nswipe up 86\nwait 4\nshow");
		Assert.Contains("[replay]", end);
		int won = Play.Number(end, "coins_won");
		Assert.InRange(won, 500, 5000);
		Assert.Equal(before + won, PrefHelper.GetCoins());
		Assert.Contains("[get_coins]", Play.Do("wait 0.5\ntap home\nwait 1\nshow"));
	}
}
