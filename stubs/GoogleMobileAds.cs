// Stand-in for the Google Mobile Ads Unity plugin (namespace GoogleMobileAds.Api, the Load/Show API); not Google's code.
// Written from AdScript's calls. An ad with an ad unit id loads at once (the load callback runs before Load returns);
// the banner shows as soon as it is loaded; showing an interstitial shows and closes it; showing a rewarded ad
// gives its reward, then closes it. A full-screen ad shows once. What a player would see is reported with "[ads]".
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class InitializationStatus { }

	public static class MobileAds
	{
		public static void Initialize(Action<InitializationStatus> initCompleteAction)
		{
			Debug.Log("Mobile Ads initialized");
			if (initCompleteAction != null) initCompleteAction(new InitializationStatus());
		}
	}

	public class AdRequest { }

	public class LoadAdError
	{
		readonly string message;
		internal LoadAdError(string message) { this.message = message; }
		public string GetMessage() => message;
	}

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize(320, 50);

		readonly int width, height;
		public AdSize(int width, int height) { this.width = width; this.height = height; }
		public override string ToString() => width + "x" + height;
	}

	public enum AdPosition
	{
		Bottom = 1,
	}

	public class Reward
	{
		public string Type;
		public double Amount;
	}

	public class BannerView
	{
		readonly string adUnitId;
		readonly AdSize size;
		readonly AdPosition position;
		bool shown, destroyed;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			this.adUnitId = adUnitId;
			size = adSize;
			this.position = position;
		}

		/// Loads the banner and, loaded, shows it.
		public void LoadAd(AdRequest request)
		{
			if (destroyed) { Debug.Log("BannerView: LoadAd after Destroy, ignored"); return; }
			if (string.IsNullOrEmpty(adUnitId)) { Debug.Log("BannerView: no ad unit id, no banner"); return; }
			if (shown) return;
			shown = true;
			Engine.Report("[ads] banner shown (" + size + ", " + position.ToString().ToLowerInvariant() + ")");
		}

		public void Destroy()
		{
			if (destroyed) return;
			destroyed = true;
			if (shown) { shown = false; Engine.Report("[ads] banner removed"); }
		}
	}

	/// What interstitial and rewarded ads share: an ad unit id that must be given, and one showing.
	sealed class FullScreenShowing
	{
		readonly string kind;
		bool used;
		internal bool destroyed;

		internal FullScreenShowing(string kind) { this.kind = kind; }

		internal static LoadAdError CheckUnit(string adUnitId) => string.IsNullOrEmpty(adUnitId) ? new LoadAdError("Invalid ad unit id (empty)") : null;

		internal bool Open()
		{
			if (destroyed || used) { Debug.Log(kind + ": " + (destroyed ? "destroyed" : "already shown") + ", not shown again"); return false; }
			used = true;
			Engine.Report("[ads] " + kind + " shown");
			return true;
		}

		internal void Close(Action closed)
		{
			Engine.Report("[ads] " + kind + " closed");
			if (closed != null) closed();
		}
	}

	public class InterstitialAd
	{
		readonly FullScreenShowing showing = new FullScreenShowing("interstitial");

		public event Action OnAdFullScreenContentClosed;

		InterstitialAd() { }

		public static void Load(string adUnitId, AdRequest request, Action<InterstitialAd, LoadAdError> adLoadCallback)
		{
			LoadAdError error = FullScreenShowing.CheckUnit(adUnitId);
			if (adLoadCallback != null) adLoadCallback(error == null ? new InterstitialAd() : null, error);
		}

		public void Show()
		{
			if (showing.Open()) showing.Close(OnAdFullScreenContentClosed);
		}

		public void Destroy() => showing.destroyed = true;
	}

	public class RewardedAd
	{
		readonly FullScreenShowing showing = new FullScreenShowing("rewarded ad");

		public event Action OnAdFullScreenContentClosed;

		RewardedAd() { }

		public static void Load(string adUnitId, AdRequest request, Action<RewardedAd, LoadAdError> adLoadCallback)
		{
			LoadAdError error = FullScreenShowing.CheckUnit(adUnitId);
			if (adLoadCallback != null) adLoadCallback(error == null ? new RewardedAd() : null, error);
		}

		/// Plays the ad to its end: the reward is earned, then the ad closes.
		public void Show(Action<Reward> userRewardEarnedCallback)
		{
			if (!showing.Open()) return;
			Engine.Report("[ads] reward earned");
			if (userRewardEarnedCallback != null) userRewardEarnedCallback(new Reward { Type = "reward", Amount = 1 });
			showing.Close(OnAdFullScreenContentClosed);
		}

		public void Destroy() => showing.destroyed = true;
	}
}
