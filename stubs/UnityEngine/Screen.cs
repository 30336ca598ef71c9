// Stand-in for UnityEngine's Screen (the engine is not here).
namespace UnityEngine
{
	// A 1024x768 screen at 96 dpi unless the host sets another size.
	public static class Screen
	{
		static Screen()
		{
			Engine.ResetHooks.Add(delegate { SetResolution(1024, 768, false); });
		}

		public static int width { get; private set; } = 1024;
		public static int height { get; private set; } = 768;
		public static float dpi { get { return 96f; } }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}
}
