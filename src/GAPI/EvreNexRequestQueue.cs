/*
 * Sends requests one at a time: MakeRequest appends to a FIFO list, and NextRequest starts a
 * coroutine only when nothing is in flight. Each coroutine resolves the URL from the static
 * environment and waits for the WWW to finish. It then hands the parsed JSON to the request's
 * callback, clears currentRequest and starts the next item.
 */
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

namespace GAPI
{
	public sealed class EvreNexRequestQueue : MonoBehaviour
	{
		private List<EvreNexRequest> requests = new List<EvreNexRequest>();
		/// <summary>
		/// Non-null exactly while a request's coroutine runs, including during its callback. A
		/// MakeRequest issued from inside a callback is therefore queued, and that callback's
		/// finally block starts it.
		/// </summary>
		private EvreNexRequest currentRequest;
		
		public void MakeRequest(EvreNexRequest request)
		{
			requests.Add(request);
			
			NextRequest();
		}
		
		/// <summary>
		/// Only waiting requests are dropped; the one in currentRequest still finishes and its
		/// callback still runs.
		/// </summary>
		public void ClearQueue()
		{
			while(requests.Count > 0)
			{
				requests.RemoveAt(0);
			}
		}
		
		public void AbortAll()
		{
			ClearQueue();
		}
		
		public bool IsHandlingRequest()
		{
			return (currentRequest != null);
		}
		
		public int GetNumberOfQueuedRequests()
		{
			return requests.Count;
		}
		
		private void NextRequest()
		{
			if(currentRequest == null && requests.Count > 0)
			{
				currentRequest = requests[0];
				requests.RemoveAt(0);
				
				if(currentRequest.method == GAPIRequestMethod.POST)
				{
					StartCoroutine(POSTRequest());
				}
				else
				{
					StartCoroutine(GETRequest());	
				}
			}
		}
		
		private IEnumerator GETRequest()
		{
			string url = GetURL(currentRequest);
			
			url += currentRequest.PayloadAsParams();
			
			WWW www = new WWW(url);
			
			yield return www;
			
	  		Dictionary<string, object> data = null;
	  		if(www.error == null)
	  		{
	  			data = Json.Deserialize(www.text) as Dictionary<string, object>;
	  		}
	  		
			// A failed or unparsable reply reaches the callback as a failure.
			try
			{
				if(currentRequest.callback != null)
				{
					currentRequest.callback(data ?? new Dictionary<string, object> { { "success", false } });
				}
			}
			finally
			{
				// Cleared before NextRequest, which returns immediately while currentRequest is
				// set. The finally keeps the chain moving even when a callback throws.
				currentRequest = null;
				NextRequest();
			}
		}
		
		private IEnumerator POSTRequest()
		{
			string url = GetURL(currentRequest);
			
			WWWForm form = currentRequest.PayloadAsForm();
			
			WWW www = new WWW(url, form);
			
			yield return www;
			
			Dictionary<string, object> data = null;
			
			// The body is parsed whatever the transport result. A parse exception is logged and
			// leaves data null, which the callback then receives as a dictionary holding success
			// false.
			try
			{
				data = Json.Deserialize(www.text) as Dictionary<string, object>;
			}
			catch (System.Exception e)
			{
				Debug.Log("Uncaught Exception: " + e.Message);
			}
			
			try
			{
				if(currentRequest.callback != null)
				{
					currentRequest.callback(data ?? new Dictionary<string, object> { { "success", false } });
				}
			}
			finally
			{
				currentRequest = null;
				NextRequest();
			}
		}
		
		private string GetURL(EvreNexRequest request)
		{
			IEnvironment environment = EvreNex.environment;
			string url = string.Empty;
			
			switch(request.type)
			{
			case GAPIRequestType.GAPI:
				url = environment.GetBaseUrl() + request.uri;
				break;
			case GAPIRequestType.GAPI_HTTPS:
				url = environment.GetSecureBaseUrl() + request.uri;
				break;
			case GAPIRequestType.GAPI_SECURE:
				url = environment.GetBaseSslUrl() + request.uri;
				break;
			case GAPIRequestType.GAPI_TALKBACK:
				url = environment.GetTalkbackUrl() + request.uri;
				break;
			case GAPIRequestType.ISTATS:
				url = environment.GetStatsUrl() + request.uri;
				break;
			case GAPIRequestType.SLAPI:
				url = environment.GetSlUrl() + request.uri;
				break;
			}
			
			return url;
		}
	}
}
