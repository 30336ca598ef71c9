// The cutscene: the scene holding the CutsceneManager with its Next and Skip buttons, and each comic
// subscene its scene list names (cameras on a rig whose clip's events show the bubbles, pause for
// Next and end the subscene; speech bubbles; the texture sheet importer and the sprites it feeds).
using SimpleJSON;
using UnityEngine;

public static partial class Scenes {

	static void RegisterCutscenes () {
		Engine.RegisterScene("cutscenemanager", CutsceneManagerScene);
		JSONClass list = JSON.Parse(((TextAsset)Resources.Load("Cutscene/cutscene_scenes")).text).AsObject;
		foreach (string scene in list.GetKeys()) {
			foreach (JSONNode sub in list[scene].AsArray) {
				string name = sub;
				Engine.RegisterScene(name, () => ComicScene(name));
			}
		}
	}

	// The manager answers both the name CloseMenu looks for and the tag the cutscene code finds;
	// its buttons ride along under it, on the layer the cutscene cameras leave out.
	static void CutsceneManagerScene () {
		GameObject manager = new GameObject("CutsceneManagerGameObject");
		manager.tag = "CutsceneManager";
		Set(manager.AddComponent<CutsceneManager>(), "cutsceneJSON", Resources.Load("Cutscene/cutscene_scenes"));
		GameObject gui = ComicChild(manager, "CutsceneGUI", 21);
		gui.tag = "CutsceneGUI";
		gui.AddComponent<CutsceneGUI>();
		ComicChild(gui, "NextButton", 21);
		ComicChild(gui, "SkipButton", 21);
	}

	static void ComicScene (string name) {
		new GameObject("ComicSceneController").AddComponent<ComicSceneController>();
		GameObject importer = new GameObject("TextureSheetImporter");
		importer.tag = "TextureSheetImporter";
		importer.AddComponent<CustomTexturePackerImporter>();
		SheetSprite(new GameObject("Panel"), name.TrimEnd('a', 'b') + "_panel");
		SheetSprite(new GameObject("Frame"), "comic_frame");
		GameObject character = new GameObject("Character");
		character.tag = "AnimatedObject";
		character.AddComponent<Animation>().Play("idle");

		for (int id = 0; id < 2; id++) {
			GameObject bubble = new GameObject("SpeechBubble" + id);
			bubble.tag = "SpeechBubble";
			bubble.transform.position = new Vector3(id * 3 - 1.5f, 2, 0);
			ComicChild(bubble, "Text", 0).AddComponent<TextMesh>().gameObject.AddComponent<MeshRenderer>();
			GameObject frame = ComicChild(bubble, "Bubble", 0);
			frame.AddComponent<SpriteRenderer>();
			frame.AddComponent<NineSlice>();
			for (int i = 0; i < 9; i++) {
				SheetSprite(ComicChild(frame, "ComicBubble_" + i, 0), "ComicBubble_" + i);
			}
			SheetSprite(ComicChild(bubble, "SpeechTick", 0), "SpeechTick");
			bubble.AddComponent<SpeechBubble>().bubbleID = id;
		}

		// The camera rig's clip: each bubble in turn with its line, a pause for Next after each,
		// then the end of the subscene.
		GameObject rig = new GameObject("CameraRig");
		ComicChild(rig, "OrthographicCamera", 0).AddComponent<Camera>().orthographic = true;
		ComicChild(rig, "PerspectiveCamera", 0).AddComponent<Camera>();
		rig.AddComponent<SpeechBubbleTimingController>();
		rig.AddComponent<AudioController>().audioClips = new[] { new AudioClip { name = name + "_0" }, new AudioClip { name = name + "_1" } };
		AnimationClip clip = new AnimationClip { name = "CameraPan" };
		for (int id = 0; id < 2; id++) {
			clip.AddEvent(new AnimationEvent { time = 0.5f + id, functionName = "ActivateByID", intParameter = id });
			clip.AddEvent(new AnimationEvent { time = 0.5f + id, functionName = "PlaySoundByID", intParameter = id });
			clip.AddEvent(new AnimationEvent { time = 1f + id, functionName = "PauseCameraPan" });
		}
		clip.AddEvent(new AnimationEvent { time = 2.5f, functionName = "EndScene" });
		Animation pan = rig.AddComponent<Animation>();
		pan.clip = clip;
		pan.Play();
	}

	static void SheetSprite (GameObject go, string sprite) {
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<AddSpriteFromTextureSheet>().currentSpriteName = sprite;
	}

	static GameObject ComicChild (GameObject parent, string name, int layer) {
		GameObject child = new GameObject(name);
		child.layer = layer;
		child.transform.parent = parent.transform;
		child.transform.localPosition = Vector3.zero;
		return child;
	}
}
