// The preloader scene: the loading screen (its panel and bar) and the persistent UI, which stays
// when the loader opens the menu scene. The build's MVP switch comes from MVP_BUILD=1, read as the
// game starts.
using System;
using UnityEngine;
using zenrara.menus;

public static partial class Scenes {

	static void PreloaderScene () {
		DebugBools.isMVP = Environment.GetEnvironmentVariable("MVP_BUILD") == "1";
		GameObject go = new GameObject("Preloader");
		go.AddComponent<UIPanel>();
		Set(go.AddComponent<Preloader>(), "_slider", Add<UISlider>("Slider", go));
		PersistentUI();
	}
}
