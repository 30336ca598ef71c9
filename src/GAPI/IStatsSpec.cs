/*
 * Tests the statistics service at EvreNex.iStats and reports each result to the runner under spec
 * id "IStats" and the test's own id. Tests 01, 03 and 04 decide and report before they return.
 * Test 02 changes the shared countername on the service, then checks it later from a timer
 * callback. That timer is kept in the class's only field.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Timers;

namespace GAPI
{
	[GAPITestSpec (id = "IStats", description = "IStats Spec")]
	public class IStatsSpec
	{
		
		/// <summary>
		/// Holds the timer that test 02 starts, so its Elapsed handler can reach and stop it;
		/// running test 02 again on the same instance replaces the reference.
		/// </summary>
		private System.Timers.Timer timer;
		
		
		[GAPITest (id = "01", description = "Send stats with minimum variables")]
		public void TestSendWithMinimum (GAPITestRunner testRunner) {
			// Passes as soon as ActionEvent returns without throwing; the empty dictionary is the
			// smallest set of additional params, and no reply is awaited.
			EvreNex.iStats.ActionEvent("testActionType", "testActionName", new Dictionary<string, object> ());
			testRunner.TestComplete("IStats", "01", GAPITestStatus.PASSED);
		}
		
		
		[GAPITest (id = "02", description = "Set countername")]
		public void TestSetCountername (GAPITestRunner testRunner) { 
			string originalCountername = EvreNex.iStats.Countername;
			
			EvreNex.iStats.Countername = "something.different";
			
			// because the countername is set then perforce an update,
			// need to wait for the call back to come back in order
			// to test that the setter method has correctly set the value
			timer = new System.Timers.Timer (2000);
			timer.Elapsed += (object source, ElapsedEventArgs e) => {
				// Stopping first keeps the timer, which resets itself by default, from raising
				// Elapsed again and reporting test 02 a second time.
				timer.Stop ();
				timer.Enabled = false;
				
				string counterNameAfterUpdate = EvreNex.iStats.Countername;
				
				// Both conditions must hold, so if the countername was already
				// "something.different" before the set, the first comparison fails the test.
				if (counterNameAfterUpdate != originalCountername &&
						counterNameAfterUpdate == "something.different") {
					testRunner.TestComplete ("IStats", "02", GAPITestStatus.PASSED);
				} else {
					testRunner.TestComplete ("IStats", "02", GAPITestStatus.FAILED);
				}
				
			};
			timer.Interval = 1000;
			timer.Enabled = true;
			
		}
		
		
		[GAPITest (id = "03", description = "Get countername")]
		public void TestGetCountername (GAPITestRunner testRunner) { 
			string countername = EvreNex.iStats.Countername;
			
			if(countername != null && countername != string.Empty) {
				testRunner.TestComplete("IStats", "03", GAPITestStatus.PASSED);
			} else {
				testRunner.TestComplete("IStats", "03", GAPITestStatus.FAILED);
			}
		}
		
		
		[GAPITest (id = "04", description = "Application name, game name and game version are added to additional params")]
		public void TestPrepareAdditionalParams (GAPITestRunner testRunner) {
			Dictionary<string, object> preliminaryParams = new Dictionary<string, object> ();
			
			// Called with an empty dictionary, so every key checked below must have been added by
			// PrepareAdditionalParams itself.
			Dictionary<string, object> finalParams = EvreNex.iStats.PrepareAdditionalParams(preliminaryParams);
			
			// A missing key fails the test.
			if(finalParams != null && finalParams.Count > 0 && finalParams.ContainsKey("app_name") &&
					(string)finalParams["app_name"] == "gapi_dev" && finalParams.ContainsKey("game_name") &&
					(string)finalParams["game_name"] == "GAPI Dev" && finalParams.ContainsKey("game_version") &&
					(string)finalParams["game_version"] == "1.0") {
				testRunner.TestComplete("IStats", "04", GAPITestStatus.PASSED);
			} else {
				testRunner.TestComplete("IStats", "04", GAPITestStatus.FAILED);
			}
			
			return;
		}
	}

}
