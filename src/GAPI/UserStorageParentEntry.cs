/*
 * Wraps data for the parent user-storage entry, and UserStorage sends its GetPayload as the POST
 * body for "parent" stores.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

namespace GAPI
{
	public class UserStorageParentEntry : ICreateOrUpdate
	{
		public Dictionary<string,object> data;
		
		public UserStorageParentEntry( Dictionary<string,object> data )
		{
			this.data = data;
		}
		
		public bool Validate()
		{
			if( this.data == null )
			{
				throw new EvreNexException( "user storage data value invalid" );
			}
			return true;
		}
		
		public Dictionary<string,object> GetPayload()
		{
			// The "to" key marks the payload for the parent entry.
			return new Dictionary<string, object> {
				{"value", Json.Serialize( this.data )},
				{"to", "parent"}
			};
		}

		public Dictionary<string,object> GetData()
		{
			return data;
		}
			
	}
	
	
}
