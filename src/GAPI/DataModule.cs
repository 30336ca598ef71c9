/*
 * Reads and writes labelled data for the current service, as public or private entries. Init must
 * run first: it injects the "Data" script and starts polling for the IDCTA id, which GetData uses
 * to address public entries.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GAPI
{
	public class DataModule : MonoBehaviour
	{
		/// <summary>
		/// Set only when the JS call returns a response; public lookups made before then use a hash
		/// computed without it.
		/// </summary>
		private string idctaId = string.Empty;

		public DataModule ()
		{
		}
		
		public void Init ()
		{
			EvreNex.jsInterface.InjectJS ("Data");
			GetIDCTAID ();
		}

		public void GetData (GAPIDataCompleteHandler successHandler, GAPICompleteHandler errorHandler, string type, string label)
		{
			string uri = "data/" + EvreNex.service.name;
			// Public entries are addressed by a hash of the id, service name, secret and label
			// rather than by the label itself. Here type is compared case-insensitively.
			if (type.ToLower () == "public") {
				uri += "/fetch/public/";
				uri += Encryption.SHA1Sum (idctaId + EvreNex.service.name + EvreNex.service.secret + label);
			} else {
				uri += "/fetch/private/" + label;
			}

			GAPIRequestCompleteCallback callback = new GAPIRequestCompleteCallback ((Dictionary<string, object> data) => {
				if (data.ContainsKey ("success") && ((bool)data ["success"])) {
					// The returned "value" dictionary is changed in place to carry the requested
					// label before it is passed on.
					Dictionary<string,object> editedData = (Dictionary<string,object>)data ["value"];
					editedData ["label"] = label;
					successHandler (editedData);
				} else {
					errorHandler ();
				}				
			});

			EvreNexRequest request = new EvreNexRequest (GAPIRequestType.GAPI, uri, GAPIRequestMethod.GET, callback, new Dictionary<string, object> ());
			EvreNex.requestQueue.MakeRequest (request);
		}

		public void SetData (GAPICompleteHandler successHandler, GAPICompleteHandler errorHandler, string type, string label, Dictionary<string, object> data)
		{
			string uri = "data/store/" + EvreNex.service.name;
			// Unlike GetData, type is matched case-sensitively here, so "Public" is stored as
			// private. The label goes into the URI in both cases.
			if (type == "public") {
				uri += "/public/";
			} else {
				uri += "/private/";
			}
			uri += label;

			DataEntry dataEntry = new DataEntry (label, data);
			Dictionary<string, object> requestParams = dataEntry.GetPayload ();
			
			GAPIRequestCompleteCallback callback = new GAPIRequestCompleteCallback ((Dictionary<string, object> responseData) => {
				if (responseData.ContainsKey ("success") && ((bool)responseData ["success"])) {
					successHandler ();
				} else {
					errorHandler ();
				}				
			});

			EvreNexRequest request = new EvreNexRequest (GAPIRequestType.GAPI_TALKBACK, uri, GAPIRequestMethod.POST, callback, requestParams);			
			EvreNex.requestQueue.MakeRequest (request);
		}

		/// <summary>
		/// Retries every 0.5 seconds through Unity's Invoke, which finds the method by its name
		/// string, until a user is signed in and the JS call gives a non-empty id. Renaming the
		/// method would stop the retries.
		/// </summary>
		private void GetIDCTAID ()
		{
			if (EvreNex.userDetails != null && EvreNex.userDetails.IsUserSignedIn ()) {
				GAPIJSCompleteHandler handler = new GAPIJSCompleteHandler ((Dictionary<string, object> data) => {
					if (data != null) {
						if (data.ContainsKey ("response")) {
							string newId = data ["response"].ToString ();
							this.idctaId = newId;
						}
					}
					if (idctaId == null || idctaId == string.Empty) {
						Invoke ("GetIDCTAID", 0.5f);
					}
				});
				EvreNex.jsInterface.MakeJSCall ("gapiGetIdFromIDCTA", handler);	
			} else {
				Invoke ("GetIDCTAID", 0.5f);
			}
		}
	}
}
