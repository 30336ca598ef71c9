// The host's commands, one a line: wait, click, swipe, tap, key, show, quit.
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Turns one line of input into engine actions; each acting command advances the engine a few
/// frames so its effects have landed before the next line is read.
/// </summary>
public static class Commands {

	/// <summary>
	/// Returns false only for quit, which ends Main's read loop; every other line, known or not,
	/// returns true.
	/// </summary>
	public static bool Run (string line) {
		// At most two parts: the command word and the rest as one argument, so object names with
		// spaces stay whole.
		string[] words = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) {
			return true;
		}
		string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
		switch (words[0]) {
		case "wait":
			// wait 0.5 runs half a second; the number is read with a dot whatever the machine's
			// culture, and a non-number throws.
			Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture));
			break;
		case "click":
			GameObject target = GameObject.Find(arg);
			if (target == null) {
				Console.WriteLine("no active object named " + arg);
			} else {
				UIClick.Send(target);
				Engine.Step(1f / 60f);
			}
			break;
		case "swipe":
			Vector2 centre = new Vector2(Screen.width / 2, Screen.height / 2);
			Vector2 towards;
			switch (arg) {
			case "left": towards = new Vector2(-1, 0); break;
			case "right": towards = new Vector2(1, 0); break;
			case "up": towards = new Vector2(0, 1); break;
			case "down": towards = new Vector2(0, -1); break;
			default: Console.WriteLine("swipe left|right|up|down"); return true;
			}
			// For left the press starts 150 pixels right of centre and ends 150 left of it, 300
			// pixels in all.
			Input.QueueSwipe(centre - towards * 150, centre + towards * 150, SwipeFrames);
			// Eight frames: the swipe's six and two after the release.
			Engine.Run((SwipeFrames + 2) / 60f);
			break;
		case "tap":
			Input.QueueTap(new Vector2(Screen.width / 2, Screen.height / 2));
			Engine.Run(3 / 60f);
			break;
		case "key":
			KeyCode key;
			if (!Enum.TryParse(arg, true, out key)) {
				Console.WriteLine("no key named " + arg);
				break;
			}
			Input.QueueKey(key);
			Engine.Run(3 / 60f);
			break;
		case "show":
			Show();
			break;
		case "quit":
			return false;
		default:
			Console.WriteLine("unknown command: " + line);
			break;
		}
		return true;
	}

	// A swipe's frames, from press to release.
	const int SwipeFrames = 6;

	// The loaded scene, the current menu, the active menus and the text of every active label and
	// text mesh (the cutscene's speech bubbles).
	static void Show () {
		Console.WriteLine("scene: " + Application.loadedLevelName);
		zenrara.ZenraRaManager manager = UnityEngine.Object.FindObjectOfType<zenrara.ZenraRaManager>();
		Console.WriteLine("current menu: " + (manager != null && manager.CurrentMenu != null ? manager.CurrentMenu.name : "none"));
		foreach (GameObject menu in GameObject.FindGameObjectsWithTag("ZenraRaMenu")) {
			Console.WriteLine("active menu: " + menu.name);
		}
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>()) {
			// Newlines become " / " so each label stays on one output line.
			Console.WriteLine("label " + (label.transform.parent != null ? label.transform.parent.name + "/" : "") + label.name + ": " + label.text.Replace("\n", " / "));
		}
		foreach (TextMesh text in UnityEngine.Object.FindObjectsOfType<TextMesh>()) {
			Console.WriteLine("text " + text.transform.parent.name + ": " + text.text);
		}
	}
}
