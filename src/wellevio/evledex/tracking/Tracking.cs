/**
 *  Wrapper to GAPI Tracking Features.
 *  Logs errors and messages in the Unity Log Console.
 */
using UnityEngine;
using System.Collections.Generic;
using GAPI;

namespace wellevio.evledex.tracking {
	/// <summary>
	/// Static wrapper around GAPI tracking; the serialized fields only seed static state, so the
	/// last Awake to run wins.
	/// </summary>
	public class Tracking : MonoBehaviour {
		public static bool IsEnabled { get; private set; }
		[SerializeField] private string _echoAppName;
		[SerializeField] private string _echoCounterName;
		[SerializeField] private string _echoType;
		[SerializeField] private string _echoComscoreUrl;
		[SerializeField] private string _echoComscoreSite;
		[SerializeField] private bool _echoUseDebugServer;
		[SerializeField] private bool _showLog;

		// Must be static since we pass it to GAPI
		public static string echoAppName;
		public static string echoCounterName;
		public static string echoType;
		public static string echoComscoreUrl;
		public static string echoComscoreSite;
		public static bool echoUseDebugServer;
		public static bool showLog;

		[SerializeField][Space(5f)] private bool _isEnabled = true;
		private static string _currentPage;
		public static bool HasBeenInitialised = false;
		public static string language = "en-GB";
		// Defines the current language that is being used

		// Expose
		public static string CurrentPage {
			get {
				return _currentPage;
			}
			set {
				_currentPage = value;
			}
		}

		/**
		 *  Awake
		 */
		private void Awake () {
			echoAppName = _echoAppName;
			echoCounterName = _echoCounterName;
			echoType = _echoType;
			echoComscoreUrl = _echoComscoreUrl;
			echoComscoreSite = _echoComscoreSite;
			echoUseDebugServer = _echoUseDebugServer;
			// Overwritten straight away by the saved PlayerPrefs choice, so the Inspector value
			// has no lasting effect.
			IsEnabled = _isEnabled;
			showLog = _showLog;

			if (!PlayerPrefs.HasKey("Tracking_Enabled")) {
				// First run: stores true, so tracking is on by default and the Inspector's
				// _isEnabled is ignored.
				Enable(true);
			} else {
				// Reads the value stored as 0 or 1 by Enable; any non-zero value counts as
				// enabled.
				IsEnabled = System.Convert.ToBoolean(PlayerPrefs.GetInt("Tracking_Enabled"));
			}

			// Init

			if (IsEnabled) {
				InitStats();
			} else if (showLog) {
				Debug.Log("♦ (Tracking) Tracking is disabled.");
			}
		}


		
		/**
		 *  Initialise Stats
		 */
		public static void InitStats () {
			// Init
			HasBeenInitialised = true;

			if (showLog) {
				Debug.Log("♦ (Tracking) Has Been Initialised.");
			}
		}
		
		/**
		 *  Disable or enable tracking calls with this tap
		 */


		public static bool Enable(bool enable) {
			// The choice persists through PlayerPrefs, and stats are initialised even when
			// tracking is being disabled.
			IsEnabled = enable;
			PlayerPrefs.SetInt("Tracking_Enabled", System.Convert.ToInt32(IsEnabled));
			if (!HasBeenInitialised) {
				InitStats();
			}
			return IsEnabled;
		}
		
		/**
		 *  Perform a tag for actions taken by the user. (Only works for web at the moment)
		 *  	Track when the user pushes a 'Play' button from Home page:
		 *  		TrackEvent("Play","Button", { ingame_page : "forest", score : 1000 });
		 *  @param actionName (Required) - The name of the action, e.g. Button Name.
		 *  @param actionType (Required) - The type of action, e.g. 'Button'.
		 *  @param additionalparams (Optional) - Adds additional metadata to the call.
		 */
		public static void TrackEvent (string actionName, string actionType, Dictionary<string,string> additionalparams = null) {

			if (!IsEnabled) {
				return;
			}

			if (showLog) {
				Debug.Log("♦ (Tracking) TrackEvent:"+actionName+":"+actionType);
			}
	
			// Only run this on web (unlikely to work anywhere else).
			if (P3Globals.isWeb) {
			
				// Convert additional dictionary to what our wrapper needs...
				Dictionary<string,object> addparams = new Dictionary<string,object>();
				// Null extra parameters are allowed and send an empty dictionary. A duplicate key
				// cannot occur here because the keys come from a dictionary.
				if (additionalparams != null) {
					foreach (KeyValuePair<string,string> item in additionalparams) {
					    addparams.Add(item.Key, item.Value);
					}
				}

				// Calls are skipped without any log message when iStats is missing.
				if (EvreNex.iStats != null) {
					EvreNex.iStats.ActionEvent(actionName, actionType, addparams);
				}
			}
		}
		
		
		/**
		 *  Perform a tag for the 'page' the user is looking at.
		 *  	TrackPage('001Levelyada');
		 *  	Would track the user going to a this page.
		 *  @param pageCounterName (Required) - The name of the page, e.g. "001Levelyada".
		 */
		public static void TrackPage (string pageCounterName) {
			 
			// Ignore dupes or disabled tracking
			if (!IsEnabled || _currentPage == pageCounterName) {
				return;
			}

			if (showLog) {
				Debug.Log("♦ (Tracking) TrackPageView:"+pageCounterName);
			}

			// The page's counter name is the page view (web only, as TrackEvent).
			_currentPage = pageCounterName;
			if (P3Globals.isWeb && EvreNex.iStats != null) {
				EvreNex.iStats.Countername = pageCounterName;
			}
		}

		
	}
}
