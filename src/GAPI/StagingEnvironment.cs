/*
 * Supplies the staging host addresses that EvreNexRequestQueue.GetURL prefixes to request URIs by
 * request type. The URI is appended directly, and the stats address has no trailing slash, so an
 * ISTATS URI must bring its own separator. The sign-in value ends in an open query parameter whose
 * value callers append.
 */
namespace GAPI
{
	internal class StagingEnvironment : IEnvironment
	{
		public StagingEnvironment() : base()
		{
		}

		public string GetBaseUrl()
		{
			return "http://www.stage.gamesportal.example/gapi/";
		}

		public string GetSecureBaseUrl()
		{
			return "https://www.stage.gamesportal.example/gapi/";
		}

		public string GetSlUrl()
		{
			return "https://api.stage.gamesportal.example/gapi/";
		}

		public string GetBaseSslUrl()
		{
			return "https://ssl.stage.gamesportal.example/gapi/";
		}

		public string GetTalkbackUrl()
		{
			return "https://talkback.stage.gamesportal.example/gapi/";
		}

		public string GetStatsUrl()
		{
			return "http://sa.gamesportal.example/portal/stage/s";
		}

		public string GetStaticUrl()
		{
			return "http://static.stage.gamesportal.example/gapi/";
		}

		public string GetSigninUrl()
		{
			return "https://ssl.stage.gamesportal.example/id/signin?ptrt=";
		}
	}
}
