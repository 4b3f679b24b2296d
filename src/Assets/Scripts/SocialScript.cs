/*
 * Wraps the Google Play Games platform behind Unity's Social API. It activates the platform on
 * Awake, signs the user in or out and switches the UI sprites to match, reports the level as a
 * leaderboard score and as achievement progress, and opens the store page for rating. Scores and
 * achievements are sent only when Social.localUser is authenticated, and they use the Android IDs
 * chosen in Awake.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

public class SocialScript : MonoBehaviour {
		public string android_LeaderboardID;
		public string ios_LeaderboardID;
		public string android_ratemeurl;
		public string ios_ratemeurl;


    public string[] android_achievements;
    public string[] iOS_achievements;

    private string[] achievementIDs;
    private string leaderboardID; 

		public IAchievement[] allAchievements;

	 	public GameObject uiMgr;
		public GameObject analyticsMgr;

        private bool gcLoggedIn;


    /// <summary>
    /// Activate makes Play Games the Social.Active platform, which the cast in logoutGooglePlay
    /// relies on; doing it in Awake puts it in place before any Start signs in or out.
    /// </summary>
    void Awake()
    {
        GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
        GooglePlayGames.PlayGamesPlatform.Activate();

        // Only the Android IDs are copied; the iOS fields are not read here.
        leaderboardID = android_LeaderboardID;

        achievementIDs = android_achievements;
    }


	void Start () 
	{
	}       

	// Update is called once per frame
	void Update () {
	}

    public void loginGooglePlay()
    {
        // Authentication is asynchronous, so the sprite changes when the callback runs: false on
        // success, true on failure.
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                uiMgr.GetComponent<UIScript>().changeGooglePlaySprite(false);

                // The loaded achievements are passed to an empty callback, so the result is not
                // stored.
                Social.LoadAchievements(allAchievements =>
                {
                });
            }
            else
            {
                uiMgr.GetComponent<UIScript>().changeGooglePlaySprite(true);
            }
        });
    }

    /// <summary>
    /// Opens the Android store link, logs a positive rating to analytics and calls
    /// triggerRateMePanel with true.
    /// </summary>
    public void rateMe()
    {
        Application.OpenURL(android_ratemeurl);

        analyticsMgr.GetComponent<AnalyticsScript>().rateMe(true);

        uiMgr.GetComponent<UIScript>().triggerRateMePanel(true);


    }

    public void rejectRateMe()
    {
        analyticsMgr.GetComponent<AnalyticsScript>().rateMe(false);
    }

    /// <summary>
    /// Uses the same Social.localUser authentication as the Google Play sign-in, but here the
    /// sprite call gets true on success.
    /// </summary>
    public void loginGamecenter()
    {
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                Debug.Log("Gamecenter auth success");
                    uiMgr.GetComponent<UIScript>().changeGCSprite(true);

            }
            else
            {
                Debug.Log("Gamecenter auth fail");
                uiMgr.GetComponent<UIScript>().changeGCSprite(false);
            }
        });
    }

    public void logoutGamecenter()
    {
        uiMgr.GetComponent<UIScript>().changeGCSprite(false);

    }

    /// <summary>
    /// Casting Social.Active to PlayGamesPlatform holds after the Activate call in Awake.
    /// </summary>
    public void logoutGooglePlay()
    {       

        ((PlayGamesPlatform)Social.Active).SignOut();
        uiMgr.GetComponent<UIScript>().changeGooglePlaySprite(true);
    }


	public void loadGoogleAchievements()	
	{	
		// When the UI does not mark Play Games as active, a sign-in is started instead of showing
		// the UI.
		if (uiMgr.GetComponent<UIScript>().isGooglePlayActivated)
		{		
                GooglePlayGames.PlayGamesPlatform.Instance.ShowAchievementsUI();
		}
		else
		{
			loginGooglePlay();		
		}
	}

	public void loadGoogleLeaderboard()
	{
		if (uiMgr.GetComponent<UIScript>().isGooglePlayActivated)
		{
                    Social.ShowLeaderboardUI();
		}
		else
			{
			loginGooglePlay();		
		}

	}



    /// <summary>
    /// Each threshold passed reports its achievement at 100 percent; e.g. level 25 reports indices
    /// 0, 1 and 2. achievementIDs needs at least as many entries as the thresholds reached.
    /// </summary>
    public void checkAchievement(int myLevel)
    {
        if (Social.localUser.authenticated)
        {
            if (myLevel > 4)
            {
                    Social.ReportProgress(achievementIDs[0], 100.0, (bool success) =>
                    {

                        Debug.Log(achievementIDs[0] + " reported success");
                    });
            }
            if (myLevel > 9)
            {

                    Social.ReportProgress(achievementIDs[1], 100.0, (bool success) =>
                    {
                        Debug.Log(achievementIDs[1] + " reported success");
                    });
            }
            if (myLevel > 19)
            {

                    Social.ReportProgress(achievementIDs[2], 100.0, (bool success) =>
                    {
                        Debug.Log(achievementIDs[2] + " reported success");
                    });

            }
            if (myLevel > 29)
            {


                    Social.ReportProgress(achievementIDs[3], 100.0, (bool success) =>
                    {
                        Debug.Log(achievementIDs[3] + " reported success");
                    });
            }
            if (myLevel > 39)
            {

                    Social.ReportProgress(achievementIDs[4], 100.0, (bool success) =>
                    {
                        Debug.Log(achievementIDs[4] + " reported success");
                    });

            }

        }
    }

    /// <summary>
    /// Linear search by ID that stops at the first match; returns false when no entry matches.
    /// </summary>
    private bool hasReachedAchievement(string iachievementID)
    {
        bool iHasIt = false;

        for (int j = 0; j < allAchievements.Length; j++)
        {
            if (allAchievements[j].id == iachievementID)
            {
                if (allAchievements[j].completed == true || allAchievements[j].percentCompleted == 100)
                {
                    iHasIt = true;
                }
                else
                {
                    iHasIt = false;
                }
                break;
            }
        }
        return iHasIt;
    }

	public void submitHighScore(int myLevel)
	{
		// The level is sent as the score, and nothing is sent when the user is not signed in.
		if (Social.localUser.authenticated) {
			Social.ReportScore (myLevel, leaderboardID, (bool success) => {
				// handle success or failure
				Debug.Log(success ? "Reported score OK" : "Failed to report score");
			});
		}
	}
}
