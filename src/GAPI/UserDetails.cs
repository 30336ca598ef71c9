/*
 * Tracks whether the page user is signed in and, once they are, fetches their authentication
 * details from the GAPI. InitSignInListener starts a coroutine that asks the page about sign-in
 * once a second through the JS interface, and that call's callback updates signedIn. When the loop
 * sees the flag true, it calls OnUserSignedIn, which fills the User record and runs the stored
 * success handler. Init injects the UserDetails script and should run before these JS calls.
 */
using UnityEngine;
using System.Collections;
using MiniJSON;
using System.Collections.Generic;

namespace GAPI
{
	public class UserDetails : MonoBehaviour
	{
		private User user = new User();

		private bool signedIn;

		private GAPICompleteHandler signInSuccessHandler;
		private GAPICompleteHandler signInCheckCompleteHandler;

		public UserDetails() { }

		public void Init()
		{
			EvreNex.jsInterface.InjectJS ("UserDetails");
		}

		/// <summary>
		/// Initialises listening for a sign in event
		/// </summary>
		public void InitSignInListener( GAPICompleteHandler successHandler )
		{
			this.signInSuccessHandler = successHandler;

			// Reads user.isSignedIn, which only a successful OnUserSignedIn sets, not the signedIn
			// flag that polling updates.
			if (!user.isSignedIn) {
				StartCoroutine(CheckForSignIn());
			} else {
				successHandler();
			}
		}

		/// <summary>
		/// A coroutine that checks every second to see if the user logs in
		/// </summary>
		private IEnumerator CheckForSignIn()
		{
			// The flag is read before the next page check is sent, so a change is noticed on a
			// later pass.
			while (!IsUserSignedIn())
			{
				this.CheckSignInCookie();
				yield return new WaitForSeconds(1);
			}
			this.OnUserSignedIn();
		}

		/// <summary>
		/// Handles sign-in, using the GAPI to find out information about the
		/// user who has logged in, and setting up any data that requires a 
		/// logged in user.
		/// </summary>
		public void OnUserSignedIn()
		{
			GAPIRequestCompleteCallback handler = delegate( Dictionary<string,object> data )
			{
				if( (bool)data["success"] )
				{
					this.user.isAuthenticated = (bool)data["is_authenticated"];
					this.user.isSignedIn = (bool)data["is_signed_in"];
					this.user.id = (string)data["user_id"];
					// A null udn becomes an empty string, so GetDisplayName returns "" rather than
					// null.
					this.user.udn = data["udn"] != null ? (string)data["udn"] : string.Empty;

					if (this.signInSuccessHandler != null) {
						signInSuccessHandler();
					}
				} else {
					this.user.isAuthenticated = false;
					this.user.isSignedIn = false;
					this.user.id = string.Empty;
					this.user.udn = string.Empty;
					// On failure the user is reset before the throw, and the success handler does
					// not run.
					throw new EvreNexException( "error authenticating user" );
				}
			};

			EvreNexRequest request = new EvreNexRequest(
				GAPIRequestType.GAPI,
				"authentication/" + EvreNex.service.name + "/is_authenticated",
				GAPIRequestMethod.GET,
				handler,
				null
			);
			EvreNex.requestQueue.MakeRequest( request );
		}
		
		private void CheckSignInCookie()
		{
			GAPIJSCompleteHandler signInStatusHandler = delegate( Dictionary<string,object> data )
			{
				string response = data["response"].ToString();
				signedIn = false;
				// The check ignores case: "True" or "1" counts as signed in, and any other text
				// sets false.
				if (response.ToLower() == "true" || response.ToLower() == "1") {
					signedIn = true; 
				}
			};
			
			EvreNex.jsInterface.MakeJSCall( "gapiIsUserSignedIn", signInStatusHandler );
		}
		
		public bool IsUserSignedIn()
		{
			return signedIn;
		}
		
		public bool IsUserAuth()
		{
			return user.isAuthenticated;
		}
		
		public string GetUserId()
		{
			return user.id;
		}
		
		public string GetDisplayName()
		{
			return user.udn;
		}

		public void ShowSignInOverlay()
		{
			Application.ExternalCall( "gapiShowSignInOverlay" );
		}
		
		public void RedirectToIdentitySignin()
		{
			Dictionary<string,object> parameters = new Dictionary<string, object>() {
				{"signinUrl", EvreNex.environment.GetSigninUrl()}
			};
			EvreNex.jsInterface.MakeJSCall( "gapiRedirectToIdentitySignin", parameters );
		}
		
	}
}
