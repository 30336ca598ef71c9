using UnityEngine;
using MiniJSON;
using System.Collections.Generic;

namespace GAPI
{
	/// <summary>
	/// A wrapper to make updating and creating of resources simpler. You can
	/// either update or create a resource. To update a resource, you must use
	/// the ID field (recommended). To create a resource, you must use the
	/// name field to give the resource a name. (NOTE: If you update using the
	/// name field, it will create a new entry with that name.)
	/// </summary>
	public class ResourceEntry : IGAPISerializable
	{
		public Dictionary<string,object> data;
		public string id;
		public string label;
		

		public ResourceEntry() { }

		public ResourceEntry( Dictionary<string,object> data, string name )
		{
			this.data = data;
			this.label = name;
			this.id = string.Empty;
		}

		public ResourceEntry( Dictionary<string,object> data, string name, string id )
		{
			this.data = data;
			this.label = name;
			this.id = id;
		}

		/// <summary>
		/// Check whether or not this has been created or updated correctly.
		/// @Override
		/// @return bool
		/// @throws EvreNexException
		/// </summary>
		public bool Validate()
		{
			// Data is always required. Either a label or an id is enough.
			if( this.data == null )
			{
				throw new EvreNexException( "resource data value invalid" );
			}
			
			// The id & name may not be populated as we will populate them the first
			// time the object is returned from the database...
			if( this.label == null || this.label.Length < 1 )
			{
				if( this.id == null || this.id.Length < 1 )
				{
					throw new EvreNexException ("resource id or name not set" );
				}
			}
			
			return true;
		}

		public Dictionary<string,object> ConvertToDictionary()
		{
			Dictionary<string,object> result = new Dictionary<string,object>();
			result.Add( "data", this.data );
			result.Add( "id", this.id );
			result.Add( "label", this.label );
			result.Add( "gapiType", "resource" );
			return result;
		}

		public void LoadFromDictionary( Dictionary<string,object> data )
		{
			this.data = (Dictionary<string, object>)data["data"];
			// The cast after ToString is redundant. A null id or label throws here, even though
			// the constructor accepts null for both.
			this.id = (string)data["id"].ToString();
			this.label = (string)data["label"].ToString();
		}

	}
}
