// The menu_background scene (ZenraRaManager.UISceneType.MENU_BACKGROUND lower-cased): the
// background camera that slides with the menus, the howling wolf, the animated background
// creatures and the menu music.
using UnityEngine;
using wellevio.sound;
using zenrara.background_animations;
using zenrara.menus;

public static partial class Scenes {

	/// <summary>
	/// Builds the menu background with every top-level object at the root: the camera, the howling
	/// wolf group, three birds and the music.
	/// </summary>
	static void MenuBackgroundScene () {
		Camera camera = Add<Camera>("Background Camera", null);
		// The camera animation is handed the very camera it is attached to.
		Set(camera.gameObject.AddComponent<MenuBackgroundCameraAnimation>(), "_camera", camera);

		GameObject howl = Obj("WolfHowl", null);
		Obj("Wolf", howl).AddComponent<Animator>();
		Obj("BreathParticles", howl).AddComponent<ParticleSystem>();
		// WolfHowl goes on the parent object, and the Wolf animator and the breath particles are
		// its children.
		WolfHowl wolfHowl = howl.AddComponent<WolfHowl>();
		Set(wolfHowl, "_initialDelay", 2f);
		Set(wolfHowl, "_interval", 10f);
		Set(wolfHowl, "_intervalRandomness", 3f);
		Set(wolfHowl, "_howlSoundDelay", 0.5f);
		Set(wolfHowl, "_howlBreathDelay", 0.8f);
		Set(wolfHowl, "_howlAudioClip", new AudioClip { name = "howl" });

		for (int i = 0; i < 3; i++) {
			// Bird 0 to Bird 2 each get their own Animator beside an AnimatorRandomDelay, and all
			// three get the same delay settings.
			AnimatorRandomDelay bird = Obj("Bird " + i, null).AddComponent<AnimatorRandomDelay>();
			bird.gameObject.AddComponent<Animator>();
			Set(bird, "_delayName", "Delay");
			Set(bird, "_randomDelayMin", 0f);
			Set(bird, "_randomDelayMax", 2f);
			Set(bird, "_timeInterval", 4f);
		}

		Set(Obj("Music", null).AddComponent<PlayMusic>(), "_audioClip", new AudioClip { name = "menu_music" });
	}
}
