/*
 * Shows Google Mobile Ads: a bottom banner is requested once the SDK has initialized, unless the
 * player's neverShowAd is set. Interstitial and rewarded ads are loaded only when
 * requestInterstitial or requestVideoAd is called, and each is shown at most once. When an ad
 * closes it is destroyed and its field is cleared, so the next request loads a fresh one. A
 * finished rewarded video calls ManagerScript.dailyHintSeen, and stopAds removes the banner and
 * interstitial but keeps any loaded rewarded ad.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdScript : MonoBehaviour
{
	[Header("Interstitial levels")]
	public int minLevelToShowInterstitials;
	public int minLevelToChangeToEvery2ToShowInterstitial;

	[Header("Ad unit ids")]
	public string bannerAdUnitId;
	public string interstitialAdUnitId;
	public string rewardedAdUnitId;

	[Header("Other Objects")]
	public GameObject playerMgr;
	public GameObject gameMgr;

	[Header("Ads")]
	public BannerView myBannerAd;
	public InterstitialAd myInterstitialAd;
	public RewardedAd myRewardAd;

	// Use this for initialization
	void Start()
	{
		MobileAds.Initialize((InitializationStatus initStatus) =>
		{
			// The player's neverShowAd flag is read inside the initialization callback, not when
			// Start runs.
			if (!playerMgr.GetComponent<PlayerScript>().neverShowAd)
			{
				requestBanner();
			}
		});
	}

	void requestBanner()
	{
		// An older banner is destroyed before it is replaced, so only one banner view is alive at
		// a time.
		if (myBannerAd != null)
		{
			myBannerAd.Destroy();
		}

		myBannerAd = new BannerView(bannerAdUnitId, AdSize.Banner, AdPosition.Bottom);
		myBannerAd.LoadAd(new AdRequest());
	}

	public void requestInterstitial()
	{
		if (myInterstitialAd != null)
		{
			//one is loaded already
			return;
		}

		InterstitialAd.Load(interstitialAdUnitId, new AdRequest(), (InterstitialAd ad, LoadAdError error) =>
		{
			if (error != null || ad == null)
			{
				Debug.Log("Interstitial failed to load: " + (error != null ? error.GetMessage() : "no ad"));
				return;
			}

			myInterstitialAd = ad;
			ad.OnAdFullScreenContentClosed += () =>
			{
				//shown once: the game requests a new one
				ad.Destroy();
				// The field is cleared only if it still refers to this ad, so a newer ad stored in
				// it is kept.
				if (myInterstitialAd == ad)
				{
					myInterstitialAd = null;
				}
			};
		});
	}

	public void ShowInterstitial()
	{
		if (myInterstitialAd != null)
		{
			myInterstitialAd.Show();
		}
		else
		{
			Debug.Log("Interstitial not loaded yet");
		}
	}

	public void requestVideoAd()
	{
		if (myRewardAd != null)
		{
			//one is loaded already
			return;
		}

		RewardedAd.Load(rewardedAdUnitId, new AdRequest(), (RewardedAd ad, LoadAdError error) =>
		{
			if (error != null || ad == null)
			{
				Debug.Log("Rewarded ad failed to load: " + (error != null ? error.GetMessage() : "no ad"));
				return;
			}

			myRewardAd = ad;
			ad.OnAdFullScreenContentClosed += () =>
			{
				//shown once: the game requests a new one
				ad.Destroy();
				if (myRewardAd == ad)
				{
					myRewardAd = null;
				}
			};
		});
	}

	public void ShowVideo()
	{
		if (myRewardAd != null)
		{
			myRewardAd.Show((Reward reward) =>
			{
				gameMgr.GetComponent<ManagerScript>().dailyHintSeen();
			});
		}
		else
		{
			Debug.Log("Rewarded ad not loaded yet, requesting one");
			// The button press that finds no ad shows nothing; it only starts a load for a later
			// press.
			requestVideoAd();
		}
	}

	public void stopAds()
	{
		if (myBannerAd != null)
		{
			myBannerAd.Destroy();
			myBannerAd = null;
		}

		if (myInterstitialAd != null)
		{
			myInterstitialAd.Destroy();
			myInterstitialAd = null;
		}
	}
}
