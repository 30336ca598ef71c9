/*
 * Supplies the test host addresses, selected when EvreNex's environmentType keeps its initial TEST
 * value. GetURL appends a request URI directly to the base its type selects, so the base's
 * trailing slash is the only separator; the stats base has none.
 */
namespace GAPI
{
	internal class TestEnvironment : IEnvironment
	{
		public TestEnvironment() : base()
		{
		}

		public string GetBaseUrl()
		{
			return "http://www.test.gamesportal.example/gapi/";
		}

		public string GetSecureBaseUrl()
		{
			return "https://www.test.gamesportal.example/gapi/";
		}

		public string GetSlUrl()
		{
			return "https://api.test.gamesportal.example/gapi/";
		}

		public string GetBaseSslUrl()
		{
			return "https://ssl.test.gamesportal.example/gapi/";
		}

		public string GetTalkbackUrl()
		{
			return "https://talkback.test.gamesportal.example/gapi/";
		}

		public string GetStatsUrl()
		{
			return "http://sa.gamesportal.example/portal/test/s";
		}

		public string GetStaticUrl()
		{
			return "http://static.test.gamesportal.example/gapi/";
		}

		public string GetSigninUrl()
		{
			return "https://www.test.gamesportal.example/id/signin?ptrt=";
		}
	}
}
