// The wolf select menu: the pager of the eleven wolves (their grid, dots and 3D models), the scent
// count, the two tutorial panels, the popups and the play button.
using UnityEngine;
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
		GameObject models = Obj("Wolves", go);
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

		UIButton play = Btn("Play", all);
		WolfSelectPlayButton playButton = play.gameObject.AddComponent<WolfSelectPlayButton>();
		Set(playButton, "_gameMode", Globals.GameMode.wolfout);
		Set(playButton, "_scrollManager", pager);

		GameObject popups = Obj("Popups", go);
		Set(wolfSelect, "_pageScrollManager", pager);
		Set(wolfSelect, "_grid", grid);
		Set(wolfSelect, "_wolves", models3D);
		Set(wolfSelect, "_scentValue", Add<UILabel>("ScentValue", all));
		Set(wolfSelect, "_tutorial1", Add<UIPanel>("Tutorial1", go));
		Set(wolfSelect, "_tutorial2", Add<UIPanel>("Tutorial2", go));
		Set(wolfSelect, "_popups", popups);
		Set(wolfSelect, "_playButton", play);
		Set(wolfSelect, "_all", all);
		Set(wolfSelect, "_noMoneyPopup", Obj("NoMoneyPopup", popups));
		return menu;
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
