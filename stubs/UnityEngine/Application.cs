// Stand-in for UnityEngine's Application and RuntimePlatform (the engine is not here). The
// platform comes from the UNITY_PLATFORM variable; ExternalCall and ExternalEval go to the
// stand-in web page.
using System;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor,
		OSXWebPlayer,
		WindowsWebPlayer,
		WindowsEditor,
		IPhonePlayer,
		Android
	}

	public sealed class Application
	{
		static string levelName = string.Empty;
		static int frameRate = -1;

		// Default WindowsWebPlayer (the web build).
		public static RuntimePlatform platform
		{
			get
			{
				string value = Environment.GetEnvironmentVariable("UNITY_PLATFORM");
				RuntimePlatform platform;
				if (!string.IsNullOrEmpty(value) && Enum.TryParse(value, true, out platform))
					return platform;
				return RuntimePlatform.WindowsWebPlayer;
			}
		}

		public static bool isEditor
		{
			get { return false; }
		}

		public static bool isPlaying
		{
			get { return true; }
		}

		public static int targetFrameRate
		{
			get { return frameRate; }
			set { frameRate = value; }
		}

		public static string loadedLevelName
		{
			get { return levelName; }
		}

		// The load happens at the end of the frame.
		public static void LoadLevel(string name)
		{
			Engine.RequestLoad(name);
		}

		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			return Engine.RequestLoadAsync(levelName);
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL: " + url);
		}

		public static void ExternalCall(string functionName, params object[] args)
		{
			WebPage.ExternalCall(functionName, args);
		}

		public static void ExternalEval(string script)
		{
			WebPage.ExternalEval(script);
		}

		internal static void SetLoaded(string name)
		{
			levelName = name;
		}

		internal static void ResetState()
		{
			levelName = string.Empty;
			frameRate = -1;
		}
	}
}
