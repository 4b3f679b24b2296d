// Stand-in for Unity's social API (namespace UnityEngine.SocialPlatforms and class UnityEngine.Social); not Unity's code.
// Written from the game's calls (SocialScript): Social passes every call to the active platform, which
// GooglePlayGames.PlayGamesPlatform.Activate() sets (see GooglePlayGames.cs).
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}

	public interface IAchievement
	{
		string id { get; }
		double percentCompleted { get; }
		bool completed { get; }
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void LoadAchievements(Action<IAchievement[]> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowLeaderboardUI();
	}
}

namespace UnityEngine
{
	public static class Social
	{
		/// The platform every call goes to; PlayGamesPlatform.Activate() sets it.
		public static ISocialPlatform Active { get; set; }

		public static ILocalUser localUser => Platform.localUser;

		public static void LoadAchievements(Action<IAchievement[]> callback) => Platform.LoadAchievements(callback);

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Platform.ReportProgress(achievementID, progress, callback);

		public static void ReportScore(long score, string board, Action<bool> callback) => Platform.ReportScore(score, board, callback);

		public static void ShowLeaderboardUI() => Platform.ShowLeaderboardUI();

		static ISocialPlatform Platform
		{
			get
			{
				if (Active == null) throw new InvalidOperationException("No social platform is active (PlayGamesPlatform.Activate() was not called)");
				return Active;
			}
		}
	}
}
