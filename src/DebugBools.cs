/// <summary>
/// Debug switches read by the game. All are off, so no lock or check is bypassed.
/// </summary>
public static class DebugBools {
	public static bool isMVP = false;
	public static bool UnlockAchievementLeaderboardBtns = false;
	public static bool disableMainMenuStoryBtn = false;
	public static bool enableMainMenuWolfoutBtn = false;
	public static bool storyUnlockAll = false;
	public static bool storyUnlockTxAll = false;
	public static bool wolfselectUnlockAll = false;
	public static bool evledexConfigForceLocalVersion = false;
	public static bool evledexConfigDisableKillswitch = false;
}
