/*
 * Builds the main menu's button layout, keeps it in step with the player's progress and sign-in
 * state, and logs page and load tracking. Awake hides every optional button. Start then shows the
 * desktop set (with a sign-in status) or the mobile set, depending on platform. OnEnable runs each
 * time the menu appears: it re-evaluates the story and wolfout buttons from saved progress and
 * debug flags, and can reveal achievements and leaderboards. On the web path, a sign-in event from
 * the EvreNex manager drives OnLogin, which refreshes the signed-in label, requests the score and
 * re-checks the achievement buttons.
 */
using UnityEngine;
using zenrara.menus;
using wellevio.evledex.gel;
using Holoville.HOTween;
using P3Menu = zenrara.ZenraRaMenu;
using GAPI;
using wellevio;
using wellevio.evledex;

namespace zenrara.menus
{
	public class MainMenu : MonoBehaviour
	{
		[SerializeField]
		private GameObject _signInBtn;
		[SerializeField]
		private UI2DSprite _leaderboardBtn;
		[SerializeField]
		private UI2DSprite _achievementsBtn;
		[SerializeField]
		private UI2DSprite _moreInfoBtn;
		[SerializeField]
		private UI2DSprite _moreAppsBtn;
		[SerializeField]
		private UI2DSprite _visitEVLEDEXBtn;
		[SerializeField]
		private UI2DSprite _bottomBtnBackground;
		[SerializeField]
		private UIButton _storyBtn;
		[SerializeField]
		private UIButton _wolfoutBtn;
		[SerializeField]
		private UI2DSprite _comingSoon;
		[SerializeField]
		private UI2DSprite _signedIn;
		[SerializeField]
		private UILabel _signedLabel;

		private UserDetails _userDetails;
		private EVLEDEXConfigManager _evledexConfigManager;
		private wellevio.evledex.P3EVLEDEXEvreNexManager _evreNexManager;

		#region LIFE CYCLE
		void Awake () 
		{
			// Both managers are cached here because Start, OnEnable and the event handlers use
			// them later.
			_evledexConfigManager = wellevio.evledex.EVLEDEXConfigManager.Instance;
			_evreNexManager = wellevio.evledex.P3EVLEDEXEvreNexManager.Instance;
			
			// hide unnecesary buttons
			_comingSoon.gameObject.SetActive(false);
			NGUITools.SetActive(_signInBtn, false);
			NGUITools.SetActive(_leaderboardBtn.gameObject, false);
			NGUITools.SetActive(_achievementsBtn.gameObject, false);
			NGUITools.SetActive(_moreInfoBtn.gameObject, false);
			NGUITools.SetActive(_moreAppsBtn.gameObject, false);
			NGUITools.SetActive(_visitEVLEDEXBtn.gameObject, false);
			NGUITools.SetActive(_signedIn.gameObject, false);	

			wellevio.evledex.tracking.Tracking.TrackPage("cbbc.wolfblood.shadow_runners.game.page");
			wellevio.evledex.tracking.Tracking.TrackEvent ("game_loaded", "true", new System.Collections.Generic.Dictionary<string, string>{ {"game_entry_point","main"} });

		}
		
		void Start ()
		{
			// In the web MVP build this returns before any subscription, so every button hidden in
			// Awake stays hidden and OnLogin is never wired.
			if (P3Globals.isWeb) 
			{
				if (DebugBools.isMVP)
				{
					return;
				}else{
					ShowDesktopButtons ();
					// OnLogin only ever runs through this subscription, so sign-in changes reach
					// the menu only on the non-MVP web path.
					_evreNexManager.SignedInEvent += OnLogin;
				}
			} 
			else
			{	
				ShowMobileButtons();
			}
		}
		
		void OnEnable ()
		{		
			ZenraRaManager.Instance.TrackingHelper.TrackGamePage ();
			
			// The wolfout and story states are rebuilt on every enable, so progress saved since
			// the last visit is picked up.
			CheckIfEndlessModeIsActive();
			EVLEDEXConfigManager.Instance.LoadConfig(true); //need to refresh config to know whether endless mode has been unblocked.
			
			if(!DebugBools.isMVP && DebugBools.UnlockAchievementLeaderboardBtns) 
				ShowAchievementsAndLeaderboardBtns();
		}
		
		void OnDisable ()
		{
			
		}
		#endregion
		
		#region EVENTS
		public void SignInClick()
		{
			_evreNexManager.SignInClick();
		}

		#endregion

		#region UTILITIES
		/// <summary>
		/// Wolfout unlocks from the saved story count, e.g. 2 completed leaves it disabled and 3
		/// enables it. The debug flags below can then override both buttons.
		/// </summary>
		private void CheckIfEndlessModeIsActive(){
		
			int levelsComplete = PlayerPrefs.GetInt("Story_Levels_Complete");
			if (levelsComplete >= 3) {
				_wolfoutBtn.isEnabled = true;			
			} else {
				_wolfoutBtn.isEnabled = false;
			}
			if (DebugBools.isMVP || DebugBools.disableMainMenuStoryBtn) {
				_storyBtn.isEnabled = false;
			} else {
				_storyBtn.isEnabled = true;
			}
			// This runs after the count check, so these flags can force wolfout on but never turn
			// it off.
			if (DebugBools.isMVP || DebugBools.enableMainMenuWolfoutBtn) {
				_wolfoutBtn.isEnabled = true;
			}

			// The coming-soon sprite tracks the story button exactly: it is shown whenever story
			// is disabled and hidden otherwise.
			if (_storyBtn.isEnabled == false) {
				_comingSoon.gameObject.SetActive(true);
			} else {
				_comingSoon.gameObject.SetActive(false);
			}
		}

		private void ShowDesktopButtons()
		{
			NGUITools.SetActive (_bottomBtnBackground.gameObject, false);
			
			_userDetails = EvreNex.userDetails;
			// A null userDetails is treated the same as being signed out.
			if (_userDetails != null) 
			{
				bool signedIn = _userDetails.IsUserSignedIn();
				if(signedIn){
					ShowSignedInLabel(true);
				}else{
					ShowSignedInLabel(false);
				}
				LogMsg("MENU is signed in: " + _userDetails.IsUserSignedIn());
			}else{
				ShowSignedInLabel(false);
			}
		}
		
		private void ShowMobileButtons()
		{
			NGUITools.SetActive(_moreInfoBtn.gameObject, true);
			NGUITools.SetActive(_moreAppsBtn.gameObject, true);
			NGUITools.SetActive(_visitEVLEDEXBtn.gameObject, true);
		}

		private void ShowAchievementsAndLeaderboardBtns()
		{
			// check is enabled in main config before loading
			if(_evledexConfigManager.Config != null && _evledexConfigManager.Config["evrenex"] != null && _evledexConfigManager.Config["evrenex"]["enabled"] != null && _evledexConfigManager.Config["evrenex"]["enabled"].AsBool )
			{	
				NGUITools.SetActive(_leaderboardBtn.gameObject, true);
				NGUITools.SetActive(_achievementsBtn.gameObject, true);

				// From animates each sprite's alpha from 0 back to its current value over 0.3 s,
				// so the buttons fade in.
				HOTween.From(_leaderboardBtn, 0.3f, new TweenParms().Prop("alpha", 0.0f));
				HOTween.From(_achievementsBtn, 0.3f, new TweenParms().Prop("alpha", 0.0f));

			}
		}
		
		private void ShowSignedInLabel(bool show)
		{
			// The sign-in button and the signed-in indicator are always set opposite to each
			// other.
			NGUITools.SetActive(_signInBtn, !show);
			NGUITools.SetActive(_signedIn.gameObject, show);
			
			if(show == true && EvreNex.userDetails != null)
			{
				// The label is the translated term, a newline and the display name, all
				// upper-cased. For example, a term "Signed in as" with the name "Sam" becomes
				// "SIGNED IN AS\nSAM".
				string signedInText = I2.Loc.LocalizationManager.GetTermTranslation("MAIN_MENU_SIGNED_IN");
				signedInText += "\n";
				signedInText += EvreNex.userDetails.GetDisplayName();
				_signedLabel.text = signedInText.ToUpper();
			}
		}
		#endregion

		#region GETTERS SETTER



		#endregion
		
		#region LOGIC
		
		
		/// <summary>
		/// The score callback is assigned with =, so it replaces any handler set earlier, and it is
		/// set before ReceiveScore so the reply is not missed.
		/// </summary>
		private void LoadData()
		{
			// get score from server	
			_evreNexManager.UserScoreRecievedEvent = delegate(float score) {
				LogMsg("Received score from the server: "+score);
            };
            
            _evreNexManager.ReceiveScore();
		}

		#endregion

		#region EVENT HANDLER
		private void OnLogin()
		{
			LogMsg("On LoginEvent: " + EvreNex.userDetails.IsUserSignedIn());
			// The menu treats the user as signed in only when both the signed-in and the auth
			// checks pass.
			bool signedIn = EvreNex.userDetails.IsUserSignedIn() && EvreNex.userDetails.IsUserAuth();

			if (signedIn) 
			{
				ShowSignedInLabel(true);
				LoadData();
			}
			else
			{
				ShowSignedInLabel(false);
			}
			// This runs for both outcomes, so achievement visibility is re-checked after every
			// login event.
			ShowAchievementsAndLeaderboardBtns();
		}
		#endregion
		
		#region LOG
		
		/// <summary>
		/// Each message goes to both the Unity console and DebugStreamer with the same prefix.
		/// </summary>
		private void LogMsg(string msg)
		{
			Debug.Log("♦ (MainMenuController) " + msg);
			DebugStreamer.AddMessage("♦ (MainMenuController) " + msg);
		}
		#endregion
		
	}
}
