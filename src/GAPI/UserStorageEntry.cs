using UnityEngine;
using MiniJSON;
using System.Collections.Generic;

namespace GAPI
{
	/// <summary>
	/// Wraps the player's own saved data. The JSON text sent to the service goes under "value".
	/// </summary>
	public class UserStorageEntry : ICreateOrUpdate, IGAPISerializable
	{
		public Dictionary<string,object> data;

		public UserStorageEntry() { }

		public UserStorageEntry( Dictionary<string,object> data )
		{
			this.data = data;
		}

		/// <summary>
		/// Check whether or not this has been created or updated correctly.
		/// @Override
		/// @return bool
		/// </summary>
		public bool Validate()
		{
			if( this.data == null )
			{
				// A null data dictionary is rejected with an exception rather than a false return,
				// so true is the only value this ever returns.
				throw new EvreNexException( "user storage data value invalid" );
			}
			return true;
		}

		/// <summary>
		/// Return a dictionary formatted as the GAPI expects it.
		/// @Override
		/// @return Dictionary
		/// </summary>
		public Dictionary<string,object> GetPayload()
		{
			// The data is sent as one JSON string under "value", not as nested fields.
			return new Dictionary<string, object> {
				{"value", Json.Serialize( this.data )}
			};
		}
	
		public Dictionary<string,object> GetData()
		{
			return data;
		}

		/// <summary>
		/// Convert this object to a dictionary. Used for caching the object for
		/// offline playback.
		/// @Override - @implements IGAPISerializable
		/// @return Dictionary
		/// </summary>
		public Dictionary<string,object> ConvertToDictionary()
		{
			Dictionary<string,object> result = new Dictionary<string,object>();
			result.Add( "data", this.data );
			// The gapiType tag lets offline replay tell user-storage entries apart from resource
			// entries.
			result.Add( "gapiType", "userstorage" );

			return result;
		}

		/// <summary>
		/// Hydrate this object from a dictionary. Used in offline play.
		/// @Override - @implements IGAPISerializable
		/// @param Dictionary data
		/// </summary>
		public void LoadFromDictionary( Dictionary<string,object> data )
		{
			// This expects a dictionary made by ConvertToDictionary. A missing "data" key throws,
			// and a non-dictionary value fails the cast.
			this.data = (Dictionary<string, object>)data["data"];
		}

	}


}
