/*
 * Runs achievement tests against EvreNex.achievements, and each test reports to the runner from a
 * success or an error handler. Results arrive asynchronously, so a test finishes only when one of
 * its handlers calls TestComplete. Tests 02 and 03 set progress on unlockables 27560 to 27563, and
 * test 04 expects exactly those values back, so it relies on them having run first. Tests 05 and
 * 06 exercise the parent variants.
 */
using System.Collections.Generic;
using MiniJSON;

namespace GAPI
{
	/// <summary>
	/// This spec id is repeated as a literal in every TestComplete call below and must stay in step
	/// with it.
	/// </summary>
	[GAPITestSpec(id="AchievementsSpec", description="Achievements Spec")]
	public class AchievementsSpec
	{
		public AchievementsSpec()
		{

		}

		[GAPITest(id="01", description="Should get unlockables")]
		public void TestGetUnlockables( GAPITestRunner testRunner )
		{
			// Only title and description are filled in because ContainsUnlockable compares just
			// those two fields.
			Dictionary<string, object> details = new Dictionary<string, object>();
			details.Add("title", "Regular Unlockable Test 1");
			details.Add("description", "A test for a regular unlockable - The first");
			Unlockable testRegularUnlockable = new Unlockable(details);

			// A new dictionary is needed here, because calling Add with a key already present in
			// the first one would throw.
			details = new Dictionary<string, object>();
			details.Add("title", "Secret Unlockable Test 1");
			details.Add("description", "A test for a secret unlockable - The first");
			Unlockable testSecretUnlockable = new Unlockable(details);

			GAPIAchievementsHandler successHandler = delegate( object list )
			{
				List<Unlockable> unlockables = (List<Unlockable>)list;
				// Passes only if both the regular and the secret unlockable appear in the list;
				// the cast assumes the result is a List<Unlockable>.
				if (ContainsUnlockable(unlockables, testRegularUnlockable) && ContainsUnlockable(unlockables, testSecretUnlockable)) {
					testRunner.TestComplete("AchievementsSpec", "01", GAPITestStatus.PASSED);
				} else {
					testRunner.TestComplete("AchievementsSpec", "01", GAPITestStatus.FAILED);
				}
			};
			GAPICompleteHandler errorHandler = delegate()
			{
				testRunner.TestComplete("AchievementsSpec", "01", GAPITestStatus.FAILED);
			};

			EvreNex.achievements.GetUnlockables( successHandler, errorHandler );
		}
		
		[GAPITest(id="02", description="Should set an achievement")]
		public void TestSetAchievement( GAPITestRunner testRunner )
		{
			GAPICompleteHandler successHandler = delegate()
			{
				testRunner.TestComplete("AchievementsSpec", "02", GAPITestStatus.PASSED);
			};
			GAPICompleteHandler errorHandler = delegate()
			{
				testRunner.TestComplete("AchievementsSpec", "02", GAPITestStatus.FAILED);
			};
			
			// Sets progress 10 on 27560, which is the progress test 04 expects for that entry.
			EvreNex.achievements.SetAchievement( successHandler, errorHandler, "27560", 10.0f, false );
		}
		
		[GAPITest(id="03", description="Should set multiple achievements")]
		public void TestSetAchievements( GAPITestRunner testRunner )
		{
			GAPICompleteHandler successHandler = delegate()
			{
				testRunner.TestComplete("AchievementsSpec", "03", GAPITestStatus.PASSED);
			};
			GAPICompleteHandler errorHandler = delegate()
			{
				testRunner.TestComplete("AchievementsSpec", "03", GAPITestStatus.FAILED);
			};

			string[] ids = new string[]{"27561", "27562", "27563"};
			float[] values = new float[]{20, 30, 40};
			// A new bool array starts all false, so none of the three entries is flagged; the
			// arrays pair up by index, so 27562 gets 30.
			bool[] flags = new bool[3];

			EvreNex.achievements.SetAchievements( successHandler, errorHandler, ids, values, flags );
		}
			
		[GAPITest(id="04", description="Should get achievements")]
		public void TestGetAchievements( GAPITestRunner testRunner )
		{
			// Mirrors the state left by tests 02 and 03: progress 10, 20, 30 and 40 for ids 27560
			// to 27563, all still locked.
			List<Achievement> expectedResult = new List<Achievement>();

			expectedResult.Add(new Achievement(new Dictionary<string, object>() {
				{"name", null},
				{"title", "Regular Unlockable Test 1"},
				{"description", "A test for a regular unlockable - The first"},
				{"pointsValue", 10},
				{"serviceId", ""},
				{"progress", 10},
				{"unlocked", false},
				{"unlockableId", "27560"}
			}));

			expectedResult.Add(new Achievement(new Dictionary<string, object>() {
				{"name", null},
				{"title", "Regular Unlockable Test 2"},
				{"description", "A test for a regular unlockable - The second"},
				{"pointsValue", 20},
				{"serviceId", ""},
				{"progress", 20},
				{"unlocked", false},
				{"unlockableId", "27561"}
			}));

			expectedResult.Add(new Achievement(new Dictionary<string, object>() {
				{"name", null},
				{"title", "Secret Unlockable Test 1"},
				{"description", "A test for a secret unlockable - The first"},
				{"pointsValue", 10},
				{"serviceId", ""},
				{"progress", 30},
				{"unlocked", false},
				{"unlockableId", "27562"}
			}));

			expectedResult.Add(new Achievement(new Dictionary<string, object>() {
				{"name", null},
				{"title", "Secret Unlockable Test 2"},
				{"description", "A test for a secret unlockable - The second"},
				{"pointsValue", 20},
				{"serviceId", ""},
				{"progress", 40},
				{"unlocked", false},
				{"unlockableId", "27563"}
			}));
			
			GAPIAchievementsHandler successHandler = delegate( object list )
			{
				List<Achievement> result = (List<Achievement>)list;

				// Comparing the JSON text makes the check order-sensitive, so the returned list
				// must hold the same entries in the same order with identical field values.
				string actual = Json.Serialize(result);
				string expected = Json.Serialize(expectedResult);

				if (actual == expected) {
					testRunner.TestComplete("AchievementsSpec", "04", GAPITestStatus.PASSED);
				} else {
					testRunner.TestComplete("AchievementsSpec", "04", GAPITestStatus.FAILED);
				}
			};
			GAPICompleteHandler errorHandler = delegate()
			{
				testRunner.TestComplete("AchievementsSpec", "04", GAPITestStatus.FAILED);
			};
			
			// Passes an empty source, unlike test 06, which passes "parent".
			EvreNex.achievements.GetAchievements( successHandler, errorHandler, string.Empty );
		}
		
		[GAPITest(id="05", description="Should set a parent achievement")]
		public void TestSetParentAchievement( GAPITestRunner testRunner )
		{
			GAPICompleteHandler successHandler = delegate()
			{
				testRunner.TestComplete("AchievementsSpec", "05", GAPITestStatus.PASSED);
			};
			GAPICompleteHandler errorHandler = delegate()
			{
				testRunner.TestComplete("AchievementsSpec", "05", GAPITestStatus.FAILED);
			};
			
			// Targets unlockable 43390 through an EvreNexService built here with the name
			// "evrenex" and a key string.
			EvreNex.achievements.SetParentAchievement( successHandler, errorHandler, "43390", 10.0f, false, new EvreNexService( "evrenex", "YOUR_SERVICE_KEY" ) );
		}

		[GAPITest(id="06", description="Should get parent achievements")]
		public void TestGetParentAchievements( GAPITestRunner testRunner )
		{
			GAPIAchievementsHandler successHandler = delegate( object list )
			{
				// Any non-null result passes, including an empty list, because its contents are
				// not inspected.
				if( list != null ) {
					testRunner.TestComplete("AchievementsSpec", "06", GAPITestStatus.PASSED);
				} else {
					testRunner.TestComplete("AchievementsSpec", "06", GAPITestStatus.FAILED);
				}
			};
			GAPICompleteHandler errorHandler = delegate()
			{
				testRunner.TestComplete("AchievementsSpec", "06", GAPITestStatus.FAILED);
			};
			
			EvreNex.achievements.GetAchievements( successHandler, errorHandler, "parent" );
		}

		/// <summary>
		/// Linear search that matches on title and description only, so ids and other fields are
		/// ignored; an empty list returns false.
		/// </summary>
		private bool ContainsUnlockable(List<Unlockable> unlockables, Unlockable unlockable) {
			foreach (Unlockable unlockableListItem in unlockables) {
				if (unlockableListItem.title == unlockable.title && unlockableListItem.description == unlockable.description) {
					return true;
				}
			}
			return false;
		}
	}
}
