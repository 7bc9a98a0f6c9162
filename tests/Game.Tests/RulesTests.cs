/*
 * Tests the game's classes directly, without the host: each test builds the components it needs
 * inside Engine.Build, calls their methods and checks PrefHelper and the static fields of
 * GameManager and MissionManager. Those statics and PlayerPrefs are shared by the whole process,
 * which is why test parallelization is turned off for the assembly.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The rules the jobs rest on, through the game's own classes.</summary>
public class RulesTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so every test starts with a silent log, a reset
	/// engine and its own empty prefs file.
	/// </summary>
	public RulesTests()
	{
		Engine.Log = TextWriter.Null;
		Engine.Reset();
		PlayerPrefs.FilePath = Path.GetTempFileName();
	}

	static T Make<T>(Action<T> setFields = null) where T : Component
	{
		T c = null;
		// setFields runs in the same Build call as AddComponent, so the fields are in place within
		// that build step.
		Engine.Build(() => { c = new GameObject(typeof(T).Name).AddComponent<T>(); setFields?.Invoke(c); });
		return c;
	}

	/// <summary>
	/// The object is made with a RectTransform so that Graphic.rectTransform, a cast of transform,
	/// is not null.
	/// </summary>
	static GameObject UiObject(string name) { return new GameObject(name, typeof(RectTransform)); }

	[Fact]
	public void HighScoresKeepEachScoreOnceHighestFirstWithTheRiderThatMadeIt()
	{
		// Two riders set 50, 300, 120 and 300; the list keeps 300 once, sorted as "300,120,50",
		// and maps each score to the rider who set it.
		GameManager.SELECTED_CHARACTER_MODEL = "Nicki";
		PrefHelper.SetScore(50);
		GameManager.SELECTED_CHARACTER_MODEL = "Meek";
		PrefHelper.SetScore(300);
		PrefHelper.SetScore(120);
		PrefHelper.SetScore(300);

		Assert.Equal("300,120,50", PrefHelper.getHighScores());
		Assert.Equal(300, PrefHelper.GetScore());
		Assert.Equal(300, PrefHelper.GetLatestScore());
		Hashtable avatars = PrefHelper.GetHighScoreAvatar();
		Assert.Equal("Nicki", avatars["50"]);
		Assert.Equal("Meek", avatars["300"]);
	}

	[Fact]
	public void CheckedCountersUndoAChangeThatBypassesTheirShadow()
	{
		// With a nonzero offset, coins go from 1000 in prefs plus 250 to 1250; writing the public
		// fields directly is then undone by CheckValues, back to 1250 coins and 0 diamonds.
		GameManager.HACK_OFFSET = 7;
		PrefHelper.SetCoins(1000);
		GameManager.SetValueFromPrefs();
		GameManager.UpdateTotalCoinScore(250);
		Assert.Equal(1250, GameManager.COIN_TOTAL_SCORE);

		GameManager.COIN_TOTAL_SCORE = 999999;
		GameManager.DIAMOND_SCORE = 999;
		GameManager.CheckValues();
		Assert.Equal(1250, GameManager.COIN_TOTAL_SCORE);
		Assert.Equal(0, GameManager.DIAMOND_SCORE);

		// UpdateTotalCoinScore starts from the checked value, not the overwritten 5: 1250 - 50 =
		// 1200.
		GameManager.COIN_TOTAL_SCORE = 5;
		GameManager.UpdateTotalCoinScore(-50);
		Assert.Equal(1200, GameManager.COIN_TOTAL_SCORE);
		// The offset is put back to zero for the tests that follow.
		GameManager.HACK_OFFSET = 0;
	}

	static MissionManager Missions()
	{
		return Make<MissionManager>(m =>
		{
			// Missions are read from missions.json in the Data folder beside the test binaries; a
			// popup object is supplied for the manager to use.
			m.mission_data_asset = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "missions.json")));
			m.mission_popup = new GameObject("popup");
		});
	}

	[Fact]
	public void MissionsCountCompleteAdvanceAndSkip()
	{
		MissionManager m = Missions();
		Assert.True(MissionManager.MAX_MISSION >= 8);
		Assert.Equal(1, MissionManager.current_mission);

		// Mission 1's first task counts coins up to 100: 60 leaves it open and 40 more complete
		// it, while skids do not count toward it.
		m.IncrementMissionTask(MissionManager.MISSION_TASK.COLLECT_COIN, 60);
		m.IncrementMissionTask(MissionManager.MISSION_TASK.DO_SKID, 5);
		Assert.Equal(60, m.GetCurrentMissionDone(0));
		Assert.False(m.GetCurrentMissionStatus(0));
		m.IncrementMissionTask(MissionManager.MISSION_TASK.COLLECT_COIN, 40);
		Assert.True(m.GetCurrentMissionStatus(0));

		// Skipping tasks 1 and 2 completes mission 1, so the count moves to 2, is saved, and the
		// coin counter starts over.
		for (int i = 1; i < 3; i++) m.SkipMission(m.GetCurrentMissionType(i), m.GetCurrentMissionTarget(i));
		Assert.Equal(2, MissionManager.current_mission);
		Assert.Equal(2, PrefHelper.GetCurrentMissionCount());
		Assert.Equal(0, m.GetCurrentMissionDone(0));

		m.IncrementMissionTask(MissionManager.MISSION_TASK.COLLECT_COIN, 10);
		// Progress written to the file survives Engine.Reset and is read back by a new manager.
		m.WriteToFile();
		Engine.Reset();
		Assert.Equal(10, Missions().GetCurrentMissionDone(0));
	}

	[Fact]
	public void BoosterUpgradeSellsTheNextLevelAtItsPriceUntilFull()
	{
		PowerupValueController p = null;
		GameObject purchasePanel = null, errorPanel = null;
		Engine.Build(() =>
		{
			var purchase = UiObject("purchase").AddComponent<PurchaseController>();
			purchase.logoImage = UiObject("logo").AddComponent<Image>();
			purchase.price = UiObject("price").AddComponent<Text>();
			purchase.label = UiObject("label").AddComponent<Text>();
			purchasePanel = purchase.gameObject;
			errorPanel = UiObject("error");
			errorPanel.SetActive(false);
			p = UiObject("booster").AddComponent<PowerupValueController>();
			p.label = UiObject("name").AddComponent<Text>();
			p.currentPrice = UiObject("cost").AddComponent<Text>();
			p.slider = UiObject("level").AddComponent<Slider>();
			p.slider.maxValue = 4;
			p.logos = new Sprite[3];
			p.purchase_panel = purchasePanel;
			p.model_panel = UiObject("model");
			p.controller = purchase;
			p.error_panel = errorPanel;
		});
		// At 10 seconds the next level is 15 seconds for 2000 coins; confirming takes 5000 down to
		// 3000 and raises the next price to 10000, more than is left, so Buy then opens the error
		// panel and the time stays at 15.
		PrefHelper.SetCoins(5000);
		PrefHelper.SetGoldenATVTime(10);
		GameManager.SetValueFromPrefs();

		p.Set(0);
		Assert.Equal("24K ATV (15 SEC)", p.label.text);
		Assert.Equal("2000", p.currentPrice.text);
		p.ClickOnBuy();
		Assert.True(purchasePanel.activeSelf);
		p.ClickOnBuyConfirm();
		Assert.Equal(15, PrefHelper.GetGoldenATVTime());
		Assert.Equal(3000, PrefHelper.GetCoins());
		Assert.Equal("10000", p.currentPrice.text);

		p.ClickOnBuy();
		Assert.True(errorPanel.activeSelf);
		Assert.Equal(15, PrefHelper.GetGoldenATVTime());

		// At 30 seconds the label reads complete and the price FULL.
		GameManager.GOLDEN_ATV_TIME = 30;
		p.Set(0);
		Assert.Equal("24K ATV : COMPLETE", p.label.text);
		Assert.Equal("FULL", p.currentPrice.text);
	}

	[Fact]
	public void TheDiscountOfferHasEndedSoPricesStayAndTheFlagIsCleared()
	{
		// The discount flag starts set; ApplyOffer returns 99 unchanged and clears it, and the
		// offer counts as expired.
		Assert.True(PrefHelper.IsDiscountOfferActive());
		Assert.Equal(99, OfferPriceController.Instance().ApplyOffer(99));
		Assert.False(PrefHelper.IsDiscountOfferActive());
		Assert.True(OfferPriceController.Instance().IsExpiredForNotification());
	}

	[Fact]
	public void CarLanesRepeatTheLastLaneOrMoveOnAfterTwoInOne()
	{
		ObjectPool pool = Make<ObjectPool>();
		// The first request keeps lane 2, the next repeats lane 2, and after two cars there the
		// third moves on to lane 3, one lane over; removeFailedIndex(false) brings back the
		// same-lane state.
		Assert.Equal(2, pool.getLastLaneIndex(2));
		Assert.Equal(2, pool.getLastLaneIndex(3));
		Assert.True(pool.isAtSameLane());
		Assert.Equal(3, pool.getLastLaneIndex(2));
		Assert.True(pool.isLaneChangedByOne());
		Assert.False(pool.isLaneChanged());
		pool.removeFailedIndex(false);
		Assert.True(pool.isAtSameLane());

		// Road blocks asked for lane 3 go first to lane 3, then to lane 1.
		Assert.Equal(3, pool.getLaneIndexForBlocks(3));
		Assert.Equal(1, pool.getLaneIndexForBlocks(3));
	}
}
