/*
 * Turns game and menu actions into analytics page views and events through Tracking, taking
 * parameters from Globals and ZenraRaManager. Gameplay methods first call TrackGamePage, which
 * records the game page only when it isn't already current. Many of those methods return early
 * during the tutorial, so nothing is sent. Story and wolfout modes choose different parameter
 * sets. The static numPlays counts TrackPlay calls since the last TrackLevelStarted, and is shared
 * by all instances.
 */
using UnityEngine;
using System.Collections.Generic;

using wellevio.evledex.tracking;

using zenrara.EVLEDEX.tracking;

namespace zenrara.EVLEDEX.tracking
{
	public class TrackingHelper : MonoBehaviour {

		private const string TUTORIAL = "tutorial";
		/// <summary>
		/// Sent as the level name for wolfout mode, and as the click label for choosing that mode.
		/// </summary>
		private const string WOLFOUT = "wolfout";
		
		public static int storyPercentComplete = 0;
		
		/// <summary>
		/// Reset by TrackLevelStarted and incremented by TrackPlay. Starting a level and then
		/// playing twice sends counts of 1 and then 2.
		/// </summary>
		private static int numPlays = 0;
		private static Dictionary<string, int> hr;
		
		public TrackingHelper () {
		}
		
		/// <summary>
		/// The CurrentPage check stops a page view from being repeated while the player stays in
		/// the game.
		/// </summary>
		public void TrackGamePage() {
			if( Tracking.CurrentPage != "cbbc.wolfblood.shadow_runners.game.page") {
				Tracking.TrackPage("cbbc.wolfblood.shadow_runners.game.page");
			}
		}
		
		/// <summary>
		/// Same rule as TrackGamePage, for the statistics page that TrackStats uses.
		/// </summary>
		public void TrackStatsPage() {
			if( Tracking.CurrentPage != "cbbc.wolfblood.shadow_runners.statistics.page" ) {
				Tracking.TrackPage("cbbc.wolfblood.shadow_runners.statistics.page");	
			}
		}
		
		public void TrackPause() {
			if( Globals.isTutorial ) {
				return;	
			}
			
			TrackGamePage();
			Dictionary<string, string> parms = new Dictionary<string, string>();
			
			// Wolfout sends only the fixed level name. Story adds the current level's name and
			// type.
			if( Globals.gameMode == Globals.GameMode.wolfout ) {
				parms.Add( "game_level_name", WOLFOUT );
			}
			else {	// Story	
				parms.Add( "game_level_name", Globals.LevelName );	
				parms.Add("game_level_type", Globals.LevelType);	
			}
			
			Tracking.TrackEvent( "game_level", "paused", parms );
		}
		
		public void TrackQuit() {
			if( Globals.isTutorial ) {
				return;	
			}
			
			TrackGamePage();
			
			Dictionary<string, string> parms = new Dictionary<string, string>();
			
			// Unlike pause, a story quit sends the level name without the level type.
			if( Globals.gameMode == Globals.GameMode.wolfout ) {
				parms.Add( "game_level_name", WOLFOUT );
			}
			else {	// Story
				parms.Add( "game_level_name", Globals.LevelName );
			}
			
			Tracking.TrackEvent( "game_level", "quit", parms );
		}
		
		public void TrackRestart() {
			if( Globals.isTutorial ) {
				return;	
			}
		
			TrackGamePage();
			
			Dictionary<string, string> parms = new Dictionary<string, string>();
			
			if( Globals.gameMode == Globals.GameMode.wolfout ) {
				// Distance and lives are read from LevelScoreData at the moment of the restart.
				parms.Add( "game_level_name", WOLFOUT );
				parms.Add( "game_distance_run", ZenraRaManager.Instance.LevelScoreData.Distance.ToString() );
				parms.Add( "game_lives", ZenraRaManager.Instance.LevelScoreData.Lives.ToString() );
				
			}
			else {	// Story
				parms.Add( "game_level_name", Globals.LevelName );
				parms.Add("game_level_type", Globals.LevelType);
		
			}
			
			Tracking.TrackEvent( "game_level", "restart", parms ); 
		}
		
		public void TrackResultsPlayAgain() {
			if( Globals.isTutorial ) {
				return;	
			}
			
			TrackGamePage();
			
			Dictionary<string, string> parms = new Dictionary<string, string>();
			
			if( Globals.gameMode == Globals.GameMode.wolfout ) {
				parms.Add( "game_level_name", WOLFOUT );
			}
			else {	// Story
				parms.Add( "game_level_name", Globals.LevelName );
				parms.Add("game_level_type", Globals.LevelType);
				// The replay result comes from Globals.levelSuccess: pass when set, fail
				// otherwise.
				if( Globals.levelSuccess ) {
					parms.Add("game_replay", "pass");
				}
				else {
					parms.Add("game_replay", "fail");
				}
			}
			
			Tracking.TrackEvent( "game_level", "playagain", parms );
		}
		
		public void TrackResultsContinue() {
			if( Globals.isTutorial ) {
				return;	
			}
			
			TrackGamePage();
			
			Dictionary<string, string> parms = new Dictionary<string, string>();
			
			// Each branch sends its own event. Wolfout uses the game_level category, story uses
			// game_click.
			if( Globals.gameMode == Globals.GameMode.wolfout ) {
				parms.Add( "game_level_name", WOLFOUT );
				Tracking.TrackEvent( "game_level", "continue", parms );
			}
			else {	// Story
				parms.Add( "game_level_name", Globals.LevelName );
				Tracking.TrackEvent( "game_click", "continue", parms );	
			}
		}
		
		public void TrackCutsceneStarted() {
			if( Globals.isTutorial ) {
				return;	
			}
			
			TrackGamePage();
			
			Dictionary<string, string> parms = new Dictionary<string, string>();
			// The video id is built from Globals.levelID, so level 3 gives "Level3".
			parms.Add("game_video_id", "Level" + Globals.levelID);
			
			Tracking.TrackEvent( "game_video", "started", parms );
		}
		
		public void TrackCutsceneSkipped(int sceneID) {
			if( Globals.isTutorial ) {
				return;	
			}
			
			TrackGamePage();
			
			Dictionary<string, string> parms = new Dictionary<string, string>();
			parms.Add("game_video_id", "Level" + Globals.levelID);
			// The skipped event also names the panel passed in as sceneID.
			parms.Add("game_video_panel", sceneID.ToString());
			
			Tracking.TrackEvent( "game_video", "skipped", parms );
		}
		
		public void TrackLevelStarted() {
			if( Globals.isTutorial ) {
				return;	
			}
			
		
			TrackGamePage();
			// A new level restarts the play count that TrackPlay reports.
			numPlays = 0;
			
			Dictionary<string, string> parms = new Dictionary<string, string>();
			
			if( Globals.gameMode == Globals.GameMode.wolfout ) {
				parms.Add( "game_level_name", WOLFOUT );
				parms.Add("game_character", Globals.LevelCharacter);
			}
			else {	// Story
				parms.Add( "game_level_name", Globals.LevelName );
				parms.Add("game_level_type", Globals.LevelType);
			}
			
			Tracking.TrackEvent( "game_level", "started", parms );
		}
		
		/// <summary>
		/// Wolfout always reports ended and returns. In story, only a progress of exactly 100
		/// counts as completed; 99 reports failed, with Globals.levelProgress as the distance, not
		/// the progress argument. wolfUnlocked must not be null because its Length is read; an
		/// empty string leaves the wolf out.
		/// </summary>
		public void TrackLevelComplete(int progress, bool allBonesCollected, string wolfUnlocked) {
			if( Globals.isTutorial ) {
				return;	
			}

			TrackGamePage();
			
			Dictionary<string, string> parms = new Dictionary<string, string>();
			
			if( Globals.gameMode == Globals.GameMode.wolfout ) {
				parms.Add( "game_level_name", WOLFOUT );
				parms.Add("game_character", Globals.LevelCharacter);
				parms.Add("game_distance_run", ZenraRaManager.Instance.LevelScoreData.Distance.ToString());
				parms.Add("game_currency_collected", ZenraRaManager.Instance.LevelScoreData.ScentsCollected.ToString());

				Tracking.TrackEvent( "game_level", "ended", parms );
				return;
			}
			
			if( progress == 100 ) {
				parms.Add( "game_level_name", Globals.LevelName );
				parms.Add("game_level_type", Globals.LevelType);
				// bool.ToString sends "True" or "False".
				parms.Add("game_all_bones_collected", allBonesCollected.ToString() );
				
				if( wolfUnlocked.Length > 0 ) {
					parms.Add("game_wolf_unlocked", wolfUnlocked);
				}
				
				Tracking.TrackEvent( "game_level", "completed", parms );	
			}
			else {
				parms.Add( "game_level_name", Globals.LevelName );
				parms.Add("game_level_type", Globals.LevelType);
				parms.Add("game_distance_completed", Globals.levelProgress.ToString() );

				Tracking.TrackEvent( "game_level", "failed", parms );	
			}
		}
		
		public void TrackWolfSelected() {
			if( Globals.isTutorial ) {
				return;	
			}
					
			TrackGamePage();
			// The selected character's name is the event label, with no parameters.
			Tracking.TrackEvent("game_character_select", Globals.LevelCharacter, null );
		}
		
		public void TrackUpgrade(WolfPackManager.SkillType _skillType, int upgradeLevel) {
			TrackGamePage();
			
			Dictionary<string, string> parms = new Dictionary<string, string>();	
			parms.Add("game_upgrade_level", upgradeLevel.ToString() );
			
			// The skill type's enum name, lowercased, becomes the event label, and the upgrade
			// level goes in the parameters.
			Tracking.TrackEvent("game_currency_spent", _skillType.ToString().ToLower(), parms );
		}
		
		
		/// <summary>
		/// Sent during the tutorial as well, since there is no tutorial check here.
		/// </summary>
		public void TrackPickup(string skill) {
			TrackGamePage();
			
			Tracking.TrackEvent("game_powerup_collected", skill, new Dictionary<string, string>() );
		}
		
		public void TrackRateApp() {
			// The menu page methods record a page view. The "Full" variants and rating also send a
			// click event.
			Tracking.TrackPage("cbbc.wolfblood.shadow_runners.rate.page");
			Tracking.TrackEvent("app_rate", "click", new Dictionary<string, string>() );		
		}
		
		public void TrackPrivacy() {
			Tracking.TrackPage("cbbc.wolfblood.shadow_runners.privacy.page");		
		}
		
		public void TrackPrivacyFull() {
			Tracking.TrackPage("cbbc.wolfblood.shadow_runners.privacy.page");		
			Tracking.TrackEvent("app_privacy", "click", new Dictionary<string, string>() );		
		}
			
		public void TrackTerms() {
			Tracking.TrackPage("cbbc.wolfblood.shadow_runners.terms.page");		
		}
		
		public void TrackTermsFull() {
			Tracking.TrackPage("cbbc.wolfblood.shadow_runners.terms.page");		
			Tracking.TrackEvent("app_terms", "click", new Dictionary<string, string>() );		
		}
		
		public void TrackContact() {
			Tracking.TrackPage("cbbc.wolfblood.shadow_runners.contactus.page");		
		}
		
		public void TrackContactFull() {
			Tracking.TrackPage("cbbc.wolfblood.shadow_runners.contactus.page");		
			Tracking.TrackEvent("app_contactus", "click", new Dictionary<string, string>() );		
		}
		
		public void TrackOtherApps() {
			Tracking.TrackPage("cbbc.wolfblood.shadow_runners.other_cbbc_apps.page");		
		}
		
		public void TrackVisitCBBC() {
			Tracking.TrackPage("cbbc.wolfblood.shadow_runners.other_cbbc_apps.page");		
			// Uses the two-argument TrackEvent, so no parameter dictionary is passed.
			Tracking.TrackEvent("app_channel", "click");		
		}
		
		public void TrackSound() {
			TrackGamePage();
			Tracking.TrackEvent("app_sound", "click");		
		}
		
		public void TrackSettings() {
			// The referring page comes from the name of the current menu object. Known menus map
			// to short labels. Any other name loses its first seven characters, so "Menu - Shop"
			// becomes "Shop"; such names must be at least seven characters long.
			string referringPage = ZenraRaManager.Instance.CurrentMenu.name;
			
			switch(referringPage) {
			case "Menu - MapLevelSelect":
				referringPage = "map";
				break;
			case "Menu - Achievements":
				referringPage = "achievements";
				break;
			case "Menu - Leaderboards":
				referringPage = "leaderboard";
				break;
			case "Menu - MainMenu":
				referringPage = "main";
				break;
			case "Menu - Wolf Select":
				referringPage = "wolfpack";
				break;
			case "Menu - Pause":
				referringPage = "pause";
				break;
			default:
				referringPage = referringPage.Substring(7, referringPage.Length - 7);
				break;
			}
			
			Dictionary<string, string> parms = new Dictionary<string, string>();
			parms.Add("game_referring_page", referringPage );
			
			Tracking.TrackEvent("game_click", "settings", parms );
		}
		
		/// <summary>
		/// Only the level name is attached, so a wolfout achievement carries whatever
		/// Globals.LevelName holds.
		/// </summary>
		public void TrackAchievement(string achievementName) {
			if( Globals.isTutorial ) {
				return;	
			}
			
			TrackGamePage();
			
			Dictionary<string, string> parms = new Dictionary<string, string>();
			parms.Add( "game_level_name", Globals.LevelName );
			
			Tracking.TrackEvent("game_achievement", achievementName, parms);
		}
		
		public void TrackAllAchievements() {
			// The collected-all and TX events skip the tutorial check and send no parameters.
			TrackGamePage();
			Tracking.TrackEvent("game_collected_all", "achievements");  
		}
		
		public void TrackAllBonesCollected() {
			TrackGamePage();
			Tracking.TrackEvent("game_collected_all", "ancestral_bones");
		}
		
		public void TrackAllTXLevels() {
			TrackGamePage();
			Tracking.TrackEvent("game_complete_tx", "true");	
		}

		
		public void TrackPlay() {
			if( Globals.isTutorial ) {
				return;	
			}
			
			// Incremented before sending, so the first play after TrackLevelStarted reports 1. The
			// label is the game mode's name in lowercase.
			numPlays++;
			TrackGamePage();
			
			Dictionary<string, string> parms = new Dictionary<string, string>();
			parms.Add("game_number_plays", numPlays.ToString());
			
			Tracking.TrackEvent( "game_type", Globals.gameMode.ToString().ToLower(), parms );
		}
		
		public void TrackTimeEnd() {
			TrackGamePage();
			// Time.time, in seconds since the app started, is sent as the event label text.
			Tracking.TrackEvent("game_session_time", Time.time.ToString() );
		}
		
		public void TrackLevelSelected() {
			if( Globals.isTutorial ) {
				return;	
			}
			
			TrackGamePage();
			
			// Uses "Level_" plus the level id, so level 4 gives "Level_4", unlike the
			// Globals.LevelName used elsewhere. Any mode other than story reports wolfout.
			string levelName = "wolfout";
			if( Globals.gameMode == Globals.GameMode.story ) {
				levelName = "Level_" + Globals.levelID.ToString();
			}
			
			Dictionary<string, string> parms = new Dictionary<string, string>();
			parms.Add( "game_level_name", levelName );
			
			Tracking.TrackEvent( "game_level", "selected", parms);
		}
		
		/// <summary>
		/// The menu click methods send empty parameter dictionaries under game_click.
		/// </summary>
		public void TrackClickPlayStory() {
			TrackGamePage();
			Dictionary<string, string> parms = new Dictionary<string, string>();
			Tracking.TrackEvent( "game_click", "storymode", parms);	
		}
		
		public void TrackClickPlayWolfout() {
			TrackGamePage();
			Dictionary<string, string> parms = new Dictionary<string, string>();
			Tracking.TrackEvent( "game_click", WOLFOUT, parms);	
		}
		
		public void TrackClickAchievements() {
			TrackGamePage();
			Dictionary<string, string> parms = new Dictionary<string, string>();
			Tracking.TrackEvent( "game_click", "achievements", parms);	
		}
		
		public void TrackClickLeaderboard() {
			TrackGamePage();
			Dictionary<string, string> parms = new Dictionary<string, string>();
			Tracking.TrackEvent( "game_click", "leaderboard", parms);	
		}
		
		public void TrackStats(string mode) {
			// Records the statistics page rather than the game page. mode becomes the share
			// event's label.
			TrackStatsPage();
			Dictionary<string, string> parms = new Dictionary<string, string>();
			Tracking.TrackEvent( "app_share_stats", mode, parms);	
		}
	}
}
