// Stand-in for the TUNE (MobileAppTracking) Unity SDK (namespace TuneSDK); not TUNE's code.
// Written from the game's calls (AnalyticsScript): sessions and events are recorded in Tune.Measured
// and reported as "[analytics] Tune <what>".
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace TuneSDK
{
	public class TuneItem
	{
		public string name;
		public double? unitPrice;
		public int? quantity;

		public TuneItem(string name) { this.name = name; }

		public override string ToString()
		{
			string s = name;
			if (quantity.HasValue) s += " x" + quantity.Value;
			if (unitPrice.HasValue) s += " @ " + unitPrice.Value.ToString("0.00", CultureInfo.InvariantCulture);
			return s;
		}
	}

	public class TuneEvent
	{
		public string name;
		public int? level;
		public string attribute1;
		public TuneItem[] eventItems;

		public TuneEvent(string name) { this.name = name; }

		public override string ToString()
		{
			string s = name;
			if (level.HasValue) s += " level=" + level.Value;
			if (attribute1 != null) s += " attribute1=" + attribute1;
			if (eventItems != null && eventItems.Length > 0) s += " items=[" + string.Join(", ", (IEnumerable<TuneItem>)eventItems) + "]";
			return s;
		}
	}

	public static class Tune
	{
		/// Every session and event measured since the process started: "session" or the event as TuneEvent.ToString() gives it.
		public static readonly List<string> Measured = new List<string>();

		static string advertiserId = string.Empty;

		/// <summary>
		/// Only the advertiser id is kept in this stub, and the conversion key is ignored; the TUNE
		/// SDK starts with both.
		/// </summary>
		public static void Init(string advertiserId, string conversionKey)
		{
			Tune.advertiserId = advertiserId ?? string.Empty;
			Debug.Log("Tune initialized for advertiser " + Tune.advertiserId);
		}

		public static void MeasureSession() => Record("session");

		public static void MeasureEvent(TuneEvent tuneEvent)
		{
			if (tuneEvent == null || string.IsNullOrEmpty(tuneEvent.name)) { Debug.Log("Tune: an event needs a name"); return; }
			Record(tuneEvent.ToString());
		}

		static void Record(string what)
		{
			Measured.Add(what);
			Engine.Report("[analytics] Tune " + what);
		}
	}
}
