// Stand-in for the Facebook SDK for Unity (namespace Facebook.Unity); not Facebook's code.
// Written from the game's calls (AnalyticsScript): Init succeeds at once, nobody logs in, and every
// app event is recorded in FB.LoggedEvents and reported as "[analytics] Facebook <event> <parameters>".
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public delegate void HideUnityDelegate(bool isUnityShown);

	/// The answer to a login; the game never asks for one, so it is never made.
	public interface ILoginResult { }

	/// The signed-in user's token; nobody signs in here, so CurrentAccessToken stays null.
	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; private set; }
		public string UserId { get; private set; }
		public IEnumerable<string> Permissions { get; private set; }
	}

	public static class FB
	{
		/// Every app event logged since the process started, as "<event>" or "<event> <valueToSum> <parameters as JSON>".
		public static readonly List<string> LoggedEvents = new List<string>();

		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
		{
			IsInitialized = true;
			Debug.Log("Facebook SDK initialized");
			if (onInitComplete != null) onInitComplete();
		}

		public static void ActivateApp()
		{
			if (!IsInitialized) { Debug.Log("Facebook: ActivateApp before FB.Init, ignored"); return; }
			Record("fb_mobile_activate_app", null, null);
		}

		public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
		{
			if (!IsInitialized) { Debug.Log("Facebook: LogAppEvent before FB.Init, ignored: " + logEvent); return; }
			Record(logEvent, valueToSum, parameters);
		}

		static void Record(string logEvent, float? valueToSum, Dictionary<string, object> parameters)
		{
			string line = logEvent;
			if (valueToSum.HasValue) line += " " + valueToSum.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
			if (parameters != null) line += " " + JsonConvert.SerializeObject(parameters);
			LoggedEvents.Add(line);
			Engine.Report("[analytics] Facebook " + line);
		}
	}
}
