// The menus reached from the main menu and the overlay buttons: main, leaderboard, achievements,
// stats, privacy, more games, settings, instructions and the parent gate.
using I2.Loc;
using UnityEngine;
using wellevio.evledex;
using wellevio.sound;
using wellevio.utils;
using zenrara;
using zenrara.EVLEDEX.tracking;
using zenrara.menus;

public static partial class Scenes {

	// The buttons that open a menu from the main menu (the scene's onClick settings), each tracked;
	// More games sits behind the parent gate.
	static void MainMenu (ZenraRaMenu main, ZenraRaMenu map, ZenraRaMenu wolfSelect, ZenraRaMenu leaderboard,
		ZenraRaMenu achievementsMenu, ZenraRaMenu stats, ZenraRaMenu privacy, ZenraRaMenu moreGames) {
		GameObject go = main.gameObject;
		GelFor(go, "_muteButton", "_toggleSettingsOrInstructionsButton");
		MainMenu menu = go.AddComponent<MainMenu>();
		TrackingHelper tracking = Manager.GetComponent<TrackingHelper>();
		// Tracked adds the tracking after Btn's own callback, so a click opens the menu first,
		// then tracks.
		Set(menu, "_storyBtn", Tracked(LabelBtn("Story", go, "MAIN_MENU_STORY", () => Manager.ShowMenu(map, main, false, false)), tracking.TrackClickPlayStory));
		Set(menu, "_wolfoutBtn", Tracked(LabelBtn("Wolfout", go, "MAIN_MENU_WOLFOUT", () => Manager.ShowMenu(wolfSelect, main, false, false)), tracking.TrackClickPlayWolfout));
		Set(menu, "_comingSoon", Add<UI2DSprite>("ComingSoon", go));
		Set(menu, "_signInBtn", Btn("SignIn", go, menu.SignInClick).gameObject);
		UI2DSprite signedIn = Add<UI2DSprite>("SignedIn", go);
		Set(menu, "_signedIn", signedIn);
		Set(menu, "_signedLabel", Add<UILabel>("SignedInLabel", signedIn.gameObject));
		Set(menu, "_leaderboardBtn", Tracked(SpriteBtn("Leaderboard", go, () => Manager.ShowMenu(leaderboard, main, false, false)), tracking.TrackClickLeaderboard));
		Set(menu, "_achievementsBtn", Tracked(SpriteBtn("Achievements", go, () => Manager.ShowMenu(achievementsMenu, main, false, false)), tracking.TrackClickAchievements));
		Btn("Stats", go, () => Manager.ShowMenu(stats, main, false, false));
		// The bottom bar of the mobile build: more info (privacy), more apps, visit.
		UI2DSprite bottom = Add<UI2DSprite>("BottomBar", go);
		Set(menu, "_bottomBtnBackground", bottom);
		Set(menu, "_moreInfoBtn", Tracked(SpriteBtn("Privacy", bottom.gameObject, () => Manager.ShowMenu(privacy, main, false, false)), tracking.TrackPrivacy));
		// Unlike the other buttons here, passes true as ShowMenu's last argument.
		Set(menu, "_moreAppsBtn", Tracked(SpriteBtn("MoreGames", bottom.gameObject, () => Manager.ShowMenu(moreGames, main, false, true)), tracking.TrackOtherApps));
		// Visit's only onClick callback is its tracking; the page it opens comes from the
		// EVLEDEXOpenURL added below.
		UI2DSprite visit = SpriteBtn("Visit", bottom.gameObject, tracking.TrackVisitCBBC);
		Set(menu, "_visitEVLEDEXBtn", visit);
		OpenURLButton(visit.gameObject, main, EVLEDEXOpenURL.ButtonType.Visit);
	}

	// A further onClick target of the button: its tracking.
	static T Tracked<T> (T button, EventDelegate.Callback track) where T : Component {
		// The button must share its object with a UIButton; otherwise GetComponent gives null and
		// this line throws.
		EventDelegate.Add(button.GetComponent<UIButton>().onClick, track);
		return button;
	}

	/// <summary>
	/// Both fields are private and set by name. The menu given is the one the button belongs to.
	/// </summary>
	static EVLEDEXOpenURL OpenURLButton (GameObject go, ZenraRaMenu menu, EVLEDEXOpenURL.ButtonType type) {
		EVLEDEXOpenURL open = go.AddComponent<EVLEDEXOpenURL>();
		Set(open, "_currentMenu", menu);
		Set(open, "_buttonType", type);
		return open;
	}

	// A scroll view holding a grid of rows.
	static UIGrid ScrollGrid (GameObject menu, out UIScrollView scrollView) {
		scrollView = Add<UIScrollView>("ScrollView", menu);
		return Add<UIGrid>("Grid", scrollView.gameObject);
	}

	static ZenraRaMenu LeaderboardMenu (GameObject root) {
		ZenraRaMenu menu = Menu("Menu - Leaderboards", root);
		GelFor(menu.gameObject, "_backButton");
		Leaderboard leaderboard = menu.gameObject.AddComponent<Leaderboard>();
		UIScrollView scrollView;
		UIGrid grid = ScrollGrid(menu.gameObject, out scrollView);
		// Five rows, each with a name label and a score label, built in advance for the
		// leaderboard to fill.
		for (int i = 0; i < 5; i++) {
			GameObject row = Obj("Row " + i, grid.gameObject);
			Add<UILabel>("Label - name", row);
			Add<UILabel>("Label - score", row);
		}
		Set(leaderboard, "_scrollView", scrollView);
		Set(leaderboard, "_grid", grid);
		Set(leaderboard, "_loaderSprite", Add<UI2DSprite>("Loader", menu.gameObject));
		return menu;
	}

	// One row for each achievement of the local list, each with the label and every icon in its
	// on and off forms.
	static ZenraRaMenu AchievementsMenu (GameObject root) {
		ZenraRaMenu menu = Menu("Menu - Achievements", root);
		GelFor(menu.gameObject, "_backButton");
		zenrara.menus.Achievements achievements = menu.gameObject.AddComponent<zenrara.menus.Achievements>();
		UIScrollView scrollView;
		UIGrid grid = ScrollGrid(menu.gameObject, out scrollView);
		// Thirty rows, each with one label and 7 icons in on and off forms: 15 children a row, 450
		// objects in all.
		for (int i = 0; i < 30; i++) {
			GameObject row = Obj("Achievement " + i, grid.gameObject);
			Add<UILabel>("Label", row);
			foreach (string icon in new[] { "story", "run", "pickup", "smash", "jump", "upgrade", "wolf" }) {
				Add<UI2DSprite>(icon + "_on", row);
				Add<UI2DSprite>(icon + "_off", row);
			}
		}
		Set(achievements, "_scrollView", scrollView);
		Set(achievements, "_grid", grid);
		return menu;
	}

	static ZenraRaMenu StatsMenu (GameObject root) {
		ZenraRaMenu menu = Menu("Menu - Stats", root);
		GelFor(menu.gameObject, "_backButton");
		Stats stats = menu.gameObject.AddComponent<Stats>();
		menu.gameObject.AddComponent<StatsToggle>();
		Set(stats, "_onBtn", SpriteBtn("On", menu.gameObject, stats.ClickOn));
		Set(stats, "_offBtn", SpriteBtn("Off", menu.gameObject, stats.ClickOff));
		return menu;
	}

	static ZenraRaMenu PrivacyMenu (GameObject root) {
		ZenraRaMenu menu = Menu("Menu - Privacy", root);
		GelFor(menu.gameObject, "_backButton");
		Privacy privacy = menu.gameObject.AddComponent<Privacy>();
		// A config key, not an address; the full policy's link is looked up by it.
		Set(privacy, "_URLkey", "privacy-policy");
		TrackingHelper tracking = Manager.GetComponent<TrackingHelper>();
		Tracked(Btn("FullPolicy", menu.gameObject, privacy.OpenFullPolicy), tracking.TrackPrivacyFull);
		OpenURLButton(Btn("Contact", menu.gameObject, tracking.TrackContactFull).gameObject, menu, EVLEDEXOpenURL.ButtonType.Contact);
		return menu;
	}

	static ZenraRaMenu MoreGamesMenu (GameObject root) {
		ZenraRaMenu menu = Menu("Menu - MoreGames", root);
		GelFor(menu.gameObject, "_backButton");
		menu.gameObject.AddComponent<MoreGames>();
		OpenURLFromConfig link = Btn("AppStore", menu.gameObject).gameObject.AddComponent<OpenURLFromConfig>();
		// Only an iPhone player gets the iOS page. Android, the editor and desktop all get the
		// Android key.
		Set(link, "_URLkey", Application.platform == RuntimePlatform.IPhonePlayer ? "more-apps-ios-page" : "more-apps-android-page");
		// The link opens only after the parent gate has been passed.
		Set(link, "_requireParentGate", true);
		return menu;
	}

	// The settings popup: sound switches, languages, close.
	static ZenraRaMenu SettingsMenu (GameObject root) {
		ZenraRaMenu menu = Menu("Menu - Settings", root);
		GameObject go = menu.gameObject;
		Add<UILabel>("Title", go).gameObject.AddComponent<Localize>().Term = "SETTINGS_TITLE";
		// MuteSprites hands back the same BtnMute, so each of the three buttons gets one kind of
		// mute.
		MuteSprites(Btn("MuteAll", go).gameObject.AddComponent<BtnMute>()).muteType = BtnMute.MuteType.MUTE_ALL;
		MuteSprites(Btn("MuteMusic", go).gameObject.AddComponent<BtnMute>()).muteType = BtnMute.MuteType.MUTE_MUSIC;
		MuteSprites(Btn("MuteSFX", go).gameObject.AddComponent<BtnMute>()).muteType = BtnMute.MuteType.MUTE_SFX;
		// Each language uses a different component.
		Btn("English", go).gameObject.AddComponent<SetLanguage>().Language = "English";
		Btn("French", go).gameObject.AddComponent<dfSetLanguage>().Language = "French";
		tk2dChangeLanguage spanish = Btn("Spanish", go).gameObject.AddComponent<tk2dChangeLanguage>();
		// The Spanish switch is a method on its component, so it is added to the button's onClick
		// by hand.
		EventDelegate.Add(spanish.GetComponent<UIButton>().onClick, spanish.SetLanguage_Spanish);
		Add<UIPopupList>("Language", go).gameObject.AddComponent<LanguagePopup>();
		Btn("Close", go, menu.ClosePopup);
		return menu;
	}

	static ZenraRaMenu InstructionsMenu (GameObject root) {
		ZenraRaMenu menu = Menu("Menu - Instructions", root);
		Instructions instructions = menu.gameObject.AddComponent<Instructions>();
		// One image each for mobile and desktop; the previous and next buttons move through these
		// arrays.
		Set(instructions, "_mobileImages", new[] { Add<UI2DSprite>("Mobile", menu.gameObject).gameObject });
		Set(instructions, "_desktopImages", new[] { Add<UI2DSprite>("Desktop", menu.gameObject).gameObject });
		Set(instructions, "_prevBtn", Btn("Prev", menu.gameObject));
		Set(instructions, "_nextBtn", Btn("Next", menu.gameObject));
		Btn("Close", menu.gameObject, menu.ClosePopup);
		return menu;
	}

	// The gate: passed by a one-finger horizontal swipe or a click on it; Close leaves it shut.
	static ParentGate ParentGateMenu (GameObject root) {
		ZenraRaMenu menu = Menu("Menu - ParentGate", root);
		// The gate's one-finger swipe is read by this detector on the gate's own object.
		menu.gameObject.AddComponent<GestureDetector>();
		ParentGate gate = menu.gameObject.AddComponent<ParentGate>();
		Set(gate, "_labelSubSub", Add<UILabel>("SubLabel", menu.gameObject));
		Btn("Close", menu.gameObject, gate.OnCloseClick);
		return gate;
	}
}
