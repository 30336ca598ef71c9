// The map level select menu: ten story level buttons and seven bonus (TX) level buttons in a
// scroll view; a level button's click, after MapLevelButton has selected the level, opens the
// cutscene with the cutscene menu (its back button leaves the cutscene for the map) and fades the
// menu music out.
using UnityEngine;
using wellevio.sound;
using zenrara;
using zenrara.menus;

public static partial class Scenes {

	static ZenraRaMenu MapMenu (GameObject root) {
		ZenraRaMenu menu = Menu("Menu - MapLevelSelect", root);
		GameObject go = menu.gameObject;
		GelFor(go, "_backButton");
		MapLevelSelect map = go.AddComponent<MapLevelSelect>();
		UIScrollView scrollView = Add<UIScrollView>("ScrollView", go);
		ZenraRaMenu cutscene = Menu("Menu - Cutscene", root);
		cutscene.isCutscene = true;
		GelFor(cutscene.gameObject, "_backButton", "_homeButton");
		MapLevelButton[] levels = new MapLevelButton[10];
		MapLevelButton[] tx = new MapLevelButton[7];
		for (int i = 0; i < 17; i++) {
			MapLevelButton button = LevelButton(i + 1, i >= 10, scrollView.gameObject);
			EventDelegate.Add(button.GetComponent<UIButton>().onClick, () => Manager.LoadScene(ZenraRaManager.UISceneType.CUTSCENEMANAGER, Manager.CurrentMenu, cutscene));
			if (i < 10) {
				levels[i] = button;
			} else {
				tx[i - 10] = button;
			}
		}
		Set(map, "_levelButtons", levels);
		Set(map, "_txLevelButtons", tx);
		Set(map, "_scrollview", scrollView);
		Set(map, "_scrollBar", Add<UIScrollBar>("ScrollBar", go));
		Set(map, "_txTweenDuration", 0.4f);
		Set(map, "_txTweenDelay", 0.3f);
		return menu;
	}

	// "Level N": a sprite button with its number, flag, bone and portrait.
	static MapLevelButton LevelButton (int levelID, bool isTX, GameObject parent) {
		UI2DSprite sprite = SpriteBtn("Level " + levelID, parent);
		MapLevelButton button = sprite.gameObject.AddComponent<MapLevelButton>();
		Set(button, "_gameMode", Globals.GameMode.story);
		Set(button, "_levelID", levelID);
		Set(button, "_isTX", isTX);
		UILabel label = Add<UILabel>("Label", sprite.gameObject);
		label.gameObject.SetActive(!isTX);
		Set(button, "_levelLabel", label);
		Set(button, "_flag", Add<UI2DSprite>("Flag", sprite.gameObject).gameObject);
		Set(button, "_bone", Add<UI2DSprite>("Bone", sprite.gameObject).gameObject);
		Set(button, "_portrait", Add<UI2DSprite>("Portrait", sprite.gameObject).gameObject);
		sprite.gameObject.AddComponent<BtnStopMusic>();
		return button;
	}
}
