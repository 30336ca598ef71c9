// The host: does the engine's part. It registers the scene and prefab builders, loads the first
// scene, runs the frame loop and reads commands from standard input.
using System;
using UnityEngine;

public static class Program {

	public static void Main (string[] args) {
		Scenes.RegisterAll();
		Engine.LoadScene(args.Length > 0 ? args[0] : "preloader");
		Engine.Step(1f / 60f);
		string line;
		while ((line = Console.ReadLine()) != null) {
			if (!Commands.Run(line.Trim())) {
				break;
			}
		}
	}
}
