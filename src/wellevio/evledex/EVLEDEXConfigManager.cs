/*
 * Loads a JSON config from the base URL plus a desktop suffix (web player) or a mobile suffix,
 * parses it into Config, then either shows the kill-switch view or raises LoadingCompleteEvent. If
 * the download fails, it falls back to the last successful download cached in PlayerPrefs, and
 * after that to a bundled Resources text asset. Start triggers the first load. LoadConfig(true)
 * reloads later only when the stored refresh deadline has passed. One instance is kept across
 * scenes through Awake and the lazy Instance getter.
 */
using UnityEngine;
using System.Collections;
using System;

namespace wellevio.evledex{
	
	public class EVLEDEXConfigManager : MonoBehaviour
	{
		public delegate void LoadingCompleteHandler();
		public event LoadingCompleteHandler LoadingCompleteEvent;
		
		
		/// <summary>
		/// PlayerPrefs key holding the raw JSON of the last successful download, which is read back
		/// when a later download fails.
		/// </summary>
		private const string EVLEDEX_CONFIG = "EVLEDEXConfig";
		
		public SimpleJSON.JSONNode Config { get; private set;}
		
		[SerializeField] private string _configBaseUrl;
		[SerializeField] private string _configMobileUrl;
		[SerializeField] private string _configDesktopUrl;
		[SerializeField] private string _localConfigFile = "ui/app-config";
		/// <summary>
		/// Hidden in Awake and activated only by InitKillSwitch when the config's global kill flag
		/// is true.
		/// </summary>
		[SerializeField] private EVLEDEXKillSwitch _killSwitch;
		
		private string _configJSON;
		private bool _shouldKill;
		public bool shouldKill
		{
			get {return _shouldKill;}
			private set {_shouldKill = value;}
		}
		
		private string _shouldKillCopy;
		public string shouldKillCopy
		{
			get {return _shouldKillCopy;}
			private set {_shouldKillCopy = value;}
		}
		
		/// <summary>
		/// Minutes added to the current time to form the refresh deadline. It is read from
		/// "cache-time" in LoadingComplete and stays 0 before that.
		/// </summary>
		public int ConfigTimeout { get; private set; }
		
		public static bool isMobileConfig;

		private static EVLEDEXConfigManager _instance;
		/// <summary>
		/// Covers access before this object's Awake has run: it finds the scene instance and makes
		/// it persistent. It returns null, with a warning, when the scene has none.
		/// </summary>
		public static EVLEDEXConfigManager Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = FindObjectOfType<EVLEDEXConfigManager>();
					
					if (_instance != null)
					{
						DontDestroyOnLoad(_instance.gameObject);
					} else {
						Debug.LogWarning("(EVLEDEXConfigManager) Cound not find the ZenraRaManager GameObject.");
					}
				}
				
				return _instance;
			}
		}

		/// <summary>
		/// The first instance becomes the shared one and survives scene loads, and later copies
		/// destroy their own GameObject.
		/// </summary>
		void Awake () 
		{	
			if (_instance == null) 
			{
				_instance = this;
				DontDestroyOnLoad(this);
			} 
			else if (this != _instance) 
			{
				Destroy(gameObject);
			}
			
			_killSwitch.gameObject.SetActive(false);
		}

		// Use this for initialization
		void Start () 
		{	
			LoadConfig(false);
		}
		
		/// <summary>
		/// With false, a download always starts. With true, a reload happens only when the stored
		/// deadline (DateTime ticks) is in the past, and a new deadline is saved first. It also
		/// happens when no deadline is stored and Config is still null. A stored deadline that has
		/// not passed does nothing.
		/// </summary>
		public void LoadConfig(bool respectTimeout)
		{
			if (!respectTimeout) {
				StartCoroutine("StartLoading");
			}
			else {
				string timeoutTime = PlayerPrefs.GetString("Config_Refresh_Time");
				
				if (timeoutTime != null && timeoutTime.Length > 0)
				{
					// Convert.ToInt64 throws a FormatException if the stored text is not a whole
					// number.
					long timoutAsLong = System.Convert.ToInt64(timeoutTime);
					long currentTime = System.DateTime.Now.Ticks;
					if (currentTime > timoutAsLong)
					{
						Debug.Log("♦ (MainMenu) EVLEDEXCache has expired so reloading.");
						SaveTimeoutToPlayerPrefs();
						LoadConfig(false);
					}
				} else if (Config == null) {
					Debug.Log("♦ (MainMenu) EVLEDEXCache was not ready.");
					LoadConfig(false);
				}
			}
			
		}
		
		/// <summary>
		/// Config must already be parsed. The method walks the "resources" array and, for each
		/// entry whose "resource-key" equals resourceID, reads the field "resource-" plus
		/// resourceType; for example, type "title" reads "resource-title". When several entries
		/// match, the last one wins, and no match returns an empty string.
		/// </summary>
		public string GetMobileResource(string resourceID, string resourceType)
		{
			string resultString = string.Empty;
			SimpleJSON.JSONNode localeStrings = Config["resources"];
			
			if (localeStrings != null)
			{
				for (int i=0; i < localeStrings.Count; i++)
				{
					SimpleJSON.JSONNode ls = localeStrings[i];
					string id = ls["resource-key"].Value;
					
					if (id == resourceID)
					{
						resultString = ls["resource-"+resourceType].Value;
						LogMsg("Config-Text: " + resultString);
					}
				} 
			}
			
			return resultString;
		}
		
		/// <summary>
		/// Prefers the "app-specific" section, falls back to "game-specific", and returns null when
		/// neither exists.
		/// </summary>
		public SimpleJSON.JSONNode GetAppSpecific()
		{
			SimpleJSON.JSONNode appSpecific = Config["app-specific"];
			
			if (appSpecific != null) {
				return appSpecific;
			} else {
				SimpleJSON.JSONNode appSpecific2 = Config["game-specific"];
				
				if (appSpecific2 != null) {
					return appSpecific2;
				} else {
					LogMsg("App-specific does not exist.");
					return null;
				}
			}
		}
		
		/// <summary>
		/// The deadline is stored as a tick-count string. For example, a cache-time of 60 read at
		/// 10:00 stores the ticks for 11:00, which LoadConfig compares against DateTime.Now.Ticks.
		/// </summary>
		public void SaveTimeoutToPlayerPrefs() {
			System.DateTime newTimeout =  System.DateTime.Now.AddMinutes(ConfigTimeout);
			string timoutAsString = newTimeout.Ticks.ToString();
			PlayerPrefs.SetString("Config_Refresh_Time", timoutAsString);
		}
		
		private IEnumerator StartLoading() 
		{
			string url =  _configBaseUrl;
			
			if (P3Globals.isWeb) {
				url += _configDesktopUrl;
			} else {
				url += _configMobileUrl;
			}
				
			WWW www = new WWW(url);
						
			yield return www;
			if (www.error != null) {
				LogMsg("Warning: loading EVLEDEX config failed so will now use local version.");
				
				// A cached download takes priority over the bundled asset, so the app keeps the
				// newest config it has ever received.
				if (PlayerPrefs.HasKey(EVLEDEX_CONFIG)) {
					_configJSON = PlayerPrefs.GetString(EVLEDEX_CONFIG);
					LogMsg("Loading failed, using existing config from PlayerPrefs.");
				} else {
					TextAsset localJson = Resources.Load(_localConfigFile) as TextAsset;
					_configJSON = localJson.text;
					LogMsg("Loading failed, loading first time from Resources.");
				}
			} else {
				LogMsg("Loading config from WWW was a success");
				_configJSON = www.text;
				PlayerPrefs.SetString(EVLEDEX_CONFIG, _configJSON);
			}
			
			// This debug override replaces whatever was loaded, even a fresh download. PlayerPrefs
			// still holds the downloaded copy.
			if (DebugBools.evledexConfigForceLocalVersion) {
				LogMsg("Warning: Forced to use the Local config.");
				TextAsset localJson = Resources.Load(_localConfigFile) as TextAsset;
				_configJSON = localJson.text;
				yield return new WaitForSeconds(0.2f);
			}
			
			Config = SimpleJSON.JSONNode.Parse(_configJSON);
			LogMsg("Config parsed.");
			LogMsg("Config Timeout="+(string)Config["cache-time"]);
			
			// InitKillSwitch always runs first, so the kill flags and message are set. When it
			// returns true and the debug bypass is off, LoadingComplete never runs: no event fires
			// and no deadline is saved.
			if (!InitKillSwitch() || DebugBools.evledexConfigDisableKillswitch)
			{
				LoadingComplete();
			}
			else
			{
				LogMsg("Killswitch is active.");
			}
		}
		
		/// <summary>
		/// Handlers run before ConfigTimeout is updated, so a handler reading it sees the previous
		/// value. A deadline is written here only when none is stored yet.
		/// </summary>
		private void LoadingComplete()
		{
			LogMsg("♦ (EVLEDEXConfigManager) Config Complete.");
			
			if (LoadingCompleteEvent != null) {
				LoadingCompleteEvent();
			}
			
			if (Config["cache-time"] != null) {
				ConfigTimeout = Config["cache-time"].AsInt;
				if (!PlayerPrefs.HasKey("Config_Refresh_Time"))
				{
					SaveTimeoutToPlayerPrefs();
				}
			}
		}
		
		/// <summary>
		/// Returns true only when killswitch.global.shouldKillApp is true. When that node exists it
		/// also copies messageToUser for EVLEDEXKillSwitch to show. When the node is missing, flags
		/// from an earlier load are left unchanged.
		/// </summary>
		private bool InitKillSwitch()
		{
			SimpleJSON.JSONNode killSwitchNode = Config["killswitch"];
			
			if (killSwitchNode != null) { 
				SimpleJSON.JSONNode globalKS = killSwitchNode["global"];
				
				if (globalKS != null) {
					
					_shouldKill =  globalKS["shouldKillApp"].AsBool;
					_shouldKillCopy = globalKS["messageToUser"];
					
					if (_shouldKill) {
						LogMsg("Killswitch is ON.");
						_killSwitch.gameObject.SetActive(true);
						return true;
					}
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// Sends every message both to the Unity console and to DebugStreamer.
		/// </summary>
		private void LogMsg(string msg)
		{
			Debug.Log("♦ (EVLEDEXConfigManager) " + msg);
			DebugStreamer.AddMessage("♦ (EVLEDEXConfigManager) " + msg);
		}
	}

}
