/*
 * Holds the game's name and version as set by EvreNex on Start.
 */
namespace GAPI
{
	public class EvreNexGameDetails
	{
		public string gameName;
		public string gameVersion;
		
		public EvreNexGameDetails(string gameName, string gameVersion)
		{
			this.gameName = gameName;
			this.gameVersion = gameVersion;
		}
	}
}
