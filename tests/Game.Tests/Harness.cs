// Shared ground for the tests: the engine stand-in is static, as Unity's is, so tests run one at a
// time, each from a reset engine, a clean web page, its own PlayerPrefs file, cleared GAPI statics
// and the console captured; a test that needs the stand-in GAPI server starts it here on a free
// loopback port.
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using GAPI;
using GapiStandIn;
using UnityEngine;
using wellevio.evledex;
using Xunit;
using zenrara;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Harness : IDisposable {

	protected readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
	protected Server Server;

	// What the game logs (Debug goes to the console).
	protected readonly StringWriter Log = new StringWriter();
	readonly TextWriter console = Console.Out;

	// What the stand-in server serves for other paths: the remote config under config/.
	protected static readonly string ServerFiles = FindFiles();

	static string FindFiles () {
		for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent) {
			string files = Path.Combine(d.FullName, "stubs", "GapiServer", "files");
			if (Directory.Exists(files)) {
				return files;
			}
		}
		throw new DirectoryNotFoundException("stubs/GapiServer/files");
	}

	protected Harness () {
		Scenes.RegisterAll();
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", PrefsFile);
		Environment.SetEnvironmentVariable("WWW_BASE", null);
		Environment.SetEnvironmentVariable("UNITY_PLATFORM", null);
		Environment.SetEnvironmentVariable("MVP_BUILD", null);
		Console.SetOut(Log);
		Engine.Reset();
		WebPage.Reset();
		foreach (FieldInfo f in typeof(EvreNex).GetFields(BindingFlags.Public | BindingFlags.Static)) {
			f.SetValue(null, null);
		}
		((System.Collections.IDictionary)typeof(JSInterface).GetField("completeHandlers", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
	}

	// The stand-in GAPI server, with every WWW request sent to it; filesFolder: what it serves for
	// other paths (the remote config).
	protected Server StartServer (string filesFolder = null) {
		Server = GapiServer.Start(0, filesFolder);
		Environment.SetEnvironmentVariable("WWW_BASE", Server.BaseUrl);
		return Server;
	}

	// Loads a scene and runs its first frame (Start).
	protected static void Load (string scene) {
		Engine.LoadScene(scene);
		Engine.Step(1f / 60f);
	}

	// From the preloader until the menu scene shows the main menu.
	protected static ZenraRaManager StartGame () {
		Load("preloader");
		return WaitForMenus();
	}

	// Runs until the menu scene is loaded with the config in, then a second for the menus to move.
	protected static ZenraRaManager WaitForMenus () {
		Assert.True(RunUntil(() => Application.loadedLevelName == "menu_background" && EVLEDEXConfigManager.Instance.Config != null));
		Engine.Run(1f);
		return ZenraRaManager.Instance;
	}

	// Clicks the active object of that name and lets the menus move.
	protected static void Click (string name) {
		Assert.True(UIClick.Send(GameObject.Find(name)), "click " + name);
		Engine.Run(1f);
	}

	protected static bool Shown (string name) {
		return GameObject.Find(name) != null;
	}

	protected static string Text (string name) {
		return GameObject.Find(name).GetComponent<UILabel>().text;
	}

	// Runs frames until the condition holds, at most maxFrames; returns whether it held.
	protected static bool RunUntil (Func<bool> condition, int maxFrames = 600) {
		for (int i = 0; i < maxFrames && !condition(); i++) {
			Engine.Step(1f / 60f);
		}
		return condition();
	}

	// As RunUntil, sleeping a little between batches of frames for real-time timers.
	protected static bool RunUntilRealTime (Func<bool> condition, int batches = 200) {
		for (int i = 0; i < batches && !condition(); i++) {
			Engine.Run(0.5f);
			Thread.Sleep(50);
		}
		return condition();
	}

	public virtual void Dispose () {
		Engine.Reset();
		Console.SetOut(console);
		Environment.SetEnvironmentVariable("WWW_BASE", null);
		Environment.SetEnvironmentVariable("UNITY_PLATFORM", null);
		if (Server != null) {
			Server.Stop();
		}
		File.Delete(PrefsFile);
	}
}
