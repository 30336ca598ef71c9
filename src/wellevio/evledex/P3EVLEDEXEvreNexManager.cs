using UnityEngine;
using System;
using System.Collections.Generic;
using GAPI;

/**
 *	DESCRIPTION <b>This singleton will manage all EvreNex calls.</b>
 *  	- Handles RedirectToIdentitySignin, achievements, highscores and user data
 **/
namespace wellevio.evledex {
	/// <summary>
	/// Singleton that routes every EvreNex call through one set of handlers; handlers exist only
	/// after Start has found userDetails, so calls made earlier pass null callbacks.
	/// </summary>
	public class P3EVLEDEXEvreNexManager : Singleton <P3EVLEDEXEvreNexManager> {
		
		// Events
		public event SignedInDelegate SignedInEvent;
		public event ScoresRecievedDelegate ScoresRecievedEvent;
		/// <summary>
		/// A plain public delegate field rather than an event, so any caller can assign or invoke
		/// it directly and an assignment replaces every other subscriber.
		/// </summary>
		public UserScoreRecievedDelegate UserScoreRecievedEvent;
		
		// Callback Declarations
		private GAPIDataCompleteHandler _getDataSuccessHandler;
		private GAPIAchievementsHandler _getUnlockablesSuccessHandler;
		private GAPIAchievementsHandler _getAchievementsSuccessHandler;
		private GAPIHighscoresCompleteHandler _getHighscoresSuccessHandler;
		private GAPIHighscoresCompleteHandler _getScoresGetHandler;
		private GAPICompleteHandler _getSignInCallback;	
		private GAPICompleteHandler _getScoresSentHandler;
		private GAPICompleteHandler _getSuccessHandler;
		private GAPICompleteHandler _getErrorHandler;
		
		#region INIT

		// Logging
		public bool logging = true;
		
		// Singleton
		protected P3EVLEDEXEvreNexManager () {}
		
		// Start Immedietly
		void Start () {

 			// Without user details no handlers are built and no sign-in listener is registered, so
 			// SignedInEvent never fires.
 			if(EvreNex.userDetails != null) {
				initHandlers();
				
				// Call InitSignIn which will call _gameServices.InitSignIn and then call _getSignInCallback with 
				// the relevant information we need (userId, displayName etc).
				EvreNex.userDetails.InitSignInListener(_getSignInCallback);
			} else {
				Debug.LogWarning("[P3EVLEDEXEvreNexManager] EvreNex.userDetails is null.");
			}
		}	
		
		// Initialise class
		public void Init () {}
		
		// Redirect to Identity Signin. This will call InitSignIn.
		public void SignInClick () {
			// Throws if EvreNex.userDetails is null; Start only logs that case and does not
			// guard here.
			EvreNex.userDetails.RedirectToIdentitySignin();
		}
		#endregion
		
		#region ACHIEVEMENTS
		// Get available achievements for the game.
		// Uses _getUnlockablesSuccessHandler if all goes well, otherwise it uses _getErrorHandler
		public void GetAchievementAvailable() {
			var msg = "Retrieving unlockables for "+EvreNex.service.name+"...";
			LogMsg(msg);
			EvreNex.achievements.GetUnlockables(_getUnlockablesSuccessHandler, _getErrorHandler);	
		}
		
		// Get list of all achievements for user.
		// Uses _getAchievementsSuccessHandler if all goes well, otherwise it uses _getErrorHandler
		public void GetAchievementsUser () {
			var msg = "Retrieving user achievements...";
			LogMsg(msg);
			// Every achievement request sends the same fixed "0" as its last argument.
			EvreNex.achievements.GetAchievements(_getAchievementsSuccessHandler, _getErrorHandler, "0");	
		}
		
		// Progress achievement. Use GetAchievementAvailable to retrieve a previously used or 'fake' achievement name. 
		// Progress, (0-100)
		// Unlocked, Optional. Manually set to unlocked - bool false
		// Change status of the achievement using SetAchievement(achievementId, progress) and setting the progress
		// use _getSuccessHandler if all goes well, otherwise it uses _getErrorHandler
		public void SendAchievement(string achievementId) {
			// Progress is always sent as 100, the top of the 0-100 range, with the manual unlock
			// flag left false.
			var progress = 100;
			var msg = "Setting progress of "+achievementId+" to "+progress+"...";
			LogMsg(msg);
			EvreNex.achievements.SetAchievement(_getSuccessHandler, _getErrorHandler, achievementId, (float)progress, false);		
		
		}
		#endregion
		
		#region HIGHSCORES
		// Get the leaderboard
		// use _getHighscoresSuccessHandler if all goes well, otherwise it uses _getErrorHandler
		public void GetScores() {
			var msg = "Retrieving highscores for "+EvreNex.service.name+"...";
			LogMsg(msg);
			// Only the "testleaderboard" slug is requested; the result comes back keyed by slug.
			string[] slug = {"testleaderboard"};
			EvreNex.highscores.GetLeaderboard(_getHighscoresSuccessHandler, _getErrorHandler, slug, 1, "rank", "1");	
		}

		// Retrieve score from the server
		public void ReceiveScore() {
			LogMsg("Getting score.... ");
			
			string[] slug = {"testleaderboard"};
			EvreNex.highscores.GetUserScore(_getScoresGetHandler, _getErrorHandler, slug, "0");
		}
		
		// Send user score to GAPI servers
		public void SendScore(float userScore) {
			LogMsg("Setting score.... "+userScore);
			
			// Optional
			Dictionary<string,object> envPars = new Dictionary<string,object> { {"game_score", "10"}, {"game_level", "2"} };
			
			// Setting multiple slugs
			string[] slugs = {"testleaderboard"};
			// Slugs and scores are paired by index, so both arrays must stay the same length.
			float[] scores = {userScore};
			EvreNex.highscores.SetUserScore(_getScoresSentHandler, _getErrorHandler, slugs, scores, envPars);
		}
		#endregion
		
		#region DATA
		
		// Get User Save Data
		public void GetData(string dataType, string dataLabel)
		{
			LogMsg("Retrieving user data...");
			EvreNex.dataModule.GetData(_getDataSuccessHandler, _getErrorHandler, dataType, dataLabel);
		}
		
		// Set User Save Data
		public void SetData()
		{
			// Fixed sample values; every call writes the same private config record.
			var visibility = "private";
			var dataType = "config";
			var level = "1";
			var pickup = "apples";
			Dictionary<string, object> data = new Dictionary<string, object>{ {"level_num",level},{"pickup_name",pickup} };
			
			// Keep for debugging
			var msg = "Sent:"+data["level_num"].ToString()+" and "+data["pickup_name"].ToString()+"...";
			LogMsg(msg);
			
			// Success and failure only write to the log, so callers get no result from this save.
			EvreNex.dataModule.SetData(_getSuccessHandler, _getErrorHandler, visibility, dataType, data);
		}
		#endregion
		
		#region PACKET HANDLERS
		// Initialize all the callbacks
		private void initHandlers() {
			// Signed In
			_getSignInCallback = delegate() {
				string userId = EvreNex.userDetails.GetUserId();
				string displayName = EvreNex.userDetails.GetDisplayName();
				// Runs after sign-in has resolved, so these reads reflect the final signed-in and
				// authenticated state.
				bool signedIn = EvreNex.userDetails.IsUserSignedIn();
				bool authenticated = EvreNex.userDetails.IsUserAuth();
				var msg = "User "+displayName+" ("+userId+") : Signed in? "+signedIn+". Authenticated? "+authenticated+".";
				LogMsg(msg);
				
				// Send SignIn event
				if (SignedInEvent != null) {
					SignedInEvent();
				}
			};	
			
			// Success, send score
			_getScoresSentHandler = delegate() { 
				LogMsg("Score Sent Success!"); 
			};
			
			// Score Recieved
			_getScoresGetHandler = delegate(Dictionary<string, object> data) { 
				// The value of each slug is cast to List<HighscoresEntry>; any other type throws
				// an InvalidCastException here.
				foreach(KeyValuePair<string, object> pair in data) 
					{
						// pair.key == "testleaderboard"
						List<HighscoresEntry> highscores = (List<HighscoresEntry>) pair.Value;
						// An empty entry list still raises the event, with a score of 0.
						float score = 0;
						
						// single score
						foreach (HighscoresEntry highscore in highscores)
						{
							// Only the last entry is kept, which gives one score when the list
							// holds a single entry.
							score = highscore.highscore;
						}
						
						// Send highscores event
						if (UserScoreRecievedEvent != null) {
							// Raised once for each slug in the response.
							UserScoreRecievedEvent(score);
						}
					}
			};
			
			// Highscores
			_getHighscoresSuccessHandler = delegate(Dictionary<string, object> data) { 
				// Iterate
				string userscore = "Highscores retrieved.\n";
				foreach(KeyValuePair<string, object> pair in data) 
					{
						userscore += " Key:"+pair.Key;
						List<HighscoresEntry> highscores = (List<HighscoresEntry>) pair.Value;
						userscore += " Value:"+pair.Value+"\n";
						foreach (HighscoresEntry highscore in highscores)
						{
							string tmp = "" + highscore.rank + " - " + highscore.displayName + " - " + highscore.highscore + "\n";
							userscore += "------" + tmp;
						}
						
						// Send highscores event
						if (ScoresRecievedEvent != null) {
							// Raised once for each slug, each time with only that slug's entries.
							ScoresRecievedEvent(highscores);
						}	
					}
					
				LogMsg(userscore);
			}; 
			
			// Achievements
			_getAchievementsSuccessHandler = delegate(System.Object list) { 
				// Throws an InvalidCastException if the payload is not a List<Achievement>.
				List<Achievement> achievements = (List<Achievement>) list;
				
				string userscore = "Found " + achievements.Count + " achievement(s):\n";
				foreach (Achievement achievement in achievements) {
					userscore += "" + achievement.description + " has a progress of " + achievement.progress + ". Is it unlocked? " + achievement.unlocked + "\n";
				}
				LogMsg(userscore);
			}; 
			
			// Unlockables
			_getUnlockablesSuccessHandler = delegate(System.Object list) { 
				List<Unlockable> unlockables = (List<Unlockable>) list;
				string userscore = "Found " + unlockables.Count + " unlockable(s):\n";
				
				foreach (Unlockable unlockable in unlockables) {
					userscore += "" + unlockable.description + "\n";
				}
				LogMsg(userscore);
			}; 
			
			// Data Complete
			_getDataSuccessHandler = delegate(Dictionary<string, object> data) { 
				// Iterate
				string userdata = "Data retrieved.\n";
				foreach(var key in data.Keys) 
					{
						// Values are concatenated as they are, so a null value appears as an empty
						// string.
						string tmp = key.ToString() + " : " + data[key];
						userdata += tmp + ", ";
					}
				LogMsg(userdata);
			}; 
			
			// Success
			_getSuccessHandler = delegate() { 
				LogMsg("Success!"); 
			};
			
			// Error
			_getErrorHandler = delegate() { 
				LogMsg("Error."); 
			};
		}	
		#endregion

		// Simple time-saving method to format and dispatch our debug messages
		void LogMsg(string msg) {
			// The same prefixed text goes to both the Unity console and the on-screen
			// DebugStreamer, while the public logging flag is on.
			if (!logging) return;
			Debug.Log("♦ (P3EVLEDEXEvreNexManager) "+msg);
			DebugStreamer.AddMessage("♦ (P3EVLEDEXEvreNexManager) "+msg);
		
		}
		
		// Delegates
		public delegate void ScoresRecievedDelegate(List<HighscoresEntry> highscores);
		public delegate void SignedInDelegate();
		public delegate void UserScoreRecievedDelegate(float score);
		
	}
}//end
