// Stand-in for the analytics service that EchoClient reports to (it can't be had here): it takes
// the client's start, view events and custom events with their labels, and prints each.
using System;
using System.Collections.Generic;
using System.Linq;

public static class EchoService {

	// mode, site and address: the debug server's, or null for the live one.
	public static void Start (string appName, string counterName, string mode, string site, string address) {
		Console.WriteLine("analytics: start " + appName + ", counter " + counterName + (mode == null ? string.Empty : ", debug server mode " + mode + ", site " + site + ", at " + address));
	}

	public static void View (string counterName, Dictionary<string, string> labels) {
		Console.WriteLine("analytics: view " + counterName + Labels(labels));
	}

	public static void Custom (string eventType, string eventName, Dictionary<string, string> labels) {
		Console.WriteLine("analytics: event " + eventType + " " + eventName + Labels(labels));
	}

	static string Labels (Dictionary<string, string> labels) {
		return labels == null ? string.Empty : " {" + string.Join(", ", labels.Select(l => l.Key + "=" + l.Value)) + "}";
	}
}
