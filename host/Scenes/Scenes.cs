// The host's scene and prefab builders: each stands for a scene or prefab of the game, holding only
// what the code looks up or has wired.
using UnityEngine;

public static partial class Scenes {

	public static void RegisterAll () {
		Engine.RegisterScene("gapi_tests", GapiTests);
		Engine.RegisterScene("preloader", PreloaderScene);
		Engine.RegisterScene("menu_background", MenuBackgroundScene);
		RegisterTools();
		RegisterGame();
		Engine.RegisterScene("game_endless", GameEndless);
		RegisterCutscenes();
		RegisterStory();
	}
}
