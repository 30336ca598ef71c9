/*
 * Tests EvreNex.userDetails under spec id "UserDetails". One test waits for a sign-in callback.
 * The other three read the current user state and pass only for a signed-in user with a non-empty
 * display name and a non-empty user id.
 */
using UnityEngine;

[GAPITestSpec (id = "UserDetails", description = "User Details Spec")]
public class UserDetalsSpec {
	
	[GAPITest (id = "01", description = "Detect sign-in and request authentication then call sign in complete delegate")]
	public void Can_LogIn (GAPITestRunner testRunner) {
		// There is no failure path: if the sign-in listener never calls complete, this test
		// reports nothing.
		GAPI.GAPICompleteHandler complete = delegate {
			testRunner.TestComplete("UserDetails", "01", GAPITestStatus.PASSED);
		};
		
		GAPI.EvreNex.userDetails.InitSignInListener(complete);
	}
	
	
	[GAPITest (id = "02", description = "Check if signed in")]
	public void TestCheckSignedIn (GAPITestRunner testRunner) {
		// The result depends on a user already being signed in when this runs, for example after
		// test 01's callback has fired.
		if(GAPI.EvreNex.userDetails.IsUserSignedIn () == true) {
			testRunner.TestComplete("UserDetails", "02", GAPITestStatus.PASSED);
		} else {
			testRunner.TestComplete("UserDetails", "02", GAPITestStatus.FAILED);
		}
	}
	
	
	[GAPITest (id = "03", description = "Returns a display name")]
	public void TestGetDisplayName (GAPITestRunner testRunner) {
		string displayName = GAPI.EvreNex.userDetails.GetDisplayName();
		// Both null and the empty string count as no display name and report FAILED.
		if(displayName != null && displayName != string.Empty) {
			testRunner.TestComplete("UserDetails", "03", GAPITestStatus.PASSED);
		} else {
			testRunner.TestComplete("UserDetails", "03", GAPITestStatus.FAILED);
		}
	}
	
	
	[GAPITest (id = "04", description = "Returns a user id")]
	public void TestGetUserID (GAPITestRunner testRunner) {
		string userID = GAPI.EvreNex.userDetails.GetUserId();
		if(userID != null && userID != string.Empty) {
			testRunner.TestComplete("UserDetails", "04", GAPITestStatus.PASSED);
		} else {
			testRunner.TestComplete("UserDetails", "04", GAPITestStatus.FAILED);
		}
	}
}
