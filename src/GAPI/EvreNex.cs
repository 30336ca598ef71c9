/*
 * Bootstraps the SDK from one scene object. On Start it builds the service credentials and game
 * details from inspector fields, looks up the sibling feature components, initialises four of them
 * and then picks the environment. Everything is published through static fields, so other classes
 * reach the shared queue, credentials and environment as EvreNex.requestQueue, EvreNex.service and
 * EvreNex.environment without holding a reference. A second EvreNex in the scene would overwrite
 * them on its own Start.
 */
using UnityEngine;

namespace GAPI
{
	public class EvreNex : MonoBehaviour
	{
		public GAPIEnvironmentType environmentType = GAPIEnvironmentType.TEST;
		
		public string serviceName = string.Empty;
		public string serviceSecret = string.Empty;

		public string gameName = string.Empty;
		public string gameVersion = string.Empty;

		public static IEnvironment environment;
		public static EvreNexService service;
		public static EvreNexGameDetails gameDetails;
		public static EvreNexRequestQueue requestQueue;
		public static UserDetails userDetails;
		public static SendToAFriend sendToAFriend;
		public static IStats iStats;
		public static UserStorage userStorage;
		public static Highscores highscores;
		public static TemporaryStorage temporaryStorage;
		public static Achievements achievements;
		public static DataModule dataModule;
		
		public static JSInterface jsInterface;
		
		private void Start()
		{
			// The inspector values are copied once here; editing serviceName or serviceSecret
			// later changes nothing until SetService replaces the object.
			service = new EvreNexService(serviceName, serviceSecret);
			gameDetails = new EvreNexGameDetails(gameName, gameVersion);
			
			// GetComponent returns null when a component is missing from this GameObject, and the
			// Init calls below would then throw.
			jsInterface = GetComponent<JSInterface>();
			
			requestQueue = GetComponent<EvreNexRequestQueue>();
			userDetails = GetComponent<UserDetails>();
			sendToAFriend = GetComponent<SendToAFriend>();
			userStorage = GetComponent<UserStorage>();
			iStats = GetComponent<IStats>();
			highscores = GetComponent<Highscores>();
			temporaryStorage = GetComponent<TemporaryStorage>();
			achievements = GetComponent<Achievements>();
			dataModule = GetComponent<DataModule>();
			
			jsInterface.Init();
			dataModule.Init();
			userDetails.Init();
			iStats.Init();
			
			SetEnvironment(environmentType);
		}
		
		public static IEnvironment GetEnvironment()
		{
			return environment;
		}
		
		/// <summary>
		/// A value with no case leaves the previous environment in place; on first use that means
		/// the static stays null.
		/// </summary>
		public static void SetEnvironment(GAPIEnvironmentType environmentType)
		{
			switch(environmentType)
			{
			case GAPIEnvironmentType.EXTDEV:
				environment = new ExtdevEnvironment();
				break;
			case GAPIEnvironmentType.INTEGRATION:
				environment = new IntegrationEnvironment();
				break;
			case GAPIEnvironmentType.LIVE:
				environment = new LiveEnvironment();
				break;
			case GAPIEnvironmentType.SANDBOX:
				environment = new SandboxEnvironment();
				break;
			case GAPIEnvironmentType.STAGING:
				environment = new StagingEnvironment();
				break;
			case GAPIEnvironmentType.TEST:
				environment = new TestEnvironment();
				break;
			}
		}
		
		public static EvreNexService GetService()
		{
			return service;
		}
		
		public static void SetService(EvreNexService service)
		{
			EvreNex.service = service;
		}	
	}
}
