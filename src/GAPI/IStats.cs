/*
 * Bridges analytics calls from the game to page-side JavaScript through EvreNex.jsInterface. Init
 * must run first. It injects the IStats script, caches the application name, game name and
 * version, and asks JavaScript for the current counter name asynchronously. ActionEvent adds the
 * cached names to each event's extra parameters before forwarding it. Setting Countername pushes
 * the new value to JavaScript at once.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GAPI
{	
	public class IStats : MonoBehaviour
	{
		private string applicationName;
		private string gameName;
		private string gameVersion;
		/// <summary>
		/// Stays empty until the JavaScript reply arrives or the property is set.
		/// </summary>
		private string countername = string.Empty;

		public string Countername {
			get { return countername; }
			set {
				countername = value;
				Dictionary<string, object> dict = new Dictionary<string, object> { { "countername", countername} };
				EvreNex.jsInterface.MakeJSCall("gapiSetCountername", dict);
			}
		}
		
		public void Init()
		{	
			EvreNex.jsInterface.InjectJS("IStats");
			applicationName = EvreNex.service.name;
			gameName = EvreNex.gameDetails.gameName;
			gameVersion = EvreNex.gameDetails.gameVersion;			
			GetCounternameFromJS();
		}
		
		public void ActionEvent(string actionType, string actionName, Dictionary<string, object> additionalParams)
		{
			// The caller's dictionary is changed in place, so it must not be null.
			additionalParams = PrepareAdditionalParams(additionalParams);
			
			Dictionary<string, object> dict = new Dictionary<string, object> {
				{ "actionType", actionType },
				{ "actionName", actionName },
				{ "additionalParams", additionalParams }
			};
			EvreNex.jsInterface.MakeJSCall("gapiActionEvent", dict);
		}
		
		private void GetCounternameFromJS()
		{
			// Runs when JavaScript answers and writes the field directly, bypassing the property,
			// so nothing is sent back.
			GAPIJSCompleteHandler getCountername = delegate(Dictionary<string, object> data) 
			{
				countername = data["response"].ToString();
			};
			EvreNex.jsInterface.MakeJSCall("gapiGetCountername", getCountername);
		}
		
		/// <summary>
		/// Adds app_name, game_name and game_version only when they were cached by Init,
		/// overwriting any existing keys with those names.
		/// </summary>
		public Dictionary<string, object> PrepareAdditionalParams(Dictionary<string, object> additionalParams)
		{
			if (applicationName != null)
			{
				additionalParams["app_name"] = applicationName;
			}
			
			if (gameName != null)
			{
				additionalParams["game_name"] = gameName;
			}
			
			if (gameVersion != null)
			{
				additionalParams["game_version"] = gameVersion;
			}
			
			return additionalParams;
		}
	}
}
