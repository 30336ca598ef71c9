/*
 * Tests EvreNex.temporaryStorage by writing a value and reading it straight back. It covers a
 * score per grouping, an achievement progress per identifier, and a dictionary per identifier,
 * including a null identifier. If a store call throws EvreNexException, the test reports FAILED
 * and returns, so each fetch runs only after a successful write. The constructor clears the stored
 * prefs first, so no fetch can pass on a value left by an earlier run. Results go under spec id
 * "TemporaryStorage".
 */
using System.Collections.Generic;
using UnityEngine;

namespace GAPI
{
	[GAPITestSpec (id = "TemporaryStorage", description = "TemporaryStorage Spec")]
	public class TemporaryStorageSpec
	{
		
		/// <summary>
		/// Runs once per instance before any of its tests; tests run on the same instance still see
		/// what earlier ones stored.
		/// </summary>
		public TemporaryStorageSpec () {
			// clear an prefs data
			EvreNex.temporaryStorage.ClearPrefsObject();
		}
		
		
		[GAPITest (id = "01", description = "Should be able to store and fetch temp user score")]
		public void TestStoreAndFetchTempScore (GAPITestRunner testRunner) {
			string grouping = "grouping_id";
			float highscore = 400.0f;
			
			try {
				EvreNex.temporaryStorage.StoreTempUserScore(grouping, highscore);
			} catch (EvreNexException e) {
				Debug.Log ("EvreNexException caught with message: " + e.Message);
				testRunner.TestComplete("TemporaryStorage", "01", GAPITestStatus.FAILED);
				return;
			}
			
			float result = EvreNex.temporaryStorage.FetchTempUserScore(grouping);
			
			// Exact float comparison: 400.0f must come back unchanged, so for example 399.99f
			// would report FAILED.
			if(result == highscore) {
				testRunner.TestComplete("TemporaryStorage", "01", GAPITestStatus.PASSED);
			} else {
				testRunner.TestComplete("TemporaryStorage", "01", GAPITestStatus.FAILED);
			}
		}
		
		
		[GAPITest (id = "02", description = "Should store and fetch a temp user achievement")]
		public void TestStoreAndFetchTempAchievement (GAPITestRunner testRunner) {
			string identifier = "identifier";
			float progress = 10.0f;
			
			try {
				EvreNex.temporaryStorage.StoreTempAchievement(identifier, progress);
			} catch (EvreNexException e) {
				Debug.Log ("EvreNexException caught with message: " + e.Message);
				testRunner.TestComplete("TemporaryStorage", "02", GAPITestStatus.FAILED);
				return;
			}
			
			float result = EvreNex.temporaryStorage.FetchTempAchievement(identifier);
			
			// Same exact comparison, here against the 10.0f progress just stored.
			if(result == progress) {
				testRunner.TestComplete("TemporaryStorage", "02", GAPITestStatus.PASSED);
			} else {
				testRunner.TestComplete("TemporaryStorage", "02", GAPITestStatus.FAILED);
			}
		}
		
		
		[GAPITest (id = "03", description = "Should store and fetch a temp data object")]
		public void TestStoreAndFetchTempDataObject (GAPITestRunner testRunner) {
			Dictionary<string, object> data = new Dictionary<string, object> ();
			data.Add("test", "data");
			string identifier = "identifier";
			
			try {
				// StoreTempData takes the data first and the identifier second, the reverse of the
				// score and achievement calls, which take the key first.
				EvreNex.temporaryStorage.StoreTempData(data, identifier);
			} catch (EvreNexException e) {
				Debug.Log ("EvreNexException caught with message: " + e.Message);
				testRunner.TestComplete("TemporaryStorage", "03", GAPITestStatus.FAILED);
				return;
			}
			
			Dictionary<string, object> result = EvreNex.temporaryStorage.FetchTempData(identifier);
			
			// The fetched value is cast back to string, so "data" has to come back as a string for
			// the comparison to pass.
			if(result != null && result.ContainsKey("test") && (string)result["test"] == "data") {
				testRunner.TestComplete("TemporaryStorage", "03", GAPITestStatus.PASSED);
			} else {
				testRunner.TestComplete("TemporaryStorage", "03", GAPITestStatus.FAILED);
			}
		}
		
		
		[GAPITest (id = "04", description = "Should store and fetch a temp data object with a null id")]
		public void TestStoreAndFetchTempDataObjectWithNullID (GAPITestRunner testRunner) {
			Dictionary<string, object> data = new Dictionary<string, object> ();
			data.Add("foo", "bar");
			// The null identifier goes to both the store and the fetch, so the test passes only if
			// data written under null can be read back with null.
			string identifier = null;
			
			try {
				EvreNex.temporaryStorage.StoreTempData(data, identifier);
			} catch (EvreNexException e) {
				Debug.Log ("EvreNexException caught with message: " + e.Message);
				testRunner.TestComplete("TemporaryStorage", "04", GAPITestStatus.FAILED);
				return;
			}
			
			Dictionary<string, object> result = EvreNex.temporaryStorage.FetchTempData(null);
			
			if(result != null && result.ContainsKey("foo") && (string)result["foo"] == "bar") {
				testRunner.TestComplete("TemporaryStorage", "04", GAPITestStatus.PASSED);
			} else {
				testRunner.TestComplete("TemporaryStorage", "04", GAPITestStatus.FAILED);
			}
		}
		
	}

}
