using UnityEngine;
using MiniJSON;
using System.Collections.Generic;

// JsInterface Helper class to use in Components.
// GameObjects need to be named similarly so they can be found by the 
// messaging system. Lets name them "JsInterface"
namespace GAPI
{
	/// <summary>
	/// Sends calls to the page's scripts and keeps each reply handler under a numbered key until
	/// the matching callback arrives.
	/// </summary>
	public class JSInterface : MonoBehaviour
	{
		public static string ERROR = "error";
		private static int callNumber = 0;

		/// <summary>
		/// Static, so the handlers and the call counter are shared by every JSInterface instance.
		/// </summary>
		private static Dictionary<string,GAPIJSCompleteHandler> completeHandlers = new Dictionary<string,GAPIJSCompleteHandler>();

		public void Init()
		{
			this.InjectJS( "JSInterface" );
		}

		public void InjectJS( string filename )
		{
			// Resources.Load returns null for a missing asset, so ToString throws here.
			string contents = Resources.Load(filename).ToString();
			
			// Lets quote the escape chars because the string has to be in double quotes
			contents = contents.Replace("\\", "\\\\");
			contents = contents.Replace("\r", "\\r");
			contents = contents.Replace("\n", "\\n");
			contents = contents.Replace("\"", "\\\"");
			
			string jsInject = "var js = document.createElement('script');" ;
			jsInject += "js.type = 'text/javascript';";
			jsInject += "js.text = \"" + contents + "\";";
			jsInject += "document.getElementsByTagName('head')[0].appendChild(js);";
			Application.ExternalEval( jsInject );
		}

		/// <summary>
		/// Sends a message to the console.log on the hosting website.
		///
		///  @param string message - : Message to be logged.
		/// </summary>
		public void JSLog( string message )
		{
			Application.ExternalCall( "gapiLog", message );
		}

		public void MakeJSCall( string call )
		{
			this.MakeJSCall( call, null, null );
		}

		public void MakeJSCall( string call, Dictionary<string,object> parameters )
		{
			this.MakeJSCall( call, parameters, null );
		}

		public void MakeJSCall( string call, GAPIJSCompleteHandler completeHandler )
		{
			this.MakeJSCall( call, null, completeHandler );
		}

		public void MakeJSCall( string call, Dictionary<string,object> parameters, GAPIJSCompleteHandler completeHandler )
		{
			string key = this.GetKey();
			string jsonParams = parameters == null ? null : Json.Serialize( parameters );
			
			// If we have a completeHandler then we expect a response from JS
			if( completeHandler != null )
			{
				// A handler is only removed when a reply or error arrives for its key. A call that
				// never gets either keeps its handler forever.
				completeHandlers[key] = completeHandler;
			}
			
			// JS api not supported in editor environment
			if( Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.OSXEditor )
			{	
				Application.ExternalCall( "gapiUnityCall", call, jsonParams, key );
			}
		}

		/// <summary>
		/// The JS Callback Method used when the webpage calls us. Do not make arbitrary calls to this!
		/// The webpage will call this Method when it is called, and will provide a JSON formatted string.
		/// This method will then forward the response onto the handler awaiting it in the Complete Handlers,
		/// if a complete handler exists.
		///
		///  @param JSON-formatted-Array data: Any data returned by JS.
		/// </summary>
		public void JSCallback( string jsonData )
		{
			Dictionary<string,object> data = Json.Deserialize( jsonData ) as Dictionary<string,object>;
			// A reply without "key", or JSON that is not an object, throws here.
			string key = data["key"].ToString();
			if( completeHandlers.ContainsKey( key ) )
			{
				// The handler runs before it is removed. If it throws, the entry stays and a
				// repeat reply with the same key would call it again.
				completeHandlers[key]( data );
				completeHandlers.Remove( key );
			}
		}

		/// <summary>
		/// JS callback for when an error occurs, removes any callback handlers for the given key
		/// @param String key
		/// </summary>
		public void JSCallbackError( string key )
		{
			if( completeHandlers.ContainsKey( key ) )
			{
				completeHandlers.Remove( key );
			}
		}

		private string GetKey()
		{
			// Keys are "JSCall1", "JSCall2", and so on. The count goes up on every call, including
			// calls that expect no reply.
			callNumber++;
			return "JSCall" + callNumber;
		}
	
	}
}
