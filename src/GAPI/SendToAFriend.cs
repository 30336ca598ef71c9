/*
 * Posts a templated email request to the service's sendtoafriend endpoint and reports the outcome
 * through two callbacks. Send throws unless both email addresses are non-empty. It builds a body
 * from the required template and address fields, plus optional names and up to three extra fields,
 * and queues it on EvreNex.requestQueue. The response callback treats a missing or false "success"
 * key as failure.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GAPI
{	
	public class SendToAFriend : MonoBehaviour
	{
		public SendToAFriend() {
		}
		
		public void Send(GAPICompleteHandler successHandler, GAPICompleteHandler errorHandler, string template, string fromEmail, string toEmail, string fromName, string toName, string[] fields) 
		{	
			// Only the first three entries of fields are used; fields itself must not be null.
			string field1 = fields.Length > 0 ? fields[0] : null;
			string field2 = fields.Length > 1 ? fields[1] : null;
			string field3 = fields.Length > 2 ? fields[2] : null;
			
			if (IsValidEmail(fromEmail) == false) {
				throw new EvreNexException("staf from email invalid");	
			}
			
			if (IsValidEmail(toEmail) == false) {
				throw new EvreNexException("staf to email invalid");	
			}
			
			Dictionary<string, object> data = new Dictionary<string, object>() {
				{"template_name", template},
				{"recipient_email", toEmail },
				{"sender_email", fromEmail}
			};
			
			// Optional values are sent only when non-empty, so the server sees the key absent
			// rather than blank.
			if (toName != null && toName != string.Empty) {
				data.Add("recipient_name", toName);	
			}
			
			if (fromName != null && fromName != string.Empty) {
				data.Add("sender_name", fromName);	
			}		
			
			if (field1 != null && field1 != string.Empty) {
				data.Add("field1", field1);	
			}
			
			if (field2 != null && field2 != string.Empty) {
				data.Add("field2", field2);	
			}	
			
			if (field3 != null && field3 != string.Empty) {
				data.Add("field3", field3);	
			}
			
			GAPIRequestCompleteCallback processResponse = delegate(Dictionary<string, object> responseData) {
				// The cast assumes that success, when present, holds a bool.
				if (responseData.ContainsKey("success") == false || (bool) responseData["success"]== false) {
					string text = "SendToAFriend failed with the following response...";
					foreach (string key in responseData.Keys) {
						text = text + "\n" + key + ": " + responseData[key];
					}
					errorHandler();					
				} 
				else {
					successHandler();										
				}
			};
			
			// The path embeds the service name; for example, service "demo" posts to
			// "sendtoafriend/demo/create".
			EvreNexRequest request = new EvreNexRequest(GAPIRequestType.GAPI_HTTPS, "sendtoafriend/" + EvreNex.service.name + "/create", GAPIRequestMethod.POST, processResponse, data);
			EvreNex.requestQueue.MakeRequest(request);
		}
		private bool IsValidEmail(string email)
		{
			// Rejects only null or empty strings; the address format is not checked.
			return email != null && email.Length > 0;
		}
	}
}
