// Stand-in for Unity Analytics: each event prints one line.
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled }
	public static class Analytics
	{
		public static AnalyticsResult CustomEvent(string customEventName)
		{
			// Printed only, never sent as Unity Analytics would; the result is always Ok.
			Engine.Print("analytics: " + customEventName);
			return AnalyticsResult.Ok;
		}
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			Engine.Print("analytics: " + customEventName + " " + string.Join(" ", eventData.Select(p => p.Key + "=" + p.Value)));
			return AnalyticsResult.Ok;
		}
	}
}
