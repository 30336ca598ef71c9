/*
 * Starts the Echo analytics client when the object awakes, then reports a view event, a game-start
 * custom event and the device's model and operating system. Every report follows the start call.
 */
using System.Collections.Generic;
using UnityEngine;

public class EchoClientInit : MonoBehaviour {
public bool useDebugServer;
    // Use this for initialization
    void Awake () {
		// Read in Awake, so the flag has to be set in the inspector before play starts. The debug
		// branch passes three more arguments, including a logging URL.
		if (useDebugServer)
        {
            EchoClient.StartEchoClient("App Name", "appname.appstart.page", "1", "test", "http://echo-log.example/echo?");
        }
        else
        {
            EchoClient.StartEchoClient("App Name", "appname.appstart.page");
        }

        EchoClient.ViewEvent("name", null);

        var gameStartFields = new Dictionary<string, string>();
        gameStartFields.Add("game_start", "main");
        EchoClient.ReportCustomEvent("start", "game", gameStartFields);

        // Both values come from Unity's SystemInfo and are sent under the event name
        // select_message_back.
        var deviceHardware = SystemInfo.deviceModel;
        var deviceSoftware = SystemInfo.operatingSystem;
        var deviceFields = new Dictionary<string, string>();
        deviceFields.Add("device_hardware", deviceHardware);
        deviceFields.Add("device_software", deviceSoftware);
        EchoClient.ReportCustomEvent("select_message_back", "game", deviceFields);

	}
	
}
