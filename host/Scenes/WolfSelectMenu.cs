// The wolf select menu: the pager of the eleven wolves (their grid, dots and 3D models), the scent
// count, the two tutorial panels, the popups and the play button.
using UnityEngine;
using wellevio.sound;
using wellevio.utils;
using zenrara;
using zenrara.menus;

public static partial class Scenes {

	static ZenraRaMenu WolfSelectMenu (GameObject root) {
		ZenraRaMenu menu = Menu("Menu - Wolf Select", root);
		GameObject go = menu.gameObject;
		GelFor(go, "_backButton", "_instructionsButton");
		zenrara.menus.WolfSelectMenu wolfSelect = go.AddComponent<zenrara.menus.WolfSelectMenu>();
		GameObject all = Obj("All", go);

		// The pager: a page of the grid for each wolf, a dot for each page, swipes to turn them.
		PageScrollManager pager = go.AddComponent<PageScrollManager>();
		UIScrollView scrollView = Add<UIScrollView>("ScrollView", all);
		UIGrid grid = Add<UIGrid>("Grid", scrollView.gameObject);
		UIGrid dots = Add<UIGrid>("Dots", all);
		GameObject[] wolves = new GameObject[11];
		// The 3D wolves stand beside the menu, not in it (the menu wakes them the first time it
		// opens), so they hear the menu's first wolf change.
		GameObject models = Obj("Wolves", root);
		models.SetActive(false);
		for (int i = 0; i < 11; i++) {
			GameObject page = Obj("Wolf " + i, grid.gameObject);
			Add<UI2DSprite>("Lock", page);
			Add<UI2DSprite>("Portrait", page);
			Add<UILabel>("Label - name", page);
			GameObject dot = Obj("Dot " + i, dots.gameObject);
			Add<UI2DSprite>("On", dot);
			Add<UI2DSprite>("Off", dot);
			wolves[i] = WolfModel(WolfNames[i] + "_Geo_ui", models);
		}
		PageScrollIndicators indicators = dots.gameObject.AddComponent<PageScrollIndicators>();
		indicators._grid = dots;
		pager._scrollView = scrollView;
		pager._grid = grid;
		pager._pageIndicators = indicators;
		GestureDetector gestures = go.AddComponent<GestureDetector>();
		PageScrollGestures pageGestures = go.AddComponent<PageScrollGestures>();
		Set(pageGestures, "_pageScrollManager", pager);
		Set(pageGestures, "_guestures", gestures);

		WolfSelect3DWolves models3D = models.AddComponent<WolfSelect3DWolves>();
		Set(models3D, "_wolfMenu", wolfSelect);
		Set(models3D, "_pageScrollManager", pager);
		Set(models3D, "_gelManager", Gel);
		Set(models3D, "_wolves", wolves);
		Set(models3D, "_guesturDetector", gestures);

		// Play: the button's onClick loads the game scene onto the game menu (its third argument
		// is set once the game menu is built); the script beside it selects the level first, and
		// the menu music fades out.
		UIButton play = Btn("Play", all);
		PlayLoadsGame = new EventDelegate(Manager, "LoadScene");
		PlayLoadsGame.parameters[0].value = ZenraRaManager.UISceneType.GAME;
		PlayLoadsGame.parameters[1].value = menu;
		EventDelegate.Add(play.onClick, PlayLoadsGame);
		WolfSelectPlayButton playButton = play.gameObject.AddComponent<WolfSelectPlayButton>();
		Set(playButton, "_gameMode", Globals.GameMode.wolfout);
		Set(playButton, "_scrollManager", pager);
		play.gameObject.AddComponent<BtnStopMusic>();

		// The popups: one to buy each skill, and the one for too little scent.
		GameObject popups = Obj("Popups", go);
		WolfSelectNoMoneyPopup noMoney = Popup("NoMoneyPopup", popups).AddComponent<WolfSelectNoMoneyPopup>();
		noMoney.title = Add<UILabel>("Title", noMoney.gameObject);
		noMoney.title.gameObject.AddComponent<I2.Loc.Localize>().Term = "WOLF_SELECT_NO_SCENT_TITLE";
		noMoney.sub1 = Add<UILabel>("Sub1", noMoney.gameObject);
		noMoney.sub1.gameObject.AddComponent<I2.Loc.Localize>().Term = "WOLF_SELECT_NO_SCENT_SUB1";
		noMoney.sub2 = Add<UILabel>("Sub2", noMoney.gameObject);
		PopupButton("Close NoMoney", noMoney.gameObject, noMoney.gameObject, menu, noMoney, models3D, WolfPackManager.SkillType.Life, ZenraRaMenu.DirectionType.Out);

		// A row for each skill: its ten dots and its upgrade button, which opens its buy popup.
		foreach (WolfPackManager.SkillType skill in System.Enum.GetValues(typeof(WolfPackManager.SkillType))) {
			GameObject row = Obj("Skill " + skill, all);
			UIGrid skillDots = Add<UIGrid>("Dots", row);
			for (int i = 0; i < 10; i++) {
				GameObject dot = Obj("Dot " + i, skillDots.gameObject);
				Add<UI2DSprite>("Available", dot);
				Add<UI2DSprite>("UserValue", dot);
				Add<UI2DSprite>("WolfValue", dot);
			}
			GameObject buy = Popup("BuyPopup " + skill, popups);
			UILabel cost = Add<UILabel>("Cost", buy);
			Set(cost.gameObject.AddComponent<WolfSelectPowerupCost>(), "_skillType", skill);
			I2.Loc.Localize localize = cost.gameObject.AddComponent<I2.Loc.Localize>();
			localize.Term = "WOLF_SELECT_UPGRADE_COST";
			localize.LocalizeCallBack = new I2.Loc.EventCallback { Target = cost.GetComponent<WolfSelectPowerupCost>(), MethodName = "OnModifyLocalization" };
			Set(PopupButton("Buy " + skill, buy, buy, menu, noMoney, models3D, skill, ZenraRaMenu.DirectionType.Out).gameObject.AddComponent<WolfSelectBuyPowerupBtn>(), "_skillType", skill);
			PopupButton("Close " + skill, buy, buy, menu, noMoney, models3D, skill, ZenraRaMenu.DirectionType.Out);
			WolfSelectSkill skillRow = row.AddComponent<WolfSelectSkill>();
			Set(skillRow, "_wolfMenu", wolfSelect);
			Set(skillRow, "_buyButton", PopupButton("Upgrade " + skill, row, buy, menu, noMoney, models3D, skill, ZenraRaMenu.DirectionType.In));
			Set(skillRow, "_skillIndicatorGrid", skillDots);
			Set(skillRow, "_skillType", skill);
		}

		// The two tutorial pages, shown on the first visit.
		UIPanel tutorial1 = Add<UIPanel>("Tutorial1", go);
		Btn("Tutorial Next", tutorial1.gameObject, wolfSelect.ShowTutorial2);
		UIPanel tutorial2 = Add<UIPanel>("Tutorial2", go);
		Btn("Tutorial Close", tutorial2.gameObject, wolfSelect.CloseTutorial2);
		Set(wolfSelect, "_pageScrollManager", pager);
		Set(wolfSelect, "_grid", grid);
		Set(wolfSelect, "_wolves", models3D);
		Set(wolfSelect, "_scentValue", Add<UILabel>("ScentValue", all));
		Set(wolfSelect, "_tutorial1", tutorial1);
		Set(wolfSelect, "_tutorial2", tutorial2);
		Set(wolfSelect, "_popups", popups);
		Set(wolfSelect, "_playButton", play);
		Set(wolfSelect, "_all", all);
		Set(wolfSelect, "_noMoneyPopup", noMoney.gameObject);
		return menu;
	}

	// The wolf select Play button's scene load, completed with the game menu.
	public static EventDelegate PlayLoadsGame;

	// A popup of the wolf select menu: its panel, hidden until a button opens it.
	static GameObject Popup (string name, GameObject parent) {
		GameObject go = Add<UIPanel>(name, parent).gameObject;
		go.SetActive(false);
		return go;
	}

	// A button that opens (In) the buy popup of its skill, or the no-money popup, or closes (Out)
	// the popup.
	static UIButton PopupButton (string name, GameObject parent, GameObject popup, ZenraRaMenu menu, WolfSelectNoMoneyPopup noMoney, WolfSelect3DWolves models, WolfPackManager.SkillType skill, ZenraRaMenu.DirectionType direction) {
		UIButton button = Btn(name, parent);
		WolfSelectShowHideBuyPopup show = button.gameObject.AddComponent<WolfSelectShowHideBuyPopup>();
		Set(show, "_wolfSelectMenu", menu);
		Set(show, "_skillType", skill);
		Set(show, "_popupMenuGO", popup);
		Set(show, "_popupNoMoney", noMoney);
		Set(show, "_direction", direction);
		Set(show, "_3dwolves", models);
		return button;
	}

	// The names of the wolves in ui/wolfpack_data, in order; their prefabs are "<name>_Geo".
	public static readonly string[] WolfNames = { "Grey", "Brown", "Black", "Rhydian", "Dacia", "Ceri", "Aran", "Jana", "Gerwyn", "Victoria", "Meinir" };

	// A wolf model of the menu: its skinned "Mesh" with a material.
	static GameObject WolfModel (string name, GameObject parent) {
		GameObject wolf = Obj(name, parent);
		SkinnedMeshRenderer skin = Obj("Mesh", wolf).AddComponent<SkinnedMeshRenderer>();
		skin.sharedMaterial = new Material(Shader.Find("Mobile/AlphaMask"));
		return wolf;
	}
}
