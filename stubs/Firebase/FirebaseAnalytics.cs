// Stands in for the Firebase Unity SDK's analytics (namespaces Firebase and Firebase.Analytics): each
// logged event prints one line `firebase: <name>`; nothing is sent anywhere. No type named Analytics is
// declared here, since src/ imports this namespace beside UnityEngine.Analytics and calls Analytics.
using System;

namespace Firebase.Analytics
{
	public static class FirebaseAnalytics
	{
		/// <summary>Logs an analytics event by name.</summary>
		public static void LogEvent(string name)
		{
			StandIn.Engine.Print("firebase: " + name);
		}
	}
}
