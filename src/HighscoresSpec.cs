/*
 * Tests the highscores service at EvreNex.highscores and its entry types, reporting under spec id
 * "Highscores". Tests 01 to 05 are asynchronous: each passes a completion delegate and an error
 * delegate. The get tests inspect the dictionary handed back, which must map "grouping1" to a
 * List<GAPI.HighscoresEntry>. The values they check, 300f and "team1", are the ones tests 01 and
 * 03 write, so the reads pass only against data matching those writes. Tests 06 to 11 make no
 * service call; they build entries and count how many invalid ones make a constructor or Validate
 * throw GAPI.EvreNexException.
 */
using System.Collections.Generic;
using UnityEngine;

[GAPITestSpec (id = "Highscores", description = "Highscores Spec")]
public class HighscoresSpec {
	
	[GAPITest (id = "01", description = "Set a user score")]
	public void TestSetUserScore (GAPITestRunner testRunner) {
		// This delegate takes no arguments, so reaching it is the whole pass condition; the stored
		// value itself is checked by test 02.
		GAPI.GAPICompleteHandler complete = delegate {
			testRunner.TestComplete("Highscores", "01", GAPITestStatus.PASSED);
		};
		
		GAPI.GAPICompleteHandler error = delegate {
			testRunner.TestComplete("Highscores", "01", GAPITestStatus.FAILED);
		};
		
		// groupings and scores are passed side by side, so index 0 sends 300f for "grouping1".
		string[] groupings = { "grouping1" };
		float[] scores = { 300f };
		Dictionary<string, object> additionals = new Dictionary<string, object>();
		
		GAPI.EvreNex.highscores.SetUserScore(complete, error, groupings, scores, additionals);
	}
	
	
	[GAPITest (id = "02", description = "Get a user score")]
	public void TestGetUserScore (GAPITestRunner testRunner) {
		// The nested checks fail the test at the first problem, in this order: null data, no
		// "grouping1" key, a value of another type, an empty list, then a first entry whose score
		// is not exactly 300f.
		GAPI.GAPIHighscoresCompleteHandler complete = delegate(Dictionary<string, object> data) {
			if(data == null) {
				testRunner.TestComplete("Highscores", "02", GAPITestStatus.FAILED);
			} else {
				if(!data.ContainsKey("grouping1")) { 
					testRunner.TestComplete("Highscores", "02", GAPITestStatus.FAILED);
				} else {
					// The type test guards the cast on the next line; without it a value of
					// another type would throw InvalidCastException inside this callback.
					if(!(data["grouping1"] is List<GAPI.HighscoresEntry>)) {
						testRunner.TestComplete("Highscores", "02", GAPITestStatus.FAILED);
					} else {
						
						List<GAPI.HighscoresEntry> highscores = (List<GAPI.HighscoresEntry>)data["grouping1"];
						if(highscores.Count > 0) {
							// Only the first entry of the list is checked; any further entries are
							// ignored.
							GAPI.HighscoresEntry entry = highscores[0];
							if(entry.highscore != 300f) {
								testRunner.TestComplete("Highscores", "02", GAPITestStatus.FAILED);
							} else {
								testRunner.TestComplete("Highscores", "02", GAPITestStatus.PASSED);
							}
						} else {
							testRunner.TestComplete("Highscores", "02", GAPITestStatus.FAILED);
						}
					}
				}
			}
		};
		
		GAPI.GAPICompleteHandler error = delegate {
			testRunner.TestComplete("Highscores", "02", GAPITestStatus.FAILED);
		};
		
		string[] groupings = { "grouping1" };
		string along = "children";
		
		GAPI.EvreNex.highscores.GetUserScore(complete, error, groupings, along);
	}
	
	
	[GAPITest (id = "03", description = "Set a team score")]
	public void TestSetTeamScore (GAPITestRunner testRunner) {
		GAPI.GAPICompleteHandler complete = delegate {
			testRunner.TestComplete("Highscores", "03", GAPITestStatus.PASSED);
		};
		
		GAPI.GAPICompleteHandler error = delegate {
			testRunner.TestComplete("Highscores", "03", GAPITestStatus.FAILED);
		};
		
		// Same grouping and score as test 01, written for team "team1"; test 04 reads these values
		// back.
		string[] groupings = { "grouping1" };
		float[] scores = { 300f };
		Dictionary<string, object> additionals = new Dictionary<string, object>();
		string team = "team1";
		
		// SetTeamScore takes the same first five arguments as SetUserScore, followed by the team
		// name.
		GAPI.EvreNex.highscores.SetTeamScore(complete, error, groupings, scores, additionals, team);
	}
	
	
	[GAPITest (id = "04", description = "Get a team score")]
	public void TestGetTeamScore (GAPITestRunner testRunner) {
		GAPI.GAPIHighscoresCompleteHandler complete = delegate(Dictionary<string, object> data) {
			if(data == null) {
				testRunner.TestComplete("Highscores", "04", GAPITestStatus.FAILED);
			} else {
				if(!data.ContainsKey("grouping1")) { 
					testRunner.TestComplete("Highscores", "04", GAPITestStatus.FAILED);
				} else {
					if(!(data["grouping1"] is List<GAPI.HighscoresEntry>)) {
						testRunner.TestComplete("Highscores", "04", GAPITestStatus.FAILED);
					} else {
						
						List<GAPI.HighscoresEntry> highscores = (List<GAPI.HighscoresEntry>)data["grouping1"];
						if(highscores.Count > 0) {
							GAPI.HighscoresEntry entry = highscores[0];
							// Validate throws EvreNexException on a bad entry, which fails the test.
							try {
								entry.Validate();
							} catch (GAPI.EvreNexException e) {
								Debug.Log ("EvreNexException caught with message: " + e.Message);
								testRunner.TestComplete("Highscores", "04", GAPITestStatus.FAILED);
								return;
							}
							
							// After Validate succeeds, the entry must carry exactly 300f, and the
							// team name is checked in its user field.
							if(entry.highscore != 300f) {
								testRunner.TestComplete("Highscores", "04", GAPITestStatus.FAILED);
							} else if(entry.user != "team1") {
								testRunner.TestComplete("Highscores", "04", GAPITestStatus.FAILED);
							} else {
								testRunner.TestComplete("Highscores", "04", GAPITestStatus.PASSED);
							}
						} else {
							testRunner.TestComplete("Highscores", "04", GAPITestStatus.FAILED);
						}
					}
				}
			}
		};
		
		GAPI.GAPICompleteHandler error = delegate {
			testRunner.TestComplete("Highscores", "04", GAPITestStatus.FAILED);
		};
		
		string[] groupings = { "grouping1" };
		string[] teams = { "team1" };
		
		// GetTeamScore takes the teams before the groupings, the reverse of SetTeamScore, where
		// the groupings come first and the team last.
		GAPI.EvreNex.highscores.GetTeamScore(complete, error, teams, groupings);
	}
	
	
	[GAPITest (id = "05", description = "Get a leaderboard")]
	public void TestGetLeaderboard (GAPITestRunner testRunner) {
		GAPI.GAPIHighscoresCompleteHandler complete = delegate(Dictionary<string, object> data) {
			if(data == null) {
				testRunner.TestComplete("Highscores", "05", GAPITestStatus.FAILED);
			} else {
				if(!data.ContainsKey("grouping1")) { 
					testRunner.TestComplete("Highscores", "05", GAPITestStatus.FAILED);
				} else {
					if(!(data["grouping1"] is List<GAPI.HighscoresEntry>)) {
						testRunner.TestComplete("Highscores", "05", GAPITestStatus.FAILED);
					} else {
						
						List<GAPI.HighscoresEntry> highscoresResult = (List<GAPI.HighscoresEntry>)data["grouping1"];
						
						// Passing needs only a list under "grouping1"; an empty list also passes,
						// because no entry is inspected.
						if(highscoresResult == null) {
							testRunner.TestComplete("Highscores", "05", GAPITestStatus.FAILED);
						} else {
							testRunner.TestComplete("Highscores", "05", GAPITestStatus.PASSED);
						}
					}
				}
			}
		};
		
		GAPI.GAPICompleteHandler error = delegate {
			testRunner.TestComplete("Highscores", "05", GAPITestStatus.FAILED);
		};
		
		string[] groupings = { "grouping1" };
		// The callback never counts the returned entries, so this limit of 1 is passed through but
		// not verified here.
		int limit = 1;
		string rankBy = "rank";
		string along = "children";
		
		GAPI.EvreNex.highscores.GetLeaderboard(complete, error, groupings, limit, rankBy, along);
	}
	
	
	[GAPITest (id = "06", description = "Create valid HighscoresEntry")]
	public void TestHighscoresEntry (GAPITestRunner testRunner) {
		// The "grouping" key passed to InitParams wins over the constructor's empty grouping, as
		// it does for every entry built from a service reply.
		GAPI.HighscoresEntry validEntry = new GAPI.HighscoresEntry(0.0f, string.Empty);
		validEntry.InitParams(new Dictionary<string, object> () {
			{"highscore", 20}, // test that int is properly cast to float
			{"grouping", "Foo"}, // test that the constructor's grouping is overwritten with this one
			{"displayName", "aDisplayName"},
			{"user", "aUser"},
			{"rank", 1},
			{"updatedAt", 1}, // test that int is properly cast to float
			{"createdAt", 1}, // test that int is properly cast to float
			{"page", 1},
			{"rankOutOfDate", true},
			{"metaData", new Dictionary<string, object> ()}
		});
		
		// The four-argument constructor takes score, grouping, metadata and the compound-grouping
		// flag: here 10.0f, "Bar", empty metadata and false.
		GAPI.HighscoresEntry anotherValidEntry = new GAPI.HighscoresEntry(10.0f, "Bar", new Dictionary<string, object> (), false);

		try {
			bool success = false;
			// success is overwritten on the next line, so validEntry can fail this test only by
			// throwing; the returned value that decides the result is anotherValidEntry's.
			success = validEntry.Validate();
			success = anotherValidEntry.Validate();
			
			if(success) {
				testRunner.TestComplete("Highscores", "06", GAPITestStatus.PASSED);
			} else {
				testRunner.TestComplete("Highscores", "06", GAPITestStatus.FAILED);
			}
		} catch (GAPI.EvreNexException e) {
			Debug.Log ("EvreNexException caught with message: " + e.Message);
			testRunner.TestComplete("Highscores", "06", GAPITestStatus.FAILED);
		}
	}
	
	
	[GAPITest (id = "07", description = "Invalid HighscoresEntry throws exceptions")]
	public void TestHighscoresEntryExceptions (GAPITestRunner testRunner) {
		// The four cases each pass one bad value: a NaN score, an empty grouping, or one of the
		// two large scores, one negative and one positive, each paired with the valid groupName.
		float highscoreZero = 0.0f,
			invalidNaN = float.NaN,
			invalidMin = -2.1474836e+10f,
			invalidMax = 2.1474836e+10f;
		string groupName = "group1",
			groupNameInvalid = string.Empty;
		Dictionary<string, object> metaData = new Dictionary<string, object> ();
		bool useInCompoundGrouping = false;
		
		// numberOfTests is incremented inside each try before the entry is built, so a case also
		// counts when the constructor, not Validate, throws EvreNexException.
		int thrownExceptions = 0,
			numberOfTests = 0;
		
		// NaN
		try {
			numberOfTests += 1;
			GAPI.HighscoresEntry entryTestOne = new GAPI.HighscoresEntry(invalidNaN, groupName, metaData, useInCompoundGrouping);
			// If Validate returns instead of throwing, thrownExceptions falls behind
			// numberOfTests; for example, three throws out of four gives 3 against 4 and FAILED.
			entryTestOne.Validate();
		} catch (GAPI.EvreNexException e) {
			Debug.Log ("EvreNexException caught with message: " + e.Message);
			thrownExceptions += 1;
		}
		
		// empty groupname
		try {
			numberOfTests += 1;
			GAPI.HighscoresEntry entryTestTwo = new GAPI.HighscoresEntry(highscoreZero, groupNameInvalid, metaData, useInCompoundGrouping);
			entryTestTwo.Validate();
		} catch (GAPI.EvreNexException e) {
			Debug.Log ("EvreNexException caught with message: " + e.Message);
			thrownExceptions += 1;
		}
		
		// too high
		try {
			numberOfTests += 1;
			GAPI.HighscoresEntry entryTestThree = new GAPI.HighscoresEntry(invalidMax, groupName, metaData, useInCompoundGrouping);
			entryTestThree.Validate();
		} catch (GAPI.EvreNexException e) {
			Debug.Log ("EvreNexException caught with message: " + e.Message);
			thrownExceptions += 1;
		}
		
		// too low
		try {
			numberOfTests += 1;
			GAPI.HighscoresEntry entryTestFour = new GAPI.HighscoresEntry(invalidMin, groupName, metaData, useInCompoundGrouping);
			entryTestFour.Validate();
		} catch (GAPI.EvreNexException e) {
			Debug.Log ("EvreNexException caught with message: " + e.Message);
			thrownExceptions += 1;
		}
		
		// Passes only if every invalid case threw a EvreNexException; any other exception type
		// escapes the method without a result.
		if(thrownExceptions == numberOfTests) {
			testRunner.TestComplete("Highscores", "07", GAPITestStatus.PASSED);
		} else {
			testRunner.TestComplete("Highscores", "07", GAPITestStatus.FAILED);
		}
		
	}
	
	
	[GAPITest (id = "08", description = "Create valid HighscoresEntryList")]
	public void TestHighscoresEntryList (GAPITestRunner testRunner) {
		// The list holds one entry built with the two-argument constructor, score 10.0f and
		// grouping "Foo".
		GAPI.HighscoresEntryList validEntryList = new GAPI.HighscoresEntryList();
		validEntryList.AddEntry(new GAPI.HighscoresEntry(10.0f, "Foo"));
		
		try {
			// PASSED needs Validate both to return without throwing and to return true.
			bool success = validEntryList.Validate();
			
			if(success) {
				testRunner.TestComplete("Highscores", "08", GAPITestStatus.PASSED);
			} else {
				testRunner.TestComplete("Highscores", "08", GAPITestStatus.FAILED);
			}
		} catch (GAPI.EvreNexException e) {
			Debug.Log ("EvreNexException caught with message: " + e.Message);
			testRunner.TestComplete("Highscores", "08", GAPITestStatus.FAILED);
		}
	}
	
	
	[GAPITest (id = "09", description = "Invalid HighscoresEntryList throws exceptions")]
	public void TestHighscoresEntryListExceptions (GAPITestRunner testRunner) {
		// The cases below build HighscoresEntry objects exactly as test 07 does and use the same
		// count comparison to decide the result.
		float highscoreZero = 0.0f,
			invalidNaN = float.NaN,
			invalidMin = -2.1474836e+10f,
			invalidMax = 2.1474836e+10f;
		string groupName = "group1",
			groupNameInvalid = string.Empty;
		Dictionary<string, object> metaData = new Dictionary<string, object> ();
		bool useInCompoundGrouping = false;
		
		int thrownExceptions = 0,
			numberOfTests = 0;
		
		// NaN
		try {
			numberOfTests += 1;
			GAPI.HighscoresEntry entryTestOne = new GAPI.HighscoresEntry(invalidNaN, groupName, metaData, useInCompoundGrouping);
			entryTestOne.Validate();
		} catch (GAPI.EvreNexException e) {
			Debug.Log ("EvreNexException caught with message: " + e.Message);
			thrownExceptions += 1;
		}
		
		// empty groupname
		try {
			numberOfTests += 1;
			GAPI.HighscoresEntry entryTestTwo = new GAPI.HighscoresEntry(highscoreZero, groupNameInvalid, metaData, useInCompoundGrouping);
			entryTestTwo.Validate();
		} catch (GAPI.EvreNexException e) {
			Debug.Log ("EvreNexException caught with message: " + e.Message);
			thrownExceptions += 1;
		}
		
		// too high
		try {
			numberOfTests += 1;
			GAPI.HighscoresEntry entryTestThree = new GAPI.HighscoresEntry(invalidMax, groupName, metaData, useInCompoundGrouping);
			entryTestThree.Validate();
		} catch (GAPI.EvreNexException e) {
			Debug.Log ("EvreNexException caught with message: " + e.Message);
			thrownExceptions += 1;
		}
		
		// too low
		try {
			numberOfTests += 1;
			GAPI.HighscoresEntry entryTestFour = new GAPI.HighscoresEntry(invalidMin, groupName, metaData, useInCompoundGrouping);
			entryTestFour.Validate();
		} catch (GAPI.EvreNexException e) {
			Debug.Log ("EvreNexException caught with message: " + e.Message);
			thrownExceptions += 1;
		}
		
		if(thrownExceptions == numberOfTests) {
			testRunner.TestComplete("Highscores", "09", GAPITestStatus.PASSED);
		} else {
			testRunner.TestComplete("Highscores", "09", GAPITestStatus.FAILED);
		}
	}
	
	
	[GAPITest (id = "10", description = "Create valid HighscoresTeamEntry")]
	public void TestHighscoresTeamEntry (GAPITestRunner testRunner) {
		// Valid input for the team entry: two scores, one team name and two groupings.
		float[] scores = { 10.0f, 20.0f, };
		string team = "aTeam";
		string[] groupings = { "Foo", "Bar" };
		
		GAPI.HighscoresTeamEntry teamEntry = new GAPI.HighscoresTeamEntry(scores, team, groupings);
		
		try {
			bool success = teamEntry.Validate();
			
			if(success) {
				testRunner.TestComplete("Highscores", "10", GAPITestStatus.PASSED);
			} else {
				testRunner.TestComplete("Highscores", "10", GAPITestStatus.FAILED);
			}
		} catch (GAPI.EvreNexException e) {
			Debug.Log ("EvreNexException caught with message: " + e.Message);
			testRunner.TestComplete("Highscores", "10", GAPITestStatus.FAILED);
		}
	}
	
	
	[GAPITest (id = "11", description = "Invalid HighscoresTeamEntry throws exceptions")]
	public void TestHighscoresTeamEntryExceptions (GAPITestRunner testRunner) {
		// Each of the six cases changes one argument from this valid set: the team (null, then
		// empty), the scores (null, then holding NaN) or the groupings (null, then holding an
		// empty string).
		float[] scores = { 10.0f, 20.0f, };
		// Holds float.NaN at index 2 between valid scores.
		float[] scoresWithNull = { 10.0f, 20.0f, float.NaN, 30.0f };
		string team = "aTeam";
		string[] groupings = { "Foo", "Bar" };
		string[] groupingsMinusOne = { "Foo", string.Empty, "Bar" };
		
		int thrownExceptions = 0,
			numberOfTests = 0;
		
		// null team
		try {
			numberOfTests += 1;
			GAPI.HighscoresTeamEntry teamEntryNullTeam = new GAPI.HighscoresTeamEntry(scores, null, groupings);
			teamEntryNullTeam.Validate();
		} catch (GAPI.EvreNexException e) {
			Debug.Log ("EvreNexException caught with message: " + e.Message);
			thrownExceptions += 1;
		}
		
		// empty team
		try {
			numberOfTests += 1;
			GAPI.HighscoresTeamEntry teamEntryEmptyTeam = new GAPI.HighscoresTeamEntry(scores, string.Empty, groupings);
			teamEntryEmptyTeam.Validate();
		} catch (GAPI.EvreNexException e) {
			Debug.Log ("EvreNexException caught with message: " + e.Message);
			thrownExceptions += 1;
		}
		
		// null scores
		try {
			numberOfTests += 1;
			GAPI.HighscoresTeamEntry teamEntryNullScores = new GAPI.HighscoresTeamEntry(null, team, groupings);
			teamEntryNullScores.Validate();
		} catch (GAPI.EvreNexException e) {
			Debug.Log ("EvreNexException caught with message: " + e.Message);
			thrownExceptions += 1;
		}
		
		// scores contains NaN
		try {
			numberOfTests += 1;
			GAPI.HighscoresTeamEntry teamEntryInvalidScores = new GAPI.HighscoresTeamEntry(scoresWithNull, team, groupings);
			teamEntryInvalidScores.Validate();
		} catch (GAPI.EvreNexException e) {
			Debug.Log ("EvreNexException caught with message: " + e.Message);
			thrownExceptions += 1;
		}
		
		// null groupings
		try {
			numberOfTests += 1;
			// The cast makes the null bind to the string[] parameter when the constructor is
			// chosen.
			GAPI.HighscoresTeamEntry teamEntryNullScores = new GAPI.HighscoresTeamEntry(scores, team, (string[])null);
			teamEntryNullScores.Validate();
		} catch (GAPI.EvreNexException e) {
			Debug.Log ("EvreNexException caught with message: " + e.Message);
			thrownExceptions += 1;
		}
		
		// groupings contains invalid values
		try {
			numberOfTests += 1;
			GAPI.HighscoresTeamEntry teamEntryInvalidScores = new GAPI.HighscoresTeamEntry(scores, team, groupingsMinusOne);
			teamEntryInvalidScores.Validate();
		} catch (GAPI.EvreNexException e) {
			Debug.Log ("EvreNexException caught with message: " + e.Message);
			thrownExceptions += 1;
		}
		
		// Six cases, so PASSED needs thrownExceptions to reach 6.
		if(thrownExceptions == numberOfTests) {
			testRunner.TestComplete("Highscores", "11", GAPITestStatus.PASSED);
		} else {
			testRunner.TestComplete("Highscores", "11", GAPITestStatus.FAILED);
		}
	}
}
