// The menus of a run: the game HUD (with the pickup timer), pause, results, the in-game popup and
// the tutorial popup.
using Holoville.HOTween;
using UnityEngine;
using wellevio.utils;
using zenrara;
using zenrara.EVLEDEX.tracking;
using zenrara.menus;

public static partial class Scenes {

	// A counter of the HUD: a "Label" and an "Icon".
	static GameObject Counter (string name, GameObject parent) {
		// The returned parent is what the HUD field receives, with the Label and Icon as its
		// children.
		GameObject go = Obj(name, parent);
		Add<UILabel>("Label", go);
		Add<UI2DSprite>("Icon", go);
		return go;
	}

	/// <summary>
	/// Builds the run's HUD under root: a lives grid, three counters, icon and panel tween
	/// settings, then the pickup timer.
	/// </summary>
	static ZenraRaMenu GameMenu (GameObject root) {
		ZenraRaMenu menu = Menu("Menu - Game", root);
		GameObject go = menu.gameObject;
		GelFor(go, "_pauseButton");
		zenrara.menus.GameMenu hud = go.AddComponent<zenrara.menus.GameMenu>();
		UIGrid lives = Add<UIGrid>("Lives", go);
		// Six hearts, Heart 0 to Heart 5, under one UIGrid; the HUD is given the grid's object,
		// not the hearts one by one.
		for (int i = 0; i < 6; i++) {
			Add<UI2DSprite>("Heart " + i, lives.gameObject);
		}
		Set(hud, "_lives", lives.gameObject);
		Set(hud, "_scents", Counter("Scents", go));
		Set(hud, "_bones", Counter("Bones", go));
		Set(hud, "_distance", Counter("Distance", go));
		Set(hud, "_iconTweenSize", 1.4f);
		Set(hud, "_iconTweenDelay", 0f);
		Set(hud, "_iconTweenInDuration", 0.1f);
		Set(hud, "_iconTweenOutDuration", 0.2f);
		// In and out use mirrored cubic eases: out-cubic on the way in, in-cubic on the way back.
		Set(hud, "_iconTweenInEase", EaseType.EaseOutCubic);
		Set(hud, "_iconTweenOutEase", EaseType.EaseInCubic);
		Set(hud, "_tweenDelay", 0.5f);
		Set(hud, "_tweenDuration", 0.4f);

		GamePickup pickup = go.AddComponent<GamePickup>();
		// The timer is a sprite named Pickup; its child Pie goes to the PieTimer, and the four
		// power-up icons are its children too, so deactivating the timer also hides them.
		GameObject timer = Add<UI2DSprite>("Pickup", go).gameObject;
		Set(timer.AddComponent<PieTimer>(), "_sprite", Add<UI2DSprite>("Pie", timer));
		Set(pickup, "_pickupGO", timer);
		Set(pickup, "_iconMultiplier", Add<UI2DSprite>("Multiplier", timer));
		Set(pickup, "_iconPath", Add<UI2DSprite>("Path", timer));
		Set(pickup, "_iconShield", Add<UI2DSprite>("Shield", timer));
		Set(pickup, "_iconScent", Add<UI2DSprite>("Scent", timer));
		return menu;
	}

	// The pause popup: Resume closes it, unpauses and brings the HUD's buttons back; home (the
	// overlay button) quits to the main menu.
	static ZenraRaMenu PauseMenu (GameObject root, ZenraRaMenu game) {
		// game must be the HUD menu already built, as its GelController is looked up here once and
		// handed to Pause.
		ZenraRaMenu menu = Menu("Menu - Pause", root);
		GelFor(menu.gameObject, "_homeButton", "_muteButton");
		Pause pause = menu.gameObject.AddComponent<Pause>();
		Set(pause, "_gameMenuGelController", game.GetComponent<wellevio.evledex.gel.GelController>());
		// Resume's handlers run in the order added: close the popup, toggle pause, then reshow the
		// HUD's buttons.
		UIButton resume = Btn("Resume", menu.gameObject, menu.ClosePopup);
		// The lambda reads Manager when clicked, while the next line binds this Pause instance
		// now.
		EventDelegate.Add(resume.onClick, () => Manager.TogglePause());
		EventDelegate.Add(resume.onClick, pause.ReshowGamesGelButtons);
		return menu;
	}

	// The results popup, one panel for wolfout and one for story; Play again restarts the level,
	// each panel's Continue goes back to wolf select or the map.
	static ZenraRaMenu ResultsMenu (GameObject root) {
		ZenraRaMenu menu = Menu("Menu - Results", root);
		GameObject go = menu.gameObject;
		// Looked up now, so the TrackingHelper must already be on the manager before this menu is
		// built.
		TrackingHelper tracking = Manager.GetComponent<TrackingHelper>();
		GelFor(go, "_homeButton", "_muteButton");
		zenrara.menus.ResultsMenu results = go.AddComponent<zenrara.menus.ResultsMenu>();
		GameObject wolfout = Obj("Wolfout", go);
		Set(results, "_wolfoutMenu", wolfout);
		foreach (string label in new[] { "_wolfoutScentLbl", "_wolfoutScentTotalLbl", "_wolfoutDistanceLbl", "_wolfoutBestLabel", "_wolfoutBestValue", "_wolfoutHighLabel1", "_wolfoutHighLabel2" }) {
			// Each label's object takes the field name minus its underscore, e.g.
			// _wolfoutBestLabel becomes wolfoutBestLabel.
			Set(results, label, Add<UILabel>(label.Substring(1), wolfout));
		}
		foreach (string[] label in new[] { new[] { "wolfoutBestLabel", "RESULTS_WOLFOUT_BEST" }, new[] { "wolfoutHighLabel1", "RESULTS_WOLFOUT_NEW" }, new[] { "wolfoutHighLabel2", "RESULTS_WOLFOUT_RECORD" } }) {
			// Found by those object names, so each first entry must match a label made above; each
			// gets the localization term beside it.
			wolfout.transform.Find(label[0]).gameObject.AddComponent<I2.Loc.Localize>().Term = label[1];
		}
		Set(results, "_wolfoutDistanceIcon", Add<UI2DSprite>("wolfoutDistanceIcon", wolfout));
		Set(results, "_wolfoutScentIcon", Add<UI2DSprite>("wolfoutScentIcon", wolfout));
		Set(results, "_distanceAchievement", Obj("DistanceAchievement", wolfout));
		// The wolfout Continue tracks the click and goes to wolf select; the story one below goes
		// to the map.
		EventDelegate.Add(Btn("Continue", wolfout, tracking.TrackResultsContinue).onClick, Manager.GoWolfSelect);
		GameObject story = Obj("Story", go);
		Set(results, "_storyMenu", story);
		Set(results, "_storySuccess", Obj("Success", story));
		Set(results, "_storyFailed", Obj("Failed", story));
		foreach (string label in new[] { "_storyBonesLbl", "_storyBonesTotalLbl", "_storyScentLbl", "_storyScentTotalLbl", "_storyWinLbl", "_storyFailLbl" }) {
			Set(results, label, Add<UILabel>(label.Substring(1), story));
		}
		Set(results, "_storyBonesIcon", Add<UI2DSprite>("storyBonesIcon", story));
		Set(results, "_storyScentIcon", Add<UI2DSprite>("storyScentIcon", story));
		EventDelegate.Add(Btn("Continue", story, tracking.TrackResultsContinue).onClick, Manager.GoMapLevelSelect);
		// PlayAgain sits on the menu itself, outside both panels, and tracks through
		// Manager.TrackingHelper rather than the helper fetched above.
		Btn("PlayAgain", go, () => {
			Manager.TrackingHelper.TrackResultsPlayAgain();
			Manager.RestartGame();
		});
		return menu;
	}

	// The sprites named in names, under parent, set on the fields of the same names.
	static void Sprites (object target, GameObject parent, params string[] names) {
		// One child sprite per name, named without its first character: _iconJump becomes
		// iconJump.
		foreach (string name in names) {
			Set(target, name, Add<UI2DSprite>(name.Substring(1), parent));
		}
	}

	static InGamePopup InGamePopupUI (GameObject root) {
		GameObject go = Obj("InGamePopup", root);
		// Tagged ZenraRaMenu without going through Menu, so a search by that tag, as the show
		// command does, lists it with the menus.
		go.tag = "ZenraRaMenu";
		InGamePopup popup = go.AddComponent<InGamePopup>();
		UI2DSprite panel = Add<UI2DSprite>("Panel", go);
		Set(popup, "_panel", panel);
		GameObject death = Obj("DeathLabelHolder", panel.gameObject);
		GameObject ingame = Obj("IngameLabelHolder", panel.gameObject);
		Set(popup, "_deathLabelHolder", death);
		Set(popup, "_ingameLabelHolder", ingame);
		Set(popup, "_deathLabel", Add<UILabel>("DeathLabel", death));
		Set(popup, "_ingameLabel", Add<UILabel>("IngameLabel", ingame));
		// Four pairs of icons, each with a PC twin, all directly under the panel.
		Sprites(popup, panel.gameObject, "_iconBarge", "_iconBargePC", "_iconJump", "_iconJumpPC", "_iconDuck", "_iconDuckPC", "_iconSwipe", "_iconSwipePC");
		Set(popup, "_tweenDuration", 0.3f);
		Set(popup, "_inGamePopupDuration", 3f);
		return popup;
	}

	// The tutorial popup; its close button (on the completion popup) ends the tutorial.
	static TutorialPopup TutorialPopupUI (GameObject root) {
		GameObject go = Obj("TutorialPopup", root);
		go.tag = "ZenraRaMenu";
		TutorialPopup popup = go.AddComponent<TutorialPopup>();
		// The GestureDetector sits on the popup's own object rather than on the panel.
		Set(popup, "_gestures", go.AddComponent<GestureDetector>());
		UI2DSprite panel = Add<UI2DSprite>("Panel", go);
		Set(popup, "_panel", panel);
		Set(popup, "_titlelabel", Add<UILabel>("Title", panel.gameObject));
		Set(popup, "_subTitlelabel", Add<UILabel>("SubTitle", panel.gameObject));
		Sprites(popup, panel.gameObject, "_mobileIconBarge", "_mobileIconJump", "_mobileIconDuck", "_mobileIconSwipe",
			"_desktopIconBarge", "_desktopIconJump", "_desktopIconDuck", "_desktopIconSwipe", "_completeIcon", "_scentIcon");
		// Close goes under the panel, and its lambda looks up Manager only when clicked.
		Set(popup, "_closeBtn", Btn("Close", panel.gameObject, () => Manager.TutorialComplete()));
		Set(popup, "_tweenDuration", 0.3f);
		return popup;
	}
}
