/*
 * Caches scores, achievements, user data and named resources locally in a single PlayerPrefs
 * entry, stored as JSON together with a creation time. The public Store and Fetch pairs map onto
 * private getters and setters. All of these go through GetPrefsObjectValue and
 * SavePrefsObjectValue, which first check the timeout and wipe the whole cache once it has
 * expired. Saving converts IGAPISerializable objects to dictionaries, and DeserializeObject turns
 * dictionaries carrying a gapiType key back into objects. Getters hand back newly built objects,
 * and passing a null key to a Store method clears that category instead of storing.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

namespace GAPI
{	
	public class TemporaryStorage : MonoBehaviour
	{
		/// <summary>
		/// Minutes the cache lives after its creation time; 0 turns off expiry in
		/// CheckPrefsObjectsAreValid.
		/// </summary>
		private float tempStorageTimeoutInMins = 30;	
		/// <summary>
		/// The one PlayerPrefs key that holds the entire cache as a single JSON string.
		/// </summary>
		private static string GAPI_PREFS_KEY = "GAPI_PREFS";
		private static string SHARED_ACHIEVEMENTS = "ACHIEVEMENT_ALL";
		/// <summary>
		/// Score and resource keys append the grouping or label; for example, grouping "daily" is
		/// stored under "SCORE_daily".
		/// </summary>
		private static string SHARED_SCORE_PREFIX = "SCORE_";
		private static string SHARED_RESOURCE_ID = "RESOURCE";
		private static string SHARED_USER_RESOURCE_ID = "USER";
		
		public void StoreTempUserScore(string grouping, float score) {
			// A null grouping clears user storage rather than any score.
			if (grouping == null) {
				ClearTemporaryUserStorage();
				return;
			}
			HighscoresEntry highscores = new HighscoresEntry(score, grouping);
			StoreTemporaryHighscore(highscores);
		}
		
		public float FetchTempUserScore(string grouping) {
			HighscoresEntry highscores = GetTemporaryHighscore(grouping);
			if (highscores == null) {
				// A missing or expired entry reads as 0, the same as a stored score of 0.
				return 0;
			}
			return highscores.highscore;
		}
		
		public void StoreTempAchievement(string id, float progress) {
			if (id == null) {
				ClearTemporaryAchievements();
				return;
			}
			Dictionary<string, object> dict = new Dictionary<string, object> {
				{"unlockableId", id},
				{"progress", progress},
				{"unlocked", progress == 100.0f }
			};
			Achievement achievement = new Achievement(dict);
			StoreTemporaryAchievement(achievement);
		}
		
		public float FetchTempAchievement(string id) {
			Achievement achievement = GetTemporaryAchievement(id);
			if (achievement == null) {
				return 0;
			}
			return achievement.progress;
		}
		
		public void StoreTempData(Dictionary<string, object> data, string id) {
			// Four cases by nullness: null data with an id clears that resource, both null clears
			// user storage, data without an id saves user storage, and both set saves a resource.
			if (data == null && id != null) {
				ClearTemporaryResource(id);
			} else if (data == null && id == null) {
				ClearTemporaryUserStorage();
			} else if (id == null) {
				UserStorageEntry userdata = new UserStorageEntry(data);
				StoreTemporaryUserStorage(userdata);
			} else {
				ResourceEntry gameData = new ResourceEntry(data, id);
				StoreTemporaryResource(gameData);
			}
		}
		
		public Dictionary<string, object> FetchTempData(string id) {
			if (id == null) {
				UserStorageEntry userData = GetTemporaryUserStorage();
				return userData == null ? null : userData.data;
			}
			ResourceEntry gameData2 = GetTemporaryResource(id);
			return gameData2 == null ? null : gameData2.data;
		}
		
		public void EvreNexLocalTimeout(float time) {
			SetEvreNexLocalTimeout(time);
		}

		/// <summary>
		/// The new timeout takes effect at the next cache access and is measured from the stored
		/// creation time, not from this call.
		/// </summary>
		private void SetEvreNexLocalTimeout(float tempStorageTimeoutInMins) {
			this.tempStorageTimeoutInMins = tempStorageTimeoutInMins;
		}
		
		private Achievement GetTemporaryAchievement(string achievementName) {
			object achievementObj = GetPrefsObjectValue(SHARED_ACHIEVEMENTS);
			// All achievements are kept together as one dictionary keyed by unlockableId under
			// SHARED_ACHIEVEMENTS.
			Dictionary<string, object> achievements = (Dictionary<string, object>) achievementObj;
			if (achievements == null || achievements.ContainsKey(achievementName) == false) {
				return null;
			}
			Achievement a = (Achievement) achievements[achievementName];
			// Copies the three fields into a new Achievement.
			Dictionary<string, object> dict = new Dictionary<string, object> {
				{"unlockableId", a.unlockableId},
				{"progress", a.progress},
				{"unlocked", a.unlocked}
			};
			Achievement b = new Achievement(dict);
			return b;
		}
		
		private Achievement[] GetTemporaryAchievements() {
			List<Achievement> all = new List<Achievement>();
			Dictionary<string, Achievement> achievements = (Dictionary<string, Achievement>) GetPrefsObjectValue(SHARED_ACHIEVEMENTS);
			if (achievements != null) {
				foreach (string key in achievements.Keys) {
					Achievement a = achievements[key];
					all.Add(new Achievement(new Dictionary<string, object> {
						{"unlockableId", a.unlockableId},
						{"progress", a.progress},
						{"unlocked", a.unlocked}
					}));	
				}
			}
			return all.ToArray();
		}
		
		private HighscoresEntry GetTemporaryHighscore(string grouping) {
			object hsObj = GetPrefsObjectValue(SHARED_SCORE_PREFIX + grouping);
			if (hsObj == null) {
				return null;
			}
			HighscoresEntry hs = (HighscoresEntry) hsObj;
			// Copies the entry through ConvertToDictionary and InitParams into a new entry.
			HighscoresEntry entry = new HighscoresEntry(0f, string.Empty);	
			entry.InitParams(hs.ConvertToDictionary());
			return entry;
		}
		
		private ResourceEntry GetTemporaryResource(string name) {
			object gdObj = GetPrefsObjectValue(SHARED_RESOURCE_ID + name);
			if (gdObj == null) {
				return null;
			}
			ResourceEntry gd = (ResourceEntry) gdObj;
			// The copy shares the same data dictionary as the deserialized entry.
			ResourceEntry gameData = new ResourceEntry(new Dictionary<string, object>(), string.Empty) {
				data = gd.data,
				label = gd.label,
				id = gd.id
			};
			return gameData;
		}
		
		
		private UserStorageEntry GetTemporaryUserStorage() {
			object udObj = GetPrefsObjectValue(SHARED_USER_RESOURCE_ID);
			if (udObj == null) {
				return null;
			}
			UserStorageEntry ud = (UserStorageEntry) udObj;
			UserStorageEntry userData = new UserStorageEntry(ud.data);
			return userData;
		}
		
		private void ClearTemporaryAchievements() {
			// Stores null under the key, which GetPrefsObjectValue then returns as null.
			SavePrefsObjectValue(SHARED_ACHIEVEMENTS, null);
		}
		
		private void ClearTemporaryHighscore(string grouping) {
			SavePrefsObjectValue(SHARED_SCORE_PREFIX + grouping, null);
		}
		
		private void ClearTemporaryResource(string name) {
			SavePrefsObjectValue(SHARED_RESOURCE_ID + name, null);
		}
		
		private void ClearTemporaryUserStorage() {
			SavePrefsObjectValue(SHARED_USER_RESOURCE_ID, null);
		}
		
		private void StoreTemporaryAchievement(Achievement achievement) {
			object achievementObj = GetPrefsObjectValue(SHARED_ACHIEVEMENTS);
			Dictionary<string, object> achievements = (Dictionary<string, object>) achievementObj;
			if (achievements == null) {
				achievements = new Dictionary<string, object>();
			}
			// Overwrites any earlier progress for the same id, then writes the whole map back.
			achievements[achievement.unlockableId] = achievement;
			SavePrefsObjectValue(SHARED_ACHIEVEMENTS, achievements);
		}
		
		private void StoreTemporaryHighscore(HighscoresEntry entry) {
			// Each grouping has its own key, so storing one score leaves the others untouched.
			SavePrefsObjectValue(SHARED_SCORE_PREFIX + entry.grouping, entry);
		}
		
		private void StoreTemporaryResource(ResourceEntry entry) {
			SavePrefsObjectValue(SHARED_RESOURCE_ID + entry.label, entry);
		}
		
		private void StoreTemporaryUserStorage(UserStorageEntry entry) {
			SavePrefsObjectValue(SHARED_USER_RESOURCE_ID, entry);
		}
		
		private object GetPrefsObjectValue(string key) {
			
			// An expired or missing cache is replaced with an empty one before reading, so expired
			// values are not returned.
			if (CheckPrefsObjectsAreValid() == false) {
				ClearPrefsObject();	
			}
			
			GAPIPrefsObject prefsObject = LoadPrefsObject();
			
			if (prefsObject == null || prefsObject.prefs.ContainsKey(key) == false) {
				return null;
			}
			
			// Stored values are plain JSON structures; DeserializeObject rebuilds tagged
			// dictionaries into objects.
			return DeserializeObject(prefsObject.prefs[key]);
		}
		
		private object DeserializeObject(object value) {
			
			// Lists are rewritten in place, element by element.
			if (isList(value)) {
				List<object> valueList = (List<object>) value;
				for (int i = 0; i < valueList.Count; i++) {
					object item = valueList[i];
					item = DeserializeObject(item);
					valueList[i] = item;
				}
				value = valueList;
			}
			else if (isDictionary(value)) {
				Dictionary<string, object> dictionary = (Dictionary<string, object>)value;
				// A gapiType key marks a serialized object; an unrecognised gapiType leaves the
				// dictionary unchanged.
				if (((Dictionary<string, object>)value).ContainsKey("gapiType") == true) {
					string gapiType = (string)dictionary["gapiType"];
					switch(gapiType) {
						case "achievement":
							Achievement achievement = new Achievement();
							achievement.LoadFromDictionary(dictionary);
							value = achievement;
							break;
						case "highscore":
							HighscoresEntry highscore = new HighscoresEntry();
							highscore.LoadFromDictionary(dictionary);
							value = highscore;
							break;
						case "userstorage":
							UserStorageEntry userStorage = new UserStorageEntry();
							userStorage.LoadFromDictionary(dictionary);
							value = userStorage;
							break;
						case "resource":
							ResourceEntry resource = new ResourceEntry();
							resource.LoadFromDictionary(dictionary);
							value = resource;
							break;
					}
				}
				else {
					// Untagged dictionaries are copied, with each value deserialized recursively.
					Dictionary<string,object> deserializedDictionary = new Dictionary<string, object>();
					foreach (string key in dictionary.Keys) {
						object item = dictionary[key];
						deserializedDictionary[key] = DeserializeObject(item);						
					}
					value = deserializedDictionary;
				}
			}
			
			return value;
		}
		
		private void SavePrefsObjectValue(string key, object value) {
			
			if (CheckPrefsObjectsAreValid() == false) {
				ClearPrefsObject();	
			}	
			
			GAPIPrefsObject prefsObject = LoadPrefsObject();
			if (prefsObject == null) {
				prefsObject = new GAPIPrefsObject();	
			}
			
			// Lists and dictionaries are walked so that nested IGAPISerializable values become
			// dictionaries that Json.Serialize can write.
			if (isList(value)) {
				List<object> valueList = (List<object>) value;
				value = SerializeObjectsInList(valueList);
			}
			else if (isDictionary(value)) {
				Dictionary<string, object> valueDict = (Dictionary<string, object>) value;
				value = SerializeObjectsInDictionary(valueDict);
			}
			else if (value is IGAPISerializable) {
				value = ((IGAPISerializable) value).ConvertToDictionary();
			}
			
			if (prefsObject.prefs.ContainsKey(key) == false) {
				prefsObject.prefs.Add(key, value);
			} else {
				prefsObject.prefs[key] = value;
			}
			
			// Each save rewrites the whole cache but keeps the loaded creation time, so saving
			// does not extend the timeout.
			SavePrefsObject(prefsObject);
		}
		
		private List<object> SerializeObjectsInList(List<object> list) {
			List<object> serializedList = new List<object>();
			// Items that are not lists, dictionaries or IGAPISerializable are not copied, so a
			// string or number inside a list does not reach the result.
			foreach (object item in list) {
				if (isList(item)) {
					List<object> itemList = (List<object>) item;
					List<object> serializedItem = SerializeObjectsInList(itemList);
					serializedList.Add(serializedItem);
				}
				else if (isDictionary(item)) {
					Dictionary<string, object> itemDict = (Dictionary<string, object>) item;
					Dictionary<string, object> serializedItem = SerializeObjectsInDictionary(itemDict);
					serializedList.Add(serializedItem);
				}
				else if (item is IGAPISerializable) {
					IGAPISerializable serializable = (IGAPISerializable) item;
					serializedList.Add(serializable.ConvertToDictionary());
				}
			}
			return serializedList;
		}
		
		private Dictionary<string, object> SerializeObjectsInDictionary(Dictionary<string, object> dictionary) {
			Dictionary<string, object> serializedDictionary = new Dictionary<string, object>();
			// As in SerializeObjectsInList, plain values such as strings or numbers are not copied
			// into the result.
			foreach (string key in dictionary.Keys) {
				object item = dictionary[key];
				if (isList(item)) {
					List<object> itemList = (List<object>) item;
					List<object> serializedItem = SerializeObjectsInList(itemList);
					serializedDictionary.Add(key, serializedItem);
				}
				else if (isDictionary(item)) {
					Dictionary<string, object> itemDict = (Dictionary<string, object>) item;
					Dictionary<string, object> serializedItem = SerializeObjectsInDictionary(itemDict);
					serializedDictionary.Add(key, serializedItem);
				}
				else if (item is IGAPISerializable) {
					IGAPISerializable serializable = (IGAPISerializable) item;
					serializedDictionary.Add(key, serializable.ConvertToDictionary());
				} 
			}
			return serializedDictionary;
		}
		
		private bool isList(object obj) {
			if (obj == null) {
				return false;
			}
			// Matches on the lowercased full type name, so a List of any element type counts.
			string objType = obj.GetType().FullName.ToLower();
			return objType.Contains("system.collections.generic.list");
		}
		
		private bool isDictionary(object obj) {
			if (obj == null) {
				return false;
			}
			string objType = obj.GetType().FullName.ToLower();
			return objType.Contains("system.collections.generic.dictionary");
		}
		
		// Should check to see whether the temporary storage has expired
		private bool CheckPrefsObjectsAreValid() {
			
			if (PlayerPrefs.HasKey(GAPI_PREFS_KEY) == false) {
				return false;		
			}	
			
			if (tempStorageTimeoutInMins == 0) {
				return true;
			}
			
			GAPIPrefsObject prefsObject = LoadPrefsObject();
			// Both now and the stored time come from DateTimeToTimestamp on local time; with 30
			// minutes, a cache stamped at t expires once now passes t + 1800 seconds.
			double now = GAPIPrefsObject.DateTimeToTimestamp(System.DateTime.Now);
			double invalid = prefsObject.time + (tempStorageTimeoutInMins * 60);
			if (now > invalid) {
				return false;
			}	
			
			return true;
		}
		
		private void SavePrefsObject(GAPIPrefsObject prefsObject) {
			Dictionary<string, object> dict = prefsObject.ConvertToDictionary();
			string jsonText = Json.Serialize(dict);
			PlayerPrefs.SetString(GAPI_PREFS_KEY, jsonText);
		}
		
		private GAPIPrefsObject LoadPrefsObject() {
			
			// A missing key creates and saves an empty cache, so callers get an object rather than
			// null.
			if (PlayerPrefs.HasKey(GAPI_PREFS_KEY) == false)	 {
				GAPIPrefsObject newPrefsObject = new GAPIPrefsObject();
				SavePrefsObject(newPrefsObject);
				return newPrefsObject;
			}
			
			string jsonText = PlayerPrefs.GetString(GAPI_PREFS_KEY);
			
			Dictionary<string, object> dict = Json.Deserialize(jsonText) as Dictionary<string, object>;
			GAPIPrefsObject prefsObject = new GAPIPrefsObject();
			prefsObject.LoadFromDictionary(dict);
			return prefsObject;
		}
		
		public void ClearPrefsObject() {
			GAPIPrefsObject prefsObject = new GAPIPrefsObject();
			SavePrefsObject(prefsObject);
		}

		/// <summary>
		/// In-memory form of the cache: a creation timestamp in seconds plus the key/value map that
		/// is written as JSON.
		/// </summary>
		public class GAPIPrefsObject
		{
			public double time = 0;
			public Dictionary<string, object> prefs;
			
			public GAPIPrefsObject() {
				// A new object starts its expiry window at the moment it is created.
				this.time = DateTimeToTimestamp(System.DateTime.Now);
				this.prefs = new Dictionary<string, object>();
			}
			
			public Dictionary<string, object> ConvertToDictionary() {
				Dictionary<string, object> dict = new Dictionary<string, object>();
				dict.Add("time", this.time);
				dict.Add("prefs", this.prefs);
				return dict;
			}
			
			public void LoadFromDictionary(Dictionary<string, object> data) {
				this.time = (double) data["time"];
				this.prefs = (Dictionary<string, object>) data["prefs"];			
			}
			
			public static double DateTimeToTimestamp(System.DateTime dateTime)
			{
				// Seconds since the Unix epoch, with the epoch shifted to local time to match
				// DateTime.Now.
				System.TimeSpan ts = (dateTime - new System.DateTime(1970, 1, 1, 0, 0, 0, 0).ToLocalTime());
				double epoch = (double)ts.TotalSeconds;
				return epoch;
			}	
		}	

	}
}
