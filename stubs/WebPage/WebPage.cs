// Stand-in for the web page that hosts the game in a browser (behind Application.ExternalCall and
// ExternalEval): it keeps the injected scripts, prints what the page would log or do, and answers
// the calls that an injected script defines through SendMessage, a frame later, as a page would.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// ExternalCall records each call as text; a gapiUnityCall is answered only for a function whose
/// definition appears in an injected script, and with JSCallbackError otherwise. Answers wait in a
/// list that an update hook, added on the first reply, sends to the JsInterface object.
/// </summary>
public static class WebPage {

	public static List<string> InjectedScripts = new List<string>();
	public static List<string> Calls = new List<string>();
	public static bool SignedIn = true;
	public static string UserId = Environment.GetEnvironmentVariable("GAPI_USER_ID") ?? "standin-user";
	public static string Countername = string.Empty;

	static readonly string unityObject = "JsInterface";
	static List<KeyValuePair<string, string>> replies = new List<KeyValuePair<string, string>>();
	static bool hooked;

	public static void Reset () {
		InjectedScripts.Clear();
		Calls.Clear();
		replies.Clear();
		SignedIn = true;
		Countername = string.Empty;
	}

	public static void ExternalEval (string js) {
		InjectedScripts.Add(js);
	}

	public static void ExternalCall (string functionName, object[] args) {
		string line = functionName + "(" + string.Join(", ", Array.ConvertAll(args ?? new object[0], a => a == null ? "null" : a.ToString())) + ")";
		Calls.Add(line);
		switch (functionName) {
		case "gapiLog":
			Console.WriteLine("page log: " + args[0]);
			break;
		case "gapiUnityCall":
			UnityCall((string)args[0], (string)args[1], (string)args[2]);
			break;
		default:
			Console.WriteLine("page: " + line);
			break;
		}
	}

	static bool Defined (string function) {
		return InjectedScripts.Exists(s => s.Contains("function " + function + "("));
	}

	static void UnityCall (string call, string jsonParams, string key) {
		if (!Defined("gapiUnityCall") || !Defined(call)) {
			Reply("JSCallbackError", key);
			return;
		}
		Dictionary<string, JsonElement> parameters = jsonParams == null ? new Dictionary<string, JsonElement>()
			: JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(jsonParams);
		object response = null;
		switch (call) {
		case "gapiIsUserSignedIn":
			response = SignedIn;
			break;
		case "gapiGetIdFromIDCTA":
			response = SignedIn ? UserId : string.Empty;
			break;
		case "gapiGetCountername":
			response = Countername;
			break;
		case "gapiSetCountername":
			Countername = parameters["countername"].GetString();
			goto default;
		default:
			Console.WriteLine("page: " + call + " " + jsonParams);
			break;
		}
		if (response != null) {
			Reply("JSCallback", JsonSerializer.Serialize(new Dictionary<string, object> { { "key", key }, { "response", response } }));
		}
	}

	static void Reply (string method, string argument) {
		if (!hooked) {
			hooked = true;
			Engine.UpdateHooks.Add(Deliver);
		}
		replies.Add(new KeyValuePair<string, string>(method, argument));
	}

	static void Deliver () {
		if (replies.Count == 0) {
			return;
		}
		var due = new List<KeyValuePair<string, string>>(replies);
		replies.Clear();
		GameObject target = GameObject.Find(unityObject);
		foreach (var reply in due) {
			if (target != null) {
				target.SendMessage(reply.Key, reply.Value);
			}
		}
	}
}
