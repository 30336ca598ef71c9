namespace GAPI
{
	/// <summary>
	/// The name goes into the highscore URLs; the name and the secret both go into score checksums.
	/// </summary>
	public class EvreNexService
	{
		public string name;
		public string secret;
		
		public EvreNexService(string name, string secret)
		{
			this.name = name;
			this.secret = secret;
		}
	}
}
