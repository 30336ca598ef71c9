// The preloader scene: the loading screen (its panel and bar) and the persistent UI, which stays
// when the loader opens the menu scene.
using UnityEngine;
using zenrara.menus;

public static partial class Scenes {

	static void PreloaderScene () {
		GameObject go = new GameObject("Preloader");
		go.AddComponent<UIPanel>();
		Set(go.AddComponent<Preloader>(), "_slider", Add<UISlider>("Slider", go));
		PersistentUI();
	}
}
