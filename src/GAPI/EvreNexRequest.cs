/*
 * Describes one queued call and turns its payload into either a query string for GET or a form
 * body for POST.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GAPI
{
	public class EvreNexRequest
	{
		public GAPIRequestType type;
		public string uri;
		public GAPIRequestMethod method;
		public GAPIRequestCompleteCallback callback;
		public Dictionary<string, object> payload;
		
		public EvreNexRequest(GAPIRequestType type, string uri, GAPIRequestMethod method, GAPIRequestCompleteCallback callback, Dictionary<string, object> payload)
		{
			this.type = type;
			this.uri = uri;
			this.method = method;
			this.callback = callback;
			this.payload = payload;
		}
		
		/// <summary>
		/// Joins entries in dictionary order and trims the trailing '&amp;'. {a:1, b:x} gives
		/// "?a=1&amp;b=x", while a null or empty payload gives an empty string, so callers can
		/// append the result unconditionally.
		/// </summary>
		public string PayloadAsParams()
		{
			string payloadParams = string.Empty;
			
			if(payload != null)
			{
				foreach(string key in payload.Keys)
				{
					payloadParams = payloadParams + key + "=" + payload[key] + "&";
				}
				
				if(payloadParams != string.Empty)
				{
					payloadParams = payloadParams.Substring(0, payloadParams.Length - 1);
				}
			}
			
			if(payloadParams.Length > 0)
			{
				payloadParams = "?" + payloadParams;
			}
			
			return payloadParams;
		}
		
		public WWWForm PayloadAsForm()
		{
			WWWForm form = new WWWForm();
			
			if(payload != null)
			{
				foreach(string key in payload.Keys)
				{
					// Each value goes through ToString, so a null value throws here.
					form.AddField(key, payload[key].ToString());
				}
			}
			
			return form;
		}
	}
}
