/*
 * Sends gameplay analytics to three services: Unity Analytics custom events, Facebook App Events
 * and TuneSDK events. Awake starts the Facebook and Tune SDKs and opens a Tune session. The public
 * report methods are called from gameplay code and read the current level and hint count from the
 * PlayerScript on playerMgr. Facebook events go out only once FB.IsInitialized is true, while
 * Unity and Tune events are sent regardless. Unity's lifecycle callbacks report time played when
 * the app pauses, loses focus or quits, and open a new Tune session on resume.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Events;
using Facebook.Unity;
using UnityEngine.Purchasing;
using System;


public class AnalyticsScript : MonoBehaviour {

    /// <summary>
    /// Must carry a PlayerScript component, which every report method except reportLevelCompleted
    /// reads.
    /// </summary>
    public GameObject playerMgr;

    List<string> perms = new List<string>() { "public_profile", "email", "user_friends" };

    public string tune_ios_advertiser_id;
    public string tune_ios_conversion_key;

    public string tune_android_advertiser_id;
    public string tune_android_conversion_key;

    private void Awake()
    {
        // Init runs only on the first load; if the SDK is already up, the launch is logged
        // straight away.
        if (!FB.IsInitialized)
        {
            FB.Init(FBInitCallback, FBOnHideUnity);
        }
        else
        {
            FB.ActivateApp();
        }

        // Tune is initialised only when an Android advertiser id is set, but MeasureSession below
        // runs either way.
        if (tune_android_advertiser_id != string.Empty)
        {
            TuneSDK.Tune.Init(tune_android_advertiser_id, tune_android_conversion_key);
        }
        

        TuneSDK.Tune.MeasureSession();

    }

    // Use this for initialization
    void Start () {
        
    }

    private void FBInitCallback()
    {
        if (FB.IsInitialized)
        {
            // Signal an app activation App Event
            FB.ActivateApp();
            // Continue with Facebook SDK
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    /// <summary>
    /// Called when Facebook UI covers or uncovers the game; a timeScale of 0 freezes time-scaled
    /// movement until focus returns.
    /// </summary>
    private void FBOnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            // Pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        }
    }

    private void FBAuthCallback(ILoginResult result)
    {
        // On login, logs the user id and each permission granted by the current access token.
        if (FB.IsLoggedIn)
        {
            AccessToken aToken = AccessToken.CurrentAccessToken;
            Debug.Log(aToken.UserId);
            // Print current access token's granted permissions
            foreach (string perm in aToken.Permissions)
            {
                Debug.Log(perm);
            }
        }
        else
        {
            Debug.Log("User cancelled login");
        }
    }

    /// <summary>
    /// Builds a rough absolute second count so that two timestamps can be subtracted, treating
    /// every year as 365 days.
    /// </summary>
    long convertDateTimeToSeconds(DateTime dateTimeToConvert)
    {
        int iMinute = 60;
        int iHour = 60 * iMinute;
        int iDay = 24 * iHour;

        // Year is multiplied by a double because 2024 years of 31,536,000 seconds is far beyond
        // the 32-bit int range.
        double iYear = 365 * iDay;

        // Example: a start of 10:00:00 and a finish of 10:02:30 on the same day differ only in the
        // minute and second terms, so 120 + 30 gives 150.
        return (long)(dateTimeToConvert.Year * iYear) + (dateTimeToConvert.DayOfYear * iDay) + (dateTimeToConvert.Hour * iHour) + (dateTimeToConvert.Minute * iMinute) + dateTimeToConvert.Second;
    }

    public void rateMe(Boolean bOpen)
    {
        Dictionary<string, object> levelData = new Dictionary<string, object>();
        // The level is read from PlayerScript at call time, not passed in.
        levelData.Add("level", playerMgr.GetComponent<PlayerScript>().currLevel);
        
        if (bOpen)
        {
            Analytics.CustomEvent("acceptedRateMe", levelData);

            if (FB.IsInitialized)
            {
                FB.LogAppEvent("acceptedrateme", parameters: levelData);
            }

            TuneSDK.Tune.MeasureEvent(new TuneSDK.TuneEvent("acceptedrateme") { level = playerMgr.GetComponent<PlayerScript>().currLevel });

        }
        else
        {
            Analytics.CustomEvent("rejectedRateMe", levelData);

            if (FB.IsInitialized)
            {
                FB.LogAppEvent("rejectedrateme", parameters: levelData);
            }

            TuneSDK.Tune.MeasureEvent(new TuneSDK.TuneEvent("rejectedrateme") { level = playerMgr.GetComponent<PlayerScript>().currLevel });
        }

        // Runs after either answer, so declining also updates the rated status.
        playerMgr.GetComponent<PlayerScript>().updateRatedStatus();
    }

    public void reportLevelCompleted(int iLevel, DateTime startTime, int iRetries)
    {
        Dictionary<string, object> levelData = new Dictionary<string, object>();
        levelData.Add("level", iLevel);
        levelData.Add("retries", iRetries);
        levelData.Add("secondsTaken", convertDateTimeToSeconds(System.DateTime.Now) - convertDateTimeToSeconds(startTime));

        // Facebook keeps the structured dictionary. levelData is then pointed at a new dictionary,
        // so the Facebook data is left unchanged.
        Dictionary<string, object> fbLevelData = levelData;

        levelData = new Dictionary<string, object>();
        // Unity gets a single packed string. The elapsed time is computed again with a fresh Now,
        // so it can differ by a second from the Facebook value.
        levelData.Add("Data", "Level=" + iLevel + ",retries=" + iRetries + ",secondsTaken=" + (convertDateTimeToSeconds(System.DateTime.Now) - convertDateTimeToSeconds(startTime)));

        Analytics.CustomEvent("levelCompleted", levelData);

        if (FB.IsInitialized)
        {
            FB.LogAppEvent("fb_mobile_level_achieved", parameters: fbLevelData);
        }

        TuneSDK.Tune.MeasureEvent(new TuneSDK.TuneEvent("level_achieved") { level = iLevel });
    }

    public void reportTimePlayed()
    {
        // This counts seconds since the last scene load, not since the app started.
        float f = Time.timeSinceLevelLoad;
        Dictionary<string, object> levelData = new Dictionary<string, object>();
        levelData.Add("timeSpentInGame", f);
        Analytics.CustomEvent("gameQuitOrPaused", levelData);

        // Tune takes the time as text in attribute1.
        TuneSDK.Tune.MeasureEvent(new TuneSDK.TuneEvent("time_spent_this_session") { level = playerMgr.GetComponent <PlayerScript>().currLevel, attribute1 = "" + f } );
    }

    public void reportRestartLevel(int iRetries)
    {

        TuneSDK.Tune.MeasureEvent(new TuneSDK.TuneEvent("restarted_level") { level = playerMgr.GetComponent<PlayerScript>().currLevel });

        // Unity gets only the level, while Facebook below also gets the retry count.
        Analytics.CustomEvent("levelRestarted", new Dictionary<string, object>
        {
            { "level", playerMgr.GetComponent<PlayerScript>().currLevel },
        });

        // FB
        Dictionary<string, object> levelData = new Dictionary<string, object>();
        levelData.Add("level", playerMgr.GetComponent<PlayerScript>().currLevel);
        levelData.Add("retries", iRetries);
        

        if (FB.IsInitialized)
        {
            FB.LogAppEvent("restartedLevel", parameters: levelData);
        }

    }

    public void reportPurchasedIAP(int numOfHints, float priceOfHints)
    {
       

        Dictionary<string, object> levelData = new Dictionary<string, object>();
        levelData.Add("level", playerMgr.GetComponent<PlayerScript>().currLevel);
        // This is the hint count PlayerScript holds when the report is made, separate from the
        // numOfHints argument.
        levelData.Add("currnumofhints", playerMgr.GetComponent<PlayerScript>().numOfHints);
        levelData.Add("numofhintsbought", numOfHints);

        Dictionary<string, object> fbLevelData = levelData;

        levelData = new Dictionary<string, object>();
        levelData.Add("Data", "Level=" + playerMgr.GetComponent<PlayerScript>().currLevel + ",currnumofhints=" + playerMgr.GetComponent<PlayerScript>().numOfHints + ",numofhintsbought=" + numOfHints);

        Analytics.CustomEvent("hintsBought", levelData);

        if (FB.IsInitialized)
        {
            FB.LogAppEvent("fb_mobile_purchase", parameters: fbLevelData);
        }

        TuneSDK.TuneEvent purchaseEvent = new TuneSDK.TuneEvent("purchase");
        // The purchase is logged as one item line, so revenue is priceOfHints times numOfHints.
        TuneSDK.TuneItem[] items = { new TuneSDK.TuneItem("iap_hints") { unitPrice = priceOfHints, quantity = numOfHints } };
        purchaseEvent.eventItems = items;
        purchaseEvent.level = playerMgr.GetComponent<PlayerScript>().currLevel;
        TuneSDK.Tune.MeasureEvent(purchaseEvent);
    }


    public void OnApplicationQuit()
    {
        reportTimePlayed();
        
    }

    public void OnApplicationPause ( bool pause )
    {
        if (pause)
        {
            reportTimePlayed();
        }

        // Resuming from a pause opens a new Tune session.
        if (pause == false)
        {
            TuneSDK.Tune.MeasureSession();
        }

        
    }

    public void OnApplicationFocus ( bool focus )
    {
        if (focus == false)
        {
            reportTimePlayed();
        }

        
    }

    void Update () {
	
	}
}
