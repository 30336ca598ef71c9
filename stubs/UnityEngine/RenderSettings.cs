// Stand-in for UnityEngine's RenderSettings, FogMode and QualitySettings (the engine is not here).
namespace UnityEngine
{
	public enum FogMode
	{
		Linear = 1,
		Exponential = 2,
		ExponentialSquared = 3,
	}

	// Keeps the scene's fog and ambient light for the code that reads them back.
	public static class RenderSettings
	{
		public static bool fog { get; set; }
		public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);
		public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
		public static float fogDensity { get; set; } = 0.01f;
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; } = 300f;
		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; } = 1;

		public static int GetQualityLevel()
		{
			return 0;
		}
	}
}
