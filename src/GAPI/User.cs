/*
 * Holds a user's sign-in flags and ids, starting signed out and empty.
 */
using UnityEngine;

namespace GAPI
{	
	public class User
	{
		public bool isAuthenticated = false;
		public bool isSignedIn = false;
		public string udn = string.Empty;
		public string id = string.Empty;
		
		public User() {
		}
	}
}
