/*
 * Serves achievement and unlockable lookups and progress updates for the current service through
 * the shared request queue, and caches results in memory. Each public method builds a URI under
 * the service name, queues an EvreNexRequest, and in the callback treats the response as
 * successful only when it holds a true "success" value. Fetched achievements are stored in
 * per-service sub-caches made by GetServiceCache and SetServiceCache. UpdateAchievementInList
 * writes successful progress updates back into those cached Achievement objects. Handlers run from
 * the request callback, except when a cached value is returned at once.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using GAPI;

namespace GAPI
{
	public class Achievements : MonoBehaviour
	{
		private const string CACHE_NAME = "ACHIEVEMENTS";
		private const string CACHE_PARENT_NAME = "ACHIEVEMENTS_PARENT";

		private const string UNLOCKABLES_CACHE_NAME = "UNLOCKABLES";

		private const string ACHIEVEMENT_PARENT_PROGRESS = "achievement_parent_progress";
		private const string ACHIEVEMENT_PROGRESS = "achievement_progress";
		private const string ACHIEVEMENT_PROGRESS_LIST = "achievement_progress_list";

		/// <summary>
		/// Holds the unlockables list under UNLOCKABLES_CACHE_NAME. Under each service name it
		/// holds a sub-dictionary with CACHE_NAME and CACHE_PARENT_NAME entries.
		/// </summary>
		private Dictionary<string, object> cache;
		private Dictionary<string, List<Achievements>> achievementsListDictionary;

		public Achievements ()
		{
			cache = new Dictionary<string, object> ();
			achievementsListDictionary = new Dictionary<string, List<Achievements>> ();
		}

		public void GetUnlockables (GAPIAchievementsHandler successHandler, GAPICompleteHandler errorHandler)
		{
			// After the first successful fetch, the list stored by GetUnlockablesListWithResponse
			// is returned at once without a request.
			if (cache.ContainsKey (UNLOCKABLES_CACHE_NAME)) {
				successHandler (cache [UNLOCKABLES_CACHE_NAME]);
				return;
			}

			Dictionary<string, object> requestParams = new Dictionary<string, object> ();
			string uri = "unlockables/" + EvreNex.service.name;
			
			GAPIRequestCompleteCallback callback = new GAPIRequestCompleteCallback ((Dictionary<string, object> data) => {
				// A missing "success" key counts as failure; a present value that is not a bool
				// makes the cast throw.
				if (data.ContainsKey ("success") && ((bool)data ["success"])) {
					object achievements = GetUnlockablesListWithResponse (data);
					successHandler (achievements);
				} else {
					errorHandler ();
				}
			});

			EvreNexRequest request = new EvreNexRequest (GAPIRequestType.GAPI, uri, GAPIRequestMethod.GET, callback, requestParams);
			EvreNex.requestQueue.MakeRequest (request);
		}

		public void GetAchievements (GAPIAchievementsHandler successHandler, GAPICompleteHandler errorHandler, string from)
		{
			Dictionary<string, object> requestParams = new Dictionary<string, object> ();

			// For from == "parent" the request asks for children's achievements and the lookup
			// switches to the parent key. Any other value, including null, uses the plain
			// achievements key.
			string lookupKey = CACHE_NAME;
			if (from == "parent") {
				lookupKey = CACHE_PARENT_NAME;
				requestParams.Add ("from", "children");
			}

			if (cache.ContainsKey (lookupKey)) {
				successHandler (cache [lookupKey]);
				return;
			}
			
			string uri = "achievements/" + EvreNex.service.name;

			GAPIRequestCompleteCallback callback = new GAPIRequestCompleteCallback ((Dictionary<string, object> data) => {
				if (data.ContainsKey ("success") && ((bool)data ["success"])) {
					// The handler receives either a dictionary of lists keyed by service or a
					// single list, depending on the shape of the response.
					object achievements = GetAchievementsListWithResponse (data, EvreNex.service.name);
					successHandler (achievements);
				} else {
					errorHandler ();
				}
			});

			EvreNexRequest request = new EvreNexRequest (GAPIRequestType.GAPI, uri, GAPIRequestMethod.GET, callback, requestParams);
			EvreNex.requestQueue.MakeRequest (request);
		}

		/// <summary>
		/// ids, progressNums and isComplete are parallel arrays read by the same index. The two
		/// value arrays must be at least as long as ids, or the loop throws
		/// IndexOutOfRangeException. An empty ids array still sends a request, with empty joined
		/// fields.
		/// </summary>
		public void SetAchievements (GAPICompleteHandler successHandler, GAPICompleteHandler errorHandler, string[] ids, float[] progressNums, bool[] isComplete)
		{
			AchievementProgressList achievementList = new AchievementProgressList ();

			for (int index = 0; index < ids.Length; index++) {
				AchievementProgress entry = new AchievementProgress (ids [index], progressNums [index], isComplete [index]);
				achievementList.AddEntry (entry);
			}

			Dictionary<string, object> requestParams = achievementList.GetPayload ();
			string uri = "achievements/" + EvreNex.service.name + "/update";
			GAPIRequestCompleteCallback callback = new GAPIRequestCompleteCallback ((Dictionary<string, object> data) => {
				if (data.ContainsKey ("success") && ((bool)data ["success"])) {
					// Cached achievements are updated only after the server accepts the batch, so
					// a failed request leaves the cache unchanged.
					for (int index = 0; index < achievementList.entries.Count; index++) {
						AchievementProgress entry = (AchievementProgress)achievementList.entries [index];
						UpdateAchievementInList (entry, EvreNex.service.name);
					}
					successHandler ();
				} else {
					errorHandler ();
				}
			});
			
			EvreNexRequest request = new EvreNexRequest (GAPIRequestType.GAPI, uri, GAPIRequestMethod.POST, callback, requestParams);
			EvreNex.requestQueue.MakeRequest (request);
		}

		public void SetAchievement (GAPICompleteHandler successHandler, GAPICompleteHandler errorHandler, string id, float progress, bool unlocked)
		{
			AchievementProgress achievement = new AchievementProgress (id, progress, unlocked);
			Dictionary<string, object> requestParams = achievement.GetPayload ();

			// The achievement id becomes the last path segment, the same value
			// AchievementProgress.GetURITail returns.
			string uri = "achievements/" + EvreNex.service.name + "/" + id;
			
			GAPIRequestCompleteCallback callback = new GAPIRequestCompleteCallback ((Dictionary<string, object> data) => {
				if (data.ContainsKey ("success") && ((bool)data ["success"])) {
					UpdateAchievementInList (achievement, EvreNex.service.name);
					successHandler ();
				} else {
					errorHandler ();
				}
			});
			
			EvreNexRequest request = new EvreNexRequest (GAPIRequestType.GAPI, uri, GAPIRequestMethod.POST, callback, requestParams);
			EvreNex.requestQueue.MakeRequest (request);
		}

		public void SetParentAchievement (GAPICompleteHandler successHandler, GAPICompleteHandler errorHandler, string id, float progress, bool unlocked, EvreNexService service)
		{
			// The payload is signed with the given service's name and secret, but the URI uses the
			// global service name, and nothing is written to the cache on success.
			AchievementParentProgress achievement = new AchievementParentProgress (id, progress, service.name, service.secret, unlocked);
			Dictionary<string, object> requestParams = achievement.GetPayload ();

			string uri = "achievements/" + EvreNex.service.name + "/" + id;
			
			GAPIRequestCompleteCallback callback = new GAPIRequestCompleteCallback ((Dictionary<string, object> data) => {
				if (data.ContainsKey ("success") && ((bool)data ["success"])) {
					successHandler ();
				} else {
					errorHandler ();
				}
			});
			
			EvreNexRequest request = new EvreNexRequest (GAPIRequestType.GAPI, uri, GAPIRequestMethod.POST, callback, requestParams);
			EvreNex.requestQueue.MakeRequest (request);
		}

		/// <summary>
		/// Updates cached entries in place. An entry matches when either its name or its
		/// unlockableId equals the reported id, so more than one entry may change. If no list is
		/// cached for the service, no entry changes.
		/// </summary>
		private void UpdateAchievementInList (AchievementProgress achievementProgress, string serviceName)
		{
			Dictionary<string, object> serviceCache = GetServiceCache (serviceName);
			Dictionary<string, List<Achievement>> cacheAchievements = new Dictionary<string, List<Achievement>> ();
			// GetServiceCache makes sure the CACHE_NAME key exists, so this indexer does not
			// throw; a null value is replaced with an empty dictionary.
			if (serviceCache [CACHE_NAME] != null) {
				cacheAchievements = (Dictionary<string, List<Achievement>>)serviceCache [CACHE_NAME];
			}

			if (cacheAchievements.ContainsKey (serviceName)) {
				List<Achievement> newAchievements = cacheAchievements [serviceName];
				for (int index = 0; index < newAchievements.Count; index++) {
					Achievement anAchievement = newAchievements [index];
					if ((anAchievement.name == achievementProgress.unlockableId) || (anAchievement.unlockableId == achievementProgress.unlockableId)) {
						anAchievement.progress = achievementProgress.progress;
						anAchievement.unlocked = achievementProgress.unlocked;
					}
					newAchievements [index] = anAchievement;
				}
				cacheAchievements [serviceName] = newAchievements;
			}

			serviceCache = SetServiceCache (serviceName, CACHE_NAME, cacheAchievements);
		}

		/// <summary>
		/// Picks the parsing path from the runtime type name of response["achievements"]. A
		/// List&lt;object&gt; has the type name "List`1", which lowercases to contain "list"; a
		/// Dictionary&lt;string, object&gt; does not. A dictionary is read as one list per service
		/// key and merged over the lists already under CACHE_PARENT_NAME, where response keys
		/// replace old ones and other keys are kept. The merged result is stored back there and
		/// returned whole. A list is stored as the only entry for serviceName under CACHE_NAME and
		/// returned as the bare list.
		/// </summary>
		private object GetAchievementsListWithResponse (Dictionary<string, object> response, string serviceName)
		{
			Dictionary<string, object> serviceCache = GetServiceCache (serviceName);
			string responseType = GetObjectTypeString (response ["achievements"]);
			if (!responseType.Contains ("list")) {
				Dictionary<string, List<Achievement>> newAchievements = new Dictionary<string, List<Achievement>> ();

				// The cached parent value must implement IDictionary, and its values are cast to
				// List<Achievement>, so any other value type throws.
				System.Collections.IDictionary cacheAchievements = (System.Collections.IDictionary)serviceCache [CACHE_PARENT_NAME];
				foreach (string key in cacheAchievements.Keys) {
					List<Achievement> aList;
					aList = (List<Achievement>)cacheAchievements [key];
					newAchievements [key] = aList;
				}

				Dictionary<string, object> achievements = (Dictionary<string, object>)response ["achievements"];
				foreach (string key in achievements.Keys) {
					List<Achievement> achievementList = new List<Achievement> ();
					List<object> achievementDic = (List<object>)achievements [key];
					foreach (object achObj in achievementDic) {
						Dictionary<string, object> root = (Dictionary<string, object>)achObj;
						Achievement achievement = new Achievement (root);
						achievementList.Add (achievement);
					}
					newAchievements [key] = achievementList;
				}

				serviceCache = SetServiceCache (serviceName, CACHE_PARENT_NAME, newAchievements);
				return newAchievements;
			} else {
				Dictionary<string, List<Achievement>> newAchievements = new Dictionary<string, List<Achievement>> ();
				List<Achievement> achievementList = new List<Achievement> ();

				List<object> achievements = (List<object>)response ["achievements"];
				foreach (object achieveObj in achievements) {
					Dictionary<string, object> root = (Dictionary<string, object>)achieveObj;
					Achievement achievement = new Achievement (root);
					achievementList.Add (achievement);
				}

				newAchievements [serviceName] = achievementList;
				serviceCache = SetServiceCache (serviceName, CACHE_NAME, newAchievements);

				return achievementList;
			}
		}

		/// <summary>
		/// Each element of response["unlockables"] must be a dictionary; the finished list replaces
		/// any cached one.
		/// </summary>
		private List<Unlockable> GetUnlockablesListWithResponse (Dictionary<string, object> response)
		{
			List<Unlockable> unlockableList = new List<Unlockable> ();

			List<object> unlockables = (List<object>)response ["unlockables"];
			foreach (object unlockableObj in unlockables) {
				Dictionary<string, object> root = (Dictionary<string, object>)unlockableObj;
				Unlockable unlockable = new Unlockable (root);
				unlockableList.Add (unlockable);
			}

			cache [UNLOCKABLES_CACHE_NAME] = unlockableList;
			return unlockableList;
		}

		private string GetObjectTypeString (object obj)
		{
			string typeName = obj.GetType ().Name.ToLower ();
			return typeName;
		}

		/// <summary>
		/// Returns null, not an empty list, when nothing is stored for the service.
		/// </summary>
		private List<Achievements> GetAchievementsForService (string serviceName)
		{
			return achievementsListDictionary.ContainsKey (serviceName) ? achievementsListDictionary [serviceName] : null;
		}

		private List<Achievements> GetAchievementsList ()
		{
			string serviceName = EvreNex.service.name;
			return this.GetAchievementsForService (serviceName);
		}

		private void SerAchievementsList (List<Achievements> achievementsList)
		{
			string serviceName = EvreNex.service.name;
			achievementsListDictionary [serviceName] = achievementsList;
		}

		/// <summary>
		/// Creates the sub-cache on first use with both achievement keys, so callers can index
		/// either key without a missing-key check.
		/// </summary>
		private Dictionary<string, object> GetServiceCache (string serviceName)
		{
			if (!cache.ContainsKey (serviceName) || (cache [serviceName] == null)) {
				cache [serviceName] = new Dictionary<string, object> () { 
					{ CACHE_NAME, new Dictionary<string, List<Achievement>> () },
					{ CACHE_PARENT_NAME, new Dictionary<string, object> () }
				};
			}
			return (Dictionary<string, object>)cache [serviceName];
		}

		/// <summary>
		/// Creates the sub-cache lazily in the same way as GetServiceCache, then overwrites one key
		/// and returns the sub-cache.
		/// </summary>
		private Dictionary<string, object> SetServiceCache (string serviceName, string key, object value)
		{
			if (!cache.ContainsKey (serviceName) || (cache [serviceName] == null)) {
				cache [serviceName] = new Dictionary<string, object> () { 
					{ CACHE_NAME, new Dictionary<string, List<Achievement>> () },
					{ CACHE_PARENT_NAME, new Dictionary<string, object> () }
				};
			}
			((Dictionary<string, object>)cache [serviceName]) [key] = value;
			return (Dictionary<string, object>)cache [serviceName];
		}
	}
}
