// The main scene's canvases as the scene holds them: HUD, pause, crash, game over, menu and its screens (upgrades with
// outfits, boosters, get coins, promo code, leaderboard, settings, missions, credits), the dialogs and the toasts,
// each with its texts, buttons (named for `tap`) and UI scripts; then the links between canvases and the world.
using UnityEngine;
using UnityEngine.UI;
using static Shapes;

static partial class MainScene
{
	/// <summary>
	/// UI pieces that world components need. They are kept here because BuildUi runs before
	/// BuildWorld creates those components; LinkUi assigns them afterwards.
	/// </summary>
	static GameButtonController uiGame;
	static GameObject uiGameOver, uiPause, uiResume, uiBoosterTimer, uiMissionPopup, uiSkipIntro, uiTutorial, uiCoinFlash, uiDiamondFlash;
	static WheelieController uiWheelie;
	static DressController uiDress;
	static Text uiStartText;
	static Image uiThumb;

	/// <summary>
	/// Builds every canvas under one root panel that carries the menu controller and the shared
	/// KeepPublicObject. Screens made through Canvas start hidden, except the HUD and the menu.
	/// MainScene.Build calls this before BuildWorld, so anything the world needs is parked in the
	/// static fields above and handed over later by LinkUi.
	/// </summary>
	static void BuildUi()
	{
		// Every Back button and every menu button targets the MenuButtonController on this root,
		// so there is one controller for all screens.
		Transform root = Panel("ui", null).transform;
		var menu = root.gameObject.AddComponent<MenuButtonController>();
		var keep = root.gameObject.AddComponent<KeepPublicObject>();
		Text cashplay = Label("cashplay", root);
		// The CashPlay controller writes into its own label; the menu's cashplay button below
		// targets this same component.
		cashplay.gameObject.AddComponent<CashPlayController>().console = cashplay;

		// Small shapes the canvases repeat.
		Transform Canvas(string name, bool active = false) { return Panel(name, root, active).transform; }
		// A slider on its own panel with only its maximum set; the booster, wheelie, crash and
		// booster-level bars differ only in that maximum.
		Slider Bar(string name, Transform parent, float max)
		{
			Slider s = Panel(name, parent).AddComponent<Slider>();
			s.maxValue = max;
			return s;
		}
		// Returns the label, not its panel. The panel is named NAME_toast and starts hidden, so
		// callers reach it through the label's parent; "stunt", for example, gives a hidden
		// "stunt_toast" holding the label "stunt".
		Text Toast(string name, Transform parent, string text) { return Label(name, Panel(name + "_toast", parent, false).transform, text); }
		// Makes a fresh controller with five labels, rank_1 to rank_5. It is called once for game
		// over and once for the leaderboard, so the two boards share no state.
		LeaderBoardController Board(Transform parent)
		{
			var board = Panel("leaders", parent).AddComponent<LeaderBoardController>();
			board.titleText = Label("leaderboard_title", board.transform);
			board.entries = new Text[5];
			for (int i = 0; i < 5; i++) board.entries[i] = Label("rank_" + (i + 1), board.transform);
			return board;
		}
		// The dialog's confirm and cancel buttons call the named methods on target, not on the
		// dialog. Outfit purchases therefore go to DressController, and booster purchases to
		// PowerupValueController.
		PurchaseController Dialog(string name, Transform parent, Component target, string confirm, string cancel)
		{
			var dialog = Panel(name, parent, false).AddComponent<PurchaseController>();
			dialog.logoImage = Picture("logo", dialog.transform);
			dialog.modelImage = Picture("thumbnail", dialog.transform);
			dialog.label = Label("item", dialog.transform);
			dialog.price = Label("price", dialog.transform);
			Button("confirm", dialog.transform, target, confirm);
			Button("cancel", dialog.transform, target, cancel);
			return dialog;
		}
		// The status label comes back through out. Settings stores it in KeepPublicObject, and the
		// leaderboard discards it.
		void FacebookStatus(Transform parent, out Text status)
		{
			var panel = Panel("facebook_panel", parent).AddComponent<SettingsToggleController>();
			status = panel.facebook_txt = Label("facebook_status", panel.transform);
		}
		void Back(Transform parent) { Button("back", parent, menu, "ClickOnMenu"); }

		// The shared error / not-enough-coins dialog.
		var error = Panel("error_dialog", root, false).AddComponent<ErrorTextController>();
		// One error dialog serves promo codes, outfits and boosters; each of them gets this object
		// as its error_panel.
		error.error_msg = Label("error", error.transform);
		// The not-enough-coins label starts hidden inside the dialog, and KeepPublicObject
		// receives it as getCoinSprite.
		error.error_panel_Sprite = Label("not_enough_coins", error.transform, "NOT ENOUGH COINS").gameObject;
		error.error_panel_Sprite.SetActive(false);
		// The close caption is a Text added to the ok button's own object, not a separate label.
		error.button_msg = Button("ok", error.transform, error, "OnClickOnClose").gameObject.AddComponent<Text>();
		error.button_msg.text = "CLOSE";
		keep.error_dialog = error.gameObject;
		keep.error_Text = error.error_msg.gameObject;
		keep.getCoinSprite = error.error_panel_Sprite;

		// HUD: totals on the menu, this run's values in a run.
		Transform hud = Canvas("hud", true);
		// The HUD is the only canvas besides the menu that starts active; it shows totals on the
		// menu and this run's values during a run.
		uiGame = hud.gameObject.AddComponent<GameButtonController>();
		// Both panels are kept in locals because the pickup flashes sit inside them and the
		// boosters screen reuses them.
		GameObject coinPanel = Panel("coin_panel", hud), diamondPanel = Panel("diamond_panel", hud);
		uiGame.coin_score = Label("coins", coinPanel.transform);
		uiGame.diamond_score = Label("diamonds", diamondPanel.transform);
		uiGame.score_panel = Panel("score_panel", hud);
		uiGame.score = Label("score", uiGame.score_panel.transform);
		uiGame.multiplier_panel = Panel("multiplier_panel", hud, false);
		uiGame.multiplier = Label("multiplier", uiGame.multiplier_panel.transform);
		uiGame.pause_panel = Panel("pause_panel", hud, false);
		Button("pause", uiGame.pause_panel.transform, uiGame, "ClickOnPause");
		uiGame.stuntComplete = Toast("stunt", hud, "STUNT COMPLETE! +200");
		// A single start label is shared by MoveInPathPlayer and TutorialManager; LinkUi gives it
		// to both.
		uiStartText = Toast("start", hud, "GO!");
		uiSkipIntro = Label("skip_intro", hud, "TOUCH TO SKIP INTRO").gameObject;
		uiSkipIntro.SetActive(false);
		uiTutorial = Label("tutorial_hint", hud, "SWIPE AS THE THUMB SHOWS").gameObject;
		uiTutorial.SetActive(false);
		uiThumb = Picture("thumb", hud);
		uiThumb.gameObject.SetActive(false);
		uiCoinFlash = Picture("coin_flash", coinPanel.transform).gameObject;
		uiDiamondFlash = Picture("diamond_flash", diamondPanel.transform).gameObject;
		uiCoinFlash.SetActive(false);
		uiDiamondFlash.SetActive(false);
		uiBoosterTimer = Panel("booster_timer", hud, false);
		var timer = uiBoosterTimer.AddComponent<PowerUpTimerController>();
		timer.timerSlider = Bar("booster_bar", uiBoosterTimer.transform, 10f);
		timer.timerText = Label("booster_time", uiBoosterTimer.transform);
		// A one-element array. LinkUi gives GameManager a separate array that holds the same
		// booster timer object.
		uiGame.powerupTimers = new[] { uiBoosterTimer };
		uiWheelie = Panel("wheelie_timer", hud, false).AddComponent<WheelieController>();
		uiWheelie.slider = Bar("wheelie_bar", uiWheelie.transform, 10000f);
		uiWheelie.wheele_image = Label("wheelie", uiWheelie.transform, "WHEELIE!").gameObject;
		uiWheelie.collected_coin = Toast("wheelie_coins", hud, "+100 COINS");

		// Pause with its resume countdown (the countdown hides the pause menu, then the whole canvas).
		uiPause = uiGame.pauseCanvas = Canvas("pause_canvas").gameObject;
		// The countdown's background is this menu, so the ResumeTimerController can hide it
		// separately from the canvas.
		Transform pauseMenu = Panel("pause_menu", uiPause.transform).transform;
		Label("paused", pauseMenu, "PAUSED");
		Button("resume", pauseMenu, uiGame, "ClickOnResume");
		Button("quit", pauseMenu, uiGame, "ClickOnQuit");
		// The extra argument 0 is passed to ClickOnBoostersFromGame along with the click.
		Button("boosters", pauseMenu, uiGame, "ClickOnBoostersFromGame", 0);
		var resume = Panel("resume_panel", uiPause.transform, false).AddComponent<ResumeTimerController>();
		uiResume = uiGame.resume_panel = resume.gameObject;
		resume.timer_text = Label("countdown", resume.transform);
		// The resume controller gets the HUD's pause panel, not the pause canvas, so it can toggle
		// the HUD button.
		resume.pause_panel = uiGame.pause_panel;
		resume.background = pauseMenu.gameObject;

		// Crash: keep going for diamonds while the 5 s bar runs down.
		Transform crashCanvas = Canvas("crash_canvas");
		uiGame.crashCanvas = crashCanvas.gameObject;
		// The crash controller lives on the canvas itself, and GameButtonController keeps a
		// reference to it.
		var crash = uiGame.crashController = crashCanvas.gameObject.AddComponent<CrashController>();
		crash.slider = Bar("crash_timer", crashCanvas, 10000f);
		Label("crashed", crashCanvas, "KEEP GOING? DIAMONDS NEEDED:");
		crash.number_of_diamond = Label("keep_going_cost", crashCanvas);
		// Keep going is handled by GameButtonController, not by the crash controller.
		Button("keep_going", crashCanvas, uiGame, "ClickOnKeepGoing");

		// Game over.
		Transform gameOver = Canvas("game_over_canvas");
		uiGameOver = gameOver.gameObject;
		var tally = uiGameOver.AddComponent<GameOverScoreController>();
		tally.coin_score = Label("run_coins", gameOver);
		tally.game_score = Label("run_score", gameOver);
		// The same board instance serves the game over tally and KeepPublicObject's
		// sub_main_controller.
		tally.leaderBoardController = keep.sub_main_controller = Board(gameOver);
		Button("run_again", gameOver, menu, "ClickOnStartAgain");
		Button("home", gameOver, menu, "ClickOnbackToHome");
		// Both buttons call ClickFromGameOver; only the bool argument differs, true for upgrades
		// and false for get coins.
		Button("upgrades", gameOver, menu, "ClickFromGameOver", true);
		Button("get_coins", gameOver, menu, "ClickFromGameOver", false);

		// Menu.
		Transform menuCanvas = Canvas("menu_canvas", true);
		// Rows are a button name and a menu method; GetLength(0) counts the eight rows.
		string[,] menuButtons = { { "play", "StartGame" }, { "upgrades", "ClickOnUpgrade" }, { "boosters", "ClickOnBoosters" },
			{ "get_coins", "ClickOnGetCoins" }, { "leaderboard", "ClickOnLeaderBoard" }, { "settings", "ClickOnSettings" },
			{ "missions", "ClickOnMissions" }, { "promo_code", "ClickOnPromoCode" } };
		for (int i = 0; i < menuButtons.GetLength(0); i++) Button(menuButtons[i, 0], menuCanvas, menu, menuButtons[i, 1]);
		Button("cashplay", menuCanvas, cashplay.GetComponent<CashPlayController>(), "FindGame");
		Text offer = Label("offer", menuCanvas);
		// The offer controller writes into its own label.
		offer.gameObject.AddComponent<OfferDisplayController>().rush_txt = offer;
		var promo = Panel("promo_panel", menuCanvas, false).AddComponent<PromoCodeController>();
		Label("promo", promo.transform, "ENTER YOUR PROMO CODE");
		promo.promo_text = Panel("promo_text", promo.transform).AddComponent<InputField>();
		Transform loading = Panel("loading", promo.transform, false).transform;
		Label("loading", loading, "CHECKING...");
		promo.loading_image = Picture("loading_image", loading).gameObject;
		promo.error_panel = error.gameObject;
		Button("promo_done", promo.transform, promo, "OnClickOnPromoDone");
		Button("promo_cancel", promo.transform, promo, "OnClickOnCancel");

		// Upgrades: the outfits of the selected character, listed from two prefabs.
		Transform upgrade = Canvas("upgrade_canvas");
		uiDress = Panel("outfits", upgrade).AddComponent<DressController>();
		// Parentless objects registered with Engine act as prefabs that DressController
		// instantiates; the scroll carries an empty content panel.
		GameObject scroll = Panel("outfit_scroll", null);
		Panel("content_panel", scroll.transform);
		Engine.RegisterPrefab("outfit_scroll", uiDress.scroll_prefab = scroll);
		// Each spawned outfit gets an OutfitName, which renames its children once the outfit's
		// name is known.
		var dress = Panel("outfit", null).AddComponent<DressInfo>();
		dress.gameObject.AddComponent<OutfitName>().info = dress;
		Button("outfit", dress.transform, dress, "OnClickOnDress");
		dress.dress_image = Picture("thumbnail", dress.transform);
		// Both state labels share the button's name "outfit"; OutfitName later renames them all
		// alike.
		dress.selected_image = Label("outfit", dress.transform, "SELECTED").gameObject;
		dress.locked_image = Label("outfit", dress.transform, "LOCKED").gameObject;
		Engine.RegisterPrefab("outfit", uiDress.dress_prefab = dress.gameObject);
		uiDress.error_panel = error.gameObject;
		uiDress.purchase_controller = Dialog("outfit_dialog", upgrade, uiDress, "OnClickOnPurchase", "OnClickOnCancel");
		Back(upgrade);

		// Boosters: three upgradable boosters, browsed with arrows (the models turn and slide), bought after confirming.
		Transform boostersCanvas = Canvas("boosters_canvas");
		uiGame.boostersCanvas = boostersCanvas.gameObject;
		var boosters = boostersCanvas.gameObject.AddComponent<BoostersUpgradeController>();
		var models = Panel("models", boostersCanvas);
		// Each model gets a SetPositionController; the sets group the models under the models
		// panel.
		GameObject Model(string name, Transform set) { GameObject m = Obj(name, set); m.AddComponent<SetPositionController>(); return m; }
		Transform vehicles = Obj("vehicle_set", models.transform).transform;
		boosters.boosterModelATV = Model("atv", vehicles);
		boosters.boosterModelDirtBike = Model("dirt_bike", vehicles);
		boosters.boosterModelCanam = Model("canam", vehicles);
		boosters.boosterModelDucati = Model("ducati", vehicles);
		boosters.boosterModelPhunkee = Model("phunkee", vehicles);
		GameObject headphone = Model("headphone", Obj("headphone_set", models.transform).transform);
		Transform shoes = Obj("shoe_set", models.transform).transform;
		boosters.boosterModelOfMeekShoe = Model("shoe", shoes);
		boosters.boosterModelOfNickiShoe = Model("nicki_shoe", shoes);
		// Holds one model per set: the ATV, the headphone and Meek's shoe. The other vehicles and
		// Nicki's shoe are reached only through their own fields.
		boosters.boosterModels = new[] { boosters.boosterModelATV, headphone, boosters.boosterModelOfMeekShoe };
		boosters.logos = new Sprite[3];
		boosters.logo_panel = Picture("logo", boostersCanvas);
		boosters.leftArrow = Button("left", boostersCanvas, boosters, "UpgradeCharacterLeftArrow").gameObject;
		boosters.rightArrow = Button("right", boostersCanvas, boosters, "UpgradeCharacterRightArrow").gameObject;
		var value = boosters.powerupValueController = Panel("powerup_value", boostersCanvas).AddComponent<PowerupValueController>();
		boosters.powerupValue = value.gameObject;
		value.label = Label("booster", value.transform);
		value.currentPrice = Label("booster_price", value.transform);
		// A booster's level runs on a bar whose maximum is 4.
		value.slider = Bar("booster_level", value.transform, 4f);
		value.logos = new Sprite[3];
		Button("buy", value.transform, value, "ClickOnBuy");
		value.model_panel = models;
		value.controller = Dialog("booster_dialog", boostersCanvas, value, "ClickOnBuyConfirm", "ClickOnCancel");
		value.purchase_panel = value.controller.gameObject;
		value.error_panel = error.gameObject;
		boosters.coin_panel = coinPanel;
		boosters.diamond_panel = diamondPanel;
		Button("home", boostersCanvas, boosters, "ClickOnHome");
		Button("get_coins", boostersCanvas, boosters, "ClickOnCoin");

		// Get coins: store packs, doubler, restore, offer wall, rewarded video, the challenge scene.
		Transform shop = Canvas("get_coins_canvas");
		var doubler = shop.gameObject.AddComponent<CoinDoubleSelecter>();
		doubler.coin_image = Picture("coin_icon", shop);
		doubler.images = new Sprite[2];
		// Rows are a pack panel name and its product id. Each of the ten panels becomes a button
		// that calls OnClickPurchase on its own CoinPurchaseController.
		string[,] packs = { { "coins_10k", ProductIDS.TEN_K_COINS }, { "coins_50k", ProductIDS.FIFTY_K_COINS },
			{ "coins_200k", ProductIDS.TWO_LAKH_COINS }, { "coins_500k", ProductIDS.FIVE_LAKH_COINS }, { "coins_1200k", ProductIDS.TWELVE_LAKH_COINS },
			{ "diamonds_25", ProductIDS.DIAMOND_25 }, { "diamonds_100", ProductIDS.DIAMOND_100 }, { "diamonds_300", ProductIDS.DIAMOND_300 },
			{ "diamonds_650", ProductIDS.DIAMOND_650 }, { "coin_doubler", ProductIDS.COIN_DOBLER } };
		for (int i = 0; i < packs.GetLength(0); i++)
		{
			var pack = Panel(packs[i, 0], shop).AddComponent<CoinPurchaseController>();
			pack.sku = packs[i, 1];
			pack.gameObject.AddComponent<Button>().onClick.AddListener(pack, "OnClickPurchase");
		}
		// This controller gets the restore button and a Text on the back button as the two things
		// it changes.
		var backLabel = shop.gameObject.AddComponent<ChangeSingleNameOrImageController>();
		backLabel.restore_object = Button("restore", shop, menu, "RestorePurchase").gameObject;
		Button("earn_coins", shop, menu, "ClickOnEarnCoin");
		// The video button and its no-video label share the name "watch_video"; the label starts
		// hidden.
		keep.showADButton = Button("watch_video", shop, menu, "ShowV4VCAd").gameObject;
		keep.noAdButton = Label("watch_video", shop, "NO VIDEO AVAILABLE").gameObject;
		keep.noAdButton.SetActive(false);
		Button("win_coins", shop, menu, "ClickOnWinCoins");
		Button back = Button("back", shop, menu, "ClickOnMenu");
		backLabel.text_panel = back.gameObject.AddComponent<Text>();

		// Leaderboard.
		Transform leaderboard = Canvas("leaderboard_canvas");
		keep.main_controller = Board(leaderboard);
		// The leaderboard has a status panel but keeps no reference to its label.
		FacebookStatus(leaderboard, out Text unused);
		Back(leaderboard);

		// Settings: music, sound and tutorial switches, Facebook, credits.
		Transform settings = Canvas("settings_canvas");
		// Each switch passes its name in capitals (for example "MUSIC") to doToggle on its own
		// controller, which owns that switch's ON and OFF labels.
		foreach (string name in new[] { "music", "sound", "tutorial" })
		{
			var toggle = Panel(name + "_toggle", settings).AddComponent<SettingsToggleController>();
			Button(name, toggle.transform, toggle, "doToggle", name.ToUpper());
			toggle.on_state = Label(name, toggle.transform, "ON").gameObject;
			toggle.off_state = Label(name, toggle.transform, "OFF").gameObject;
		}
		// Adds a fourth SettingsToggleController, this one for the status text; its label also
		// goes to KeepPublicObject.
		FacebookStatus(settings, out keep.facebook_text);
		Button("facebook", settings, menu, "LogInFacebook");
		// Opening and closing the credits both call ClickOnShowCredits; the bool chooses which.
		// The credits panel starts hidden inside settings.
		Button("credits", settings, menu, "ClickOnShowCredits", true);
		Transform credits = Panel("credits", settings, false).transform;
		Label("credits", credits, "SOLVOVEX PRESENTS BIKE LIFE");
		Button("close_credits", credits, menu, "ClickOnShowCredits", false);
		Back(settings);

		// Missions screen (opens over the current screen) with its skip dialog, and the popup of a completed target.
		var missions = Canvas("mission_canvas").gameObject.AddComponent<MissionController>();
		missions.missionTitle = Label("mission", missions.transform);
		missions.targetTexts = new Text[3];
		missions.progressTexts = new Text[3];
		missions.skipButtons = new GameObject[3];
		// Names count from 1, but each skip button passes its index i, from 0 to 2, to
		// ClickOnSkip.
		for (int i = 0; i < 3; i++)
		{
			missions.targetTexts[i] = Label("target_" + (i + 1), missions.transform);
			missions.progressTexts[i] = Label("progress_" + (i + 1), missions.transform);
			missions.skipButtons[i] = Button("skip_" + (i + 1), missions.transform, missions, "ClickOnSkip", i).gameObject;
		}
		// The skip dialog's buttons all target the mission screen; "no" and "cancel" both call
		// ClickOnSkipNo.
		var skip = missions.skipDialog = Panel("skip_dialog", missions.transform, false).AddComponent<ChallenheSkipScript>();
		skip.challengeText = Label("skip_question", skip.transform);
		skip.yesButtton = Button("yes", skip.transform, missions, "ClickOnSkipYes").gameObject;
		skip.noButton = Button("no", skip.transform, missions, "ClickOnSkipNo").gameObject;
		skip.cancelButton = Button("cancel", skip.transform, missions, "ClickOnSkipNo").gameObject;
		Button("close", missions.transform, menu, "ClickOnMissionQuit");
		// The popup gets its own MissionController, separate from the screen's, with a Text on the
		// canvas itself; LinkUi hands the popup to MissionManager.
		uiMissionPopup = Canvas("mission_popup").gameObject;
		uiMissionPopup.AddComponent<MissionController>().popUpText = uiMissionPopup.AddComponent<Text>();

		// The menu controller is wired last, once every screen exists. The HUD, the mission popup
		// and the toasts are not among the screens it switches.
		menu.menuCanvas = menuCanvas.gameObject;
		menu.getCoinCanvas = shop.gameObject;
		menu.upgradeCanvas = upgrade.gameObject;
		menu.leaderboardCanvas = leaderboard.gameObject;
		menu.boostersCanvas = boostersCanvas.gameObject;
		menu.settingsCanvas = settings.gameObject;
		menu.crashCanvas = crashCanvas.gameObject;
		menu.pauseCanvas = uiPause;
		menu.gameOverCanvas = uiGameOver;
		menu.missionCanvas = missions.gameObject;
		menu.credits = credits.gameObject;
		menu.promo_code_panel = promo.gameObject;
	}

	/// <summary>
	/// Must run after BuildWorld: before that, gameManager and the other world statics are still
	/// null, and these assignments would throw. It links both ways, UI into the world and world
	/// managers into GameButtonController and DressController.
	/// </summary>
	static void LinkUi()
	{
		gameManager.game_over_canvas = uiGameOver;
		gameManager.pause_canvas = uiPause;
		gameManager.resume_panel = uiResume;
		// A new array, but it holds the same booster timer object as uiGame.powerupTimers.
		gameManager.powerSlider = new[] { uiBoosterTimer };
		gameManager.gameButtonController = uiGame;
		gameManager.wheelieController = uiWheelie;
		missionManager.mission_popup = uiMissionPopup;
		moveInPathPlayer.skip_intro_panel = uiSkipIntro;
		moveInPathPlayer.start_text = uiStartText;
		tutorialManager.panel = uiTutorial;
		tutorialManager.thumb = uiThumb;
		tutorialManager.start_text = uiStartText;
		characterControls.coin_flash = uiCoinFlash;
		characterControls.diamond_flash = uiDiamondFlash;
		uiGame.layoutManager = layoutManager;
		uiDress.characterCustomizer = characterCustomizer;
	}
}

/// <summary>The host's reading of an outfit's thumbnail: names the outfit's button and state labels after the outfit.</summary>
class OutfitName : MonoBehaviour
{
	public DressInfo info;

	void Update()
	{
		// Each frame, once the outfit has a non-empty name, every direct child (button, thumbnail
		// and both state labels) takes that name. Until then the built names stay.
		if (info.dress_name.Length > 0) foreach (Transform t in transform) t.name = info.dress_name;
	}
}
