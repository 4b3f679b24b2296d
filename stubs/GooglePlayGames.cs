// Stand-in for the Google Play Games plugin for Unity (namespaces GooglePlayGames and GooglePlayGames.BasicApi); not Google's code.
// Written from the game's calls (SocialScript): a local player who is signed in when asked and can sign out.
// Achievement progress and leaderboard scores reported while signed in are kept (in this process) and the
// achievements and leaderboard screens list them. What a player would see is reported with "[social]".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
	/// One achievement of the signed-in player, as the Play Games service keeps it.
	public class Achievement : IAchievement
	{
		public string id { get; internal set; }
		public double percentCompleted { get; internal set; }
		public bool completed => percentCompleted >= 100.0;
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		public static bool DebugLogEnabled;

		internal static PlayGamesPlatform instance;   // a new one for each launch of the engine

		readonly LocalPlayer player = new LocalPlayer();
		readonly List<Achievement> achievements = new List<Achievement>();
		readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();

		PlayGamesPlatform() { }

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (instance == null) instance = new PlayGamesPlatform();
				return instance;
			}
		}

		/// Makes Play Games the platform behind UnityEngine.Social.
		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			Log("activated as Social.Active");
			return Instance;
		}

		public ILocalUser localUser => player;

		public void SignOut()
		{
			if (!player.authenticated) { Log("sign out: nobody is signed in"); return; }
			player.authenticated = false;
			Engine.Report("[social] signed out of Google Play");
		}

		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			IAchievement[] list = player.authenticated ? achievements.ToArray() : new IAchievement[0];
			if (callback != null) callback(list);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (!player.authenticated || string.IsNullOrEmpty(achievementID))
			{
				Log("ReportProgress refused: " + (player.authenticated ? "no achievement id" : "not signed in"));
				if (callback != null) callback(false);
				return;
			}
			Achievement a = achievements.Find(x => x.id == achievementID);
			if (a == null) { a = new Achievement { id = achievementID }; achievements.Add(a); }
			if (progress > a.percentCompleted && !a.completed)
			{
				a.percentCompleted = Math.Min(progress, 100.0);
				Engine.Report(a.completed
					? "[social] achievement unlocked: " + achievementID
					: "[social] achievement " + achievementID + " " + Percent(a.percentCompleted));
			}
			else Log("achievement " + achievementID + " already at " + Percent(a.percentCompleted));
			if (callback != null) callback(true);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (!player.authenticated || string.IsNullOrEmpty(board))
			{
				Log("ReportScore refused: " + (player.authenticated ? "no leaderboard id" : "not signed in"));
				if (callback != null) callback(false);
				return;
			}
			if (!bestScores.TryGetValue(board, out long best) || score > best)
			{
				bestScores[board] = score;
				Engine.Report("[social] leaderboard " + board + ": new best score " + score);
			}
			else Log("score " + score + " is not above the best " + best + " on " + board);
			if (callback != null) callback(true);
		}

		public void ShowAchievementsUI()
		{
			if (!player.authenticated) { Log("ShowAchievementsUI: not signed in"); return; }
			string list = achievements.Count == 0 ? "none yet"
				: string.Join(", ", achievements.Select(a => a.id + (a.completed ? " unlocked" : " " + Percent(a.percentCompleted))));
			Engine.Report("[social] achievements screen: " + list);
		}

		public void ShowLeaderboardUI()
		{
			if (!player.authenticated) { Log("ShowLeaderboardUI: not signed in"); return; }
			string list = bestScores.Count == 0 ? "no scores yet"
				: string.Join(", ", bestScores.Select(s => s.Key + " best " + s.Value));
			Engine.Report("[social] leaderboard screen: " + list);
		}

		static string Percent(double p) => p.ToString("0.#", CultureInfo.InvariantCulture) + "%";

		static void Log(string text)
		{
			if (DebugLogEnabled) Debug.Log("[Play Games] " + text);
		}

		/// The phone's player: signed in as soon as the game asks.
		class LocalPlayer : ILocalUser
		{
			public bool authenticated { get; internal set; }

			public void Authenticate(Action<bool> callback)
			{
				if (!authenticated)
				{
					authenticated = true;
					Engine.Report("[social] signed in to Google Play");
				}
				if (callback != null) callback(true);
			}
		}
	}
}
