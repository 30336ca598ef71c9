/*
 * Builds the GameObject named JsInterface, which holds an EvreNex set to the TEST environment, its
 * request queue and one component for each service. GapiTests calls the same builder and adds a
 * GAPITestRunner to the new object, so the runner sits beside all those components.
 */
using GAPI;
using UnityEngine;

public static partial class Scenes {

	// The GAPI object: the page's calls reach it by its name, JsInterface.
	public static GameObject Gapi () {
		GameObject go = new GameObject("JsInterface");
		EvreNex evreNex = go.AddComponent<EvreNex>();
		evreNex.environmentType = GAPIEnvironmentType.TEST;
		evreNex.serviceName = "gapi_dev";
		evreNex.serviceSecret = "YOUR_SERVICE_KEY";
		evreNex.gameName = "GAPI Dev";
		evreNex.gameVersion = "1.0";
		go.AddComponent<EvreNexRequestQueue>();
		go.AddComponent<JSInterface>();
		go.AddComponent<UserDetails>();
		go.AddComponent<SendToAFriend>();
		go.AddComponent<UserStorage>();
		go.AddComponent<IStats>();
		go.AddComponent<Highscores>();
		go.AddComponent<TemporaryStorage>();
		go.AddComponent<Achievements>();
		go.AddComponent<DataModule>();
		return go;
	}

	static void GapiTests () {
		Gapi().AddComponent<GAPITestRunner>();
	}
}
