// Stand-in for Unity's UnityEngine.Analytics: custom events are accepted and dropped (nothing is sent).
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled, TooManyItems, SizeLimitReached, TooManyRequests, InvalidData, UnsupportedPlatform }

	public static class Analytics
	{
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData) { return AnalyticsResult.Ok; }
		public static AnalyticsResult CustomEvent(string customEventName, Vector3 position) { return AnalyticsResult.Ok; }
	}
}
