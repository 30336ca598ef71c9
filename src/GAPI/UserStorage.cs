using System;
using UnityEngine;
using MiniJSON;
using System.Collections.Generic;

namespace GAPI
{
	/// <summary>
	/// Fetches and stores the player's saved data. The own entry and the parent entry are cached
	/// under separate keys.
	/// </summary>
	public class UserStorage : MonoBehaviour
	{
		private const string CACHE_NAME = "USER_STORAGE";
		private const string CACHE_NAME_PARENT = "USER_STORAGE_PARENT";

		private Dictionary<string,object> cache;

		public UserStorage()
		{
			cache = new Dictionary<string, object>();
		}

		/// <summary>
		/// Sends a user storage request to the GAPI, and caches the result.
		/// If the data has already been cached, it returns that, otherwise it
		/// hits the GAPI.
		///
		/// @param GAPIUserStorageCompleteHandler successHandler - handler which will receive the result
		/// @param GAPICompleteHandler errorHandler - handler to be called on error
		/// </summary>
		public void GetUserStorage( GAPIUserStorageCompleteHandler successHandler, GAPICompleteHandler errorHandler )
		{
			GetUserStorage(successHandler, errorHandler, String.Empty);
		}

		/// <summary>
		/// Sends a user storage request to the GAPI, and caches the result.
		/// If the data has already been cached, it returns that, otherwise it
		/// hits the GAPI.
		///
		/// @param GAPIUserStorageCompleteHandler successHandler - handler which will receive the result
		/// @param GAPICompleteHandler errorHandler - handler to be called on error
		/// @param String from - "parent" to fetch the parent entry
		/// </summary>
		public void GetUserStorage( GAPIUserStorageCompleteHandler successHandler, GAPICompleteHandler errorHandler, String from )
		{
			Dictionary<string,object> parameters = new Dictionary<string, object> ();
			string cacheKey = String.Empty;
			if (from == "parent") {
				cacheKey = CACHE_NAME_PARENT;
				parameters.Add ("from", from);
			} else {
				cacheKey = CACHE_NAME;
			}

			// A key that is present but null counts as not cached, so a parent entry that was
			// cleared is fetched again.
			if( cache.ContainsKey( cacheKey ) && cache[cacheKey] != null )
			{
				ICreateOrUpdate entry = (ICreateOrUpdate)cache[cacheKey];
				// A cached hit calls successHandler at once, before this method returns. A fetch
				// calls it later, from the request callback.
				successHandler( entry, from );
			} else
			{
				string address = "userstorage/" + EvreNex.service.name + "/fetch";

				GAPIRequestCompleteCallback handler = delegate( Dictionary<string,object> data )
				{
					if( data.ContainsKey( "success" ) && (bool)data["success"] )
					{
						Dictionary<string,object> value = (Dictionary<string, object>)data["value"];
						ICreateOrUpdate entry;
						// The same from value chooses both the entry type and the cache key, so a
						// parent fetch never overwrites the player's own cached entry.
						if (from == "parent") {
							entry = new UserStorageParentEntry(value);
						} else {
							entry = new UserStorageEntry(value);
						}
						this.cache[cacheKey] = entry;

						successHandler( entry, from );
					} else
					{
						if (from == "parent") {
							// Only the parent key is set to null on failure. That marks the parent
							// as fetched, which lets SetUserStorage with to == "parent" proceed.
							// The player's own cached entry, if any, is left untouched.
							this.cache[cacheKey] = null;
						}
						errorHandler();
					}
				};
		
				EvreNexRequest request = new EvreNexRequest( GAPIRequestType.GAPI, address, GAPIRequestMethod.GET, handler, parameters );
				EvreNex.requestQueue.MakeRequest( request );
			}

		}

		/// <summary>
		/// Sends a user storage request to the GAPI.
		///
		/// @param GAPICompleteHandler successHandler - handler which will receive the result
		/// @param GAPICompleteHandler errorHandler - handler to be called on error
		/// @param Dictionary data - user storage data
		/// </summary>
		public void SetUserStorage( GAPICompleteHandler successHandler, GAPICompleteHandler errorHandler, Dictionary<string,object> data )
		{
			SetUserStorage(successHandler, errorHandler, data, String.Empty);
		}

		/// <summary>
		/// Sends a user storage request to the GAPI.
		///
		/// @param GAPICompleteHandler successHandler - handler which will receive the result
		/// @param GAPICompleteHandler errorHandler - handler to be called on error
		/// @param Dictionary data - user storage data
		/// @param String to - "parent" to store the parent entry
		/// </summary>
		public void SetUserStorage( GAPICompleteHandler successHandler, GAPICompleteHandler errorHandler, Dictionary<string,object> data, String to )
		{
			string cacheKey;
			ICreateOrUpdate entry;
			if (to == "parent") {
				cacheKey = CACHE_NAME_PARENT;
				// A parent store needs the parent key to exist, even as null. Only a parent fetch,
				// successful or failed, creates that key.
				if (!cache.ContainsKey(cacheKey)) {
					Debug.Log("Error: You cannot update a parent entry until a fetch is performed");
					throw new EvreNexException("user storage data value invalid");
				}
				entry = new UserStorageParentEntry( data );
			} else {
				cacheKey = CACHE_NAME;
				entry = new UserStorageEntry( data );
			}

			string address = "userstorage/" + EvreNex.service.name + "/store";
			
			GAPIRequestCompleteCallback handler = delegate( Dictionary<string,object> resultData )
			{
				if( resultData.ContainsKey( "success" ) && (bool)resultData["success"] )
				{
					if (to == "parent") {
						// After a parent store, the cache is emptied rather than filled, so the
						// next parent fetch reads the stored value back from the service.
						this.cache[cacheKey] = null;
					} else {
						// The cache keeps the same dictionary that was sent. Changes the caller
						// makes to it later also appear in cached reads.
						this.cache[cacheKey] = entry;
					}
					
					successHandler();
				} else
				{
					errorHandler();
				}
			};
			
			// GetPayload serialises data to JSON here, so the stored value is fixed at the time
			// the call is made.
			EvreNexRequest request = new EvreNexRequest( GAPIRequestType.GAPI, address, GAPIRequestMethod.POST, handler, entry.GetPayload() );
			EvreNex.requestQueue.MakeRequest( request );
		}

	}
}
