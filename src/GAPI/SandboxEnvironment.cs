/*
 * Supplies the sandbox host addresses; EvreNexRequestQueue.GetURL appends each request's URI to
 * one of them, chosen by request type. The plain and secure bases differ only in scheme, and the
 * SSL base equals the secure one. The talkback, stats, static and sign-in values match
 * TestEnvironment's.
 */
namespace GAPI
{
	internal class SandboxEnvironment : IEnvironment
	{
		public SandboxEnvironment() : base()
		{
		}

		public string GetBaseUrl()
		{
			return "http://pal.sandbox.dev.gamesportal.example/gapi/";
		}

		public string GetSecureBaseUrl()
		{
			return "https://pal.sandbox.dev.gamesportal.example/gapi/";
		}

		public string GetSlUrl()
		{
			return "https://pal.sandbox.gamesportal.example/gapi/";
		}

		public string GetBaseSslUrl()
		{
			return "https://pal.sandbox.dev.gamesportal.example/gapi/";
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
