// Stand-in for Unity Analytics (namespace UnityEngine.Analytics); not Unity's code.
// Written from the game's calls (AnalyticsScript): each custom event is recorded in Analytics.SentEvents
// and reported as "[analytics] Unity <event> <data as JSON>".
using System.Collections.Generic;
using Newtonsoft.Json;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult
	{
		Ok = 0,
	}

	public static class Analytics
	{
		/// Every custom event sent since the process started, as "<event> <data as JSON>".
		public static readonly List<string> SentEvents = new List<string>();

		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			string line = customEventName + " " + JsonConvert.SerializeObject(eventData ?? new Dictionary<string, object>());
			SentEvents.Add(line);
			Engine.Report("[analytics] Unity " + line);
			return AnalyticsResult.Ok;
		}
	}
}
