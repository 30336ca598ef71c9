using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Starting and reporting through this class are handed on to the analytics service.
/// </summary>
public class EchoClient {
    public EchoClient()
    {
    }

    public static void StartEchoClient(string appName, string counterName, string mode, string comscore_site, string comscore_url)
    {   
        EchoService.Start(appName, counterName, mode, comscore_site, comscore_url);
    }

    /// <summary>
    /// Starts the echo client with default aggregation parameters.
    /// </summary>
    /// <param name="appName">App name.</param>
    /// <param name="counterName">Counter name.</param>
    public static void StartEchoClient(string appName, string counterName)
    {   
        EchoService.Start(appName, counterName, null, null, null);
    }
	
	/// <summary>
	/// Reports the custom event with no labels.
	/// </summary>
	/// <param name="eventType">Event type.</param>
	/// <param name="eventName">Event name.</param>
    public static void ReportCustomEvent(string eventType, string eventName)
    {
        // Sends null labels when there are none.
        ReportCustomEvent(eventType, eventName, null);
    }

	/// <summary>
	/// Reports the custom event.
	/// </summary>
	/// <param name="eventType">Event type.</param>
	/// <param name="eventName">Event name.</param>
	/// <param name="labels">Labels.</param>
    public static void ReportCustomEvent(string eventType, string eventName, Dictionary<string, string> labels)
    { 
        EchoService.Custom(eventType, eventName, labels);
    }

	/// <summary>
	/// Views the event.
	/// </summary>
	/// <param name="counterName">Counter name.</param>
	/// <param name="labels">Labels.</param>
    public static void ViewEvent(string counterName, Dictionary<string, string> labels)
    {
        EchoService.View(counterName, labels);
    }
}
