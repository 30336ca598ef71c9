// The host's commands (../shared/DESIGN.md): wait, click, swipe, tap, key, show, quit.
using System;
using System.Globalization;
using UnityEngine;

public static class Commands {

	public static bool Run (string line) {
		string[] words = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) {
			return true;
		}
		string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
		switch (words[0]) {
		case "wait":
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
		case "quit":
			return false;
		default:
			Console.WriteLine("unknown command: " + line);
			break;
		}
		return true;
	}
}
