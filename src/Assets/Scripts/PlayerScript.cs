/*
 * Keeps the player's progress and settings in PlayerPrefs and mirrors them in public fields that
 * the UI, ad, audio and social managers read. Start writes a default for each key on first run,
 * loads the values, and passes them on to the sound, social sign-in and language managers. It then
 * clamps the current and highest level to what the level manager reports as available. Later calls
 * such as incrementLevel, increaseHints, decreaseHints and the update methods change a field and
 * write its key back at once, so the saved copy and the field stay in step.
 */
using UnityEngine;
using System.Collections;
using System;

public class PlayerScript : MonoBehaviour {

    [Header("Other Objects")]
    public GameObject gameMgr;
    public GameObject uiMgr;
    public GameObject socialMgr;
    public GameObject audioMgr;
    public GameObject levelMgr;
    public GameObject adMgr;

    [Header("My Attributes")]
    public int currLevel = 1;
    public int numOfHints = 3;
    public int highestLevel = 1;
    public bool showEnglish = true;
    public bool neverShowAd;
    public bool googleplayLoggedIn;
    public bool hasRated;
    public bool isDebug;
    public bool gcLoggedIn;
    public string dailyDate;
    public bool hintbuttonPressed;

	// Use this for initialization
	void Start () {
        // On first run, playerlevel is stored as 0 and playerhighestlevel takes the inspector
        // value of currLevel (1 by default); the stored 0 later makes the level select text show
        // 1.
        if (!PlayerPrefs.HasKey("playerlevel"))
        {
            PlayerPrefs.SetInt("playerlevel", 0);
            PlayerPrefs.SetInt("playerhighestlevel", currLevel);
            currLevel = 0;
        }
        // Read back after the default step, so both fields come from PlayerPrefs whether or not
        // this is the first run.
        currLevel = PlayerPrefs.GetInt("playerlevel");
        highestLevel = PlayerPrefs.GetInt("playerhighestlevel");

        if (currLevel > 0)
        { uiMgr.GetComponent<UIScript>().levelSelectLevelText.text = "" + currLevel; }
         
        if (!PlayerPrefs.HasKey("playerhints"))
        {
            PlayerPrefs.SetInt("playerhints", 3);
        }
        numOfHints = PlayerPrefs.GetInt("playerhints");

        if (!PlayerPrefs.HasKey("boughtenoughtocancelad"))
        {
            PlayerPrefs.SetInt("boughtenoughtocancelad", 0);
        }
        // Only stored values of 0 and 1 are handled; any other value leaves neverShowAd at its
        // inspector value.
        if (PlayerPrefs.GetInt("boughtenoughtocancelad") == 0)
        {
            neverShowAd = false;
        }
        else if (PlayerPrefs.GetInt("boughtenoughtocancelad") == 1)
        {
            neverShowAd = true;
        }


        if (!PlayerPrefs.HasKey("googleplayloggedin"))
        {
            PlayerPrefs.SetInt("googleplayloggedin", 0);
        }
        // The saved sign-in flag decides whether SocialScript signs in again or signs out at
        // start-up, and the field is set to match.
        if (PlayerPrefs.GetInt("googleplayloggedin") == 0)
        {
            googleplayLoggedIn = false;
            socialMgr.GetComponent<SocialScript>().logoutGooglePlay();
            
        }
        else if (PlayerPrefs.GetInt("googleplayloggedin") == 1)
        {
            googleplayLoggedIn = true;
            socialMgr.GetComponent<SocialScript>().loginGooglePlay();
        }




        if (!PlayerPrefs.HasKey("gamecenterloggedin"))
        {
            PlayerPrefs.SetInt("gamecenterloggedin", 0);
        }
        if (PlayerPrefs.GetInt("gamecenterloggedin") == 0)
        {
            gcLoggedIn = false;
            socialMgr.GetComponent<SocialScript>().logoutGamecenter();
        }
        else if (PlayerPrefs.GetInt("gamecenterloggedin") == 1)
        {
            gcLoggedIn = true;
            socialMgr.GetComponent<SocialScript>().loginGamecenter();
        }
        



        if (!PlayerPrefs.HasKey("mutesound"))
        {
            PlayerPrefs.SetInt("mutesound", 0);
        }
        // Any non-zero stored value mutes, unlike the 0/1 checks above.
        if (PlayerPrefs.GetInt("mutesound") == 0)
        {
            audioMgr.GetComponent<AudioScript>().toggleMuteSound(false);
        }
        else
        {
            audioMgr.GetComponent<AudioScript>().toggleMuteSound(true);
        }


        if (!PlayerPrefs.HasKey("hasrated"))
        {
            PlayerPrefs.SetInt("hasrated", 0);
        }
        // Only a stored 1 sets the flag; otherwise hasRated keeps its inspector value.
        if (PlayerPrefs.GetInt("hasrated") == 1)
        {
            hasRated = true;
        }

        if (!PlayerPrefs.HasKey("hintbuttonpressed"))
        {
            PlayerPrefs.SetInt("hintbuttonpressed", 0);
        }
        if (PlayerPrefs.GetInt("hintbuttonpressed") == 1)
        {
            hintbuttonPressed = true;
        }


        if (!PlayerPrefs.HasKey("dailyhint"))
        {
            // The default is yesterday's date, so the daily check treats today as not yet seen on
            // a fresh install.
            PlayerPrefs.SetString("dailyhint", getDefaultDate());
        }
        dailyDate = PlayerPrefs.GetString("dailyhint");

        if(!PlayerPrefs.HasKey("showenglish")) { PlayerPrefs.SetInt("showenglish", 1); }
        if (PlayerPrefs.GetInt("showenglish") == 1) { showEnglish = true; } else { showEnglish = false; }

        // The language is applied from a coroutine a tenth of a second later, and only when the UI
        // manager has a localize manager assigned.
        if (uiMgr.GetComponent<UIScript>().localizeMgr != null)
        { StartCoroutine(WaitAndSet(showEnglish)); }

        if(isDebug)
        {
            // In debug mode the saved highest level is raised to the level count, or to a fixed
            // cap without a level manager; highestLevel was already read above, so the new saved
            // value is picked up on the next start.
            if(GameObject.FindGameObjectWithTag("LevelManager") != null)
            {
                PlayerPrefs.SetInt("playerhighestlevel", GameObject.FindGameObjectWithTag("LevelManager").GetComponent<LevelsScript>().allLevels.Length);
            }
            else
            { PlayerPrefs.SetInt("playerhighestlevel", 193); }
        }

        int safeHighestAvailLevel = 0;

        // Without a level manager, 199 is used as the cap.
        if(levelMgr != null)
        { safeHighestAvailLevel = levelMgr.GetComponent<LevelsScript>().highestAvailLevel(); }
        else
        { safeHighestAvailLevel = 199; }
        

        // Both levels are clamped to the cap and the clamped value is saved, e.g. highestLevel 250
        // with a cap of 120 becomes 120 in the field and in PlayerPrefs.
        if (highestLevel > safeHighestAvailLevel)
        { highestLevel = safeHighestAvailLevel; PlayerPrefs.SetInt("playerhighestlevel", highestLevel); }
        if (currLevel > safeHighestAvailLevel)
        { currLevel = safeHighestAvailLevel; PlayerPrefs.SetInt("playerlevel", currLevel); }

        // Level 0 means no level has been played yet, so the level select shows 1.
        if (currLevel == 0)
        {
            uiMgr.GetComponent<UIScript>().updatelevelselectText(1);
        }
        else
        {
            uiMgr.GetComponent<UIScript>().updatelevelselectText(currLevel);
        }
    }

    /// <summary>
    /// Waits 0.1 seconds, then calls setLanguage with false as its second argument.
    /// </summary>
    IEnumerator WaitAndSet(bool bEng)
    {
        yield return new WaitForSeconds(0.1f);
        uiMgr.GetComponent<UIScript>().localizeMgr.GetComponent<LocalizeScript>().setLanguage(bEng, false);
    }

    /// <summary>
    /// Flips the language flag and saves it as 1 or 0; setLanguage is not called here.
    /// </summary>
    public void toggleShowEnglish()
    {
        showEnglish = !showEnglish;
        if (showEnglish)
        { PlayerPrefs.SetInt("showenglish", 1); }
        else
        { PlayerPrefs.SetInt("showenglish", 0); }
    }

	public string getDefaultDate()
	{
		// Yesterday's date in the current culture's short format, the same format that
		// checkIfDailyAdSeen parses.
		return DateTime.Today.Subtract(TimeSpan.FromDays(1)).ToShortDateString ();
	}

  public string getTodayDate()
    {
        return DateTime.Today.ToShortDateString();
    }


   /// <summary>
   /// Returns false only when highestLevel is above 4, today is later than dailyDate and the ad
   /// manager already holds a reward ad. With highestLevel 5, dailyDate yesterday and no reward ad,
   /// it requests a video ad and still returns true.
   /// </summary>
   public bool checkIfDailyAdSeen()
        {
        bool dailyAdSeen = true;
        // Parsed with the current culture, matching the ToShortDateString strings stored under
        // dailyhint.
        DateTime dailyTimeChecker = DateTime.Parse(dailyDate);
        if (highestLevel > 4)
        {
            if (DateTime.Today.CompareTo(dailyTimeChecker) > 0) //> 0 means first operand is later
            {
                dailyAdSeen = false;

                if (adMgr.GetComponent<AdScript>().myRewardAd == null)
                {
                    adMgr.GetComponent<AdScript>().requestVideoAd();
                    dailyAdSeen = true;
                }
            }
        }
        return dailyAdSeen;
   }

    public void updateDailyAdSeen()
    {
        // Storing today makes checkIfDailyAdSeen return true until the date changes; the field is
        // then read back from the saved key.
        dailyDate = DateTime.Today.ToShortDateString();
        PlayerPrefs.SetString("dailyhint", dailyDate);
        dailyDate = PlayerPrefs.GetString("dailyhint");
    }

    public void updateRatedStatus()
    {
        hasRated = true;
        PlayerPrefs.SetInt("hasrated", 1);
    }

    /// <summary>
    /// 0 means signed out and any other value signed in; only the flag is saved, no sign-in or
    /// sign-out call is made.
    /// </summary>
    public void updateLoginGooglePlay(int i)
    {
        PlayerPrefs.SetInt("googleplayloggedin", i);
        if (i == 0)
        {
            googleplayLoggedIn = false;
        }
        else
        {
            googleplayLoggedIn = true;
        }
    }

    public void updateLoginGameCenter(int i)
    {
        PlayerPrefs.SetInt("gamecenterloggedin", i);
        if (i == 0)
        {
            gcLoggedIn = false;
        }
        else
        {
            gcLoggedIn = true;
        }
    }

    /// <summary>
    /// Saved as 1 so that Start sets neverShowAd on later runs, while stopAds ends ads in this
    /// session.
    /// </summary>
    public void updateCancelAd()
    {
        PlayerPrefs.SetInt("boughtenoughtocancelad", 1);
        neverShowAd = true;
       adMgr.GetComponent<AdScript>().stopAds();
    }


       public void initMe()
       {
  uiMgr.GetComponent<UIScript>().updateLevelText(currLevel);
       }

       /// <summary>
       /// Adds to the count, saves it and refreshes the hint counter text.
       /// </summary>
       public void increaseHints(int i)
       {
            numOfHints+= i;
            PlayerPrefs.SetInt("playerhints", numOfHints);
            uiMgr.GetComponent<UIScript>().updateHintsText(numOfHints);

       

  //Enable my HINTS button if it was diabled
        gameMgr.GetComponent<ManagerScript>().allButtons[7].GetComponent<ButtonScript>().initMeAsHint();
       }

       public void decreaseHints(int i)
       {
        // In debug mode hints are not spent and nothing is saved.
        if (!isDebug)
        {
            numOfHints -= i;

            // Records that a hint was used, and saves it so it survives restarts.
            hintbuttonPressed = true;
            PlayerPrefs.SetInt("hintbuttonpressed", 1);

            PlayerPrefs.SetInt("playerhints", numOfHints);
            uiMgr.GetComponent<UIScript>().updateHintsText(numOfHints);

            // When the count reaches exactly 0, the hint button at index 7 is reinitialised, as
            // increaseHints also does.
            if (numOfHints == 0)
            {
                gameMgr.GetComponent<ManagerScript>().allButtons[7].GetComponent<ButtonScript>().initMeAsHint();
            }
        }

    }

    /// <summary>
    /// Only the current level is reset to 1; hints, highest level and the other keys stay, and
    /// scene 0 is reloaded so Start reads the value again.
    /// </summary>
    public void hardReset()
    {
        PlayerPrefs.SetInt("playerlevel", 1);


        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
    }


    void Update()
    {
        // In debug mode, releasing R marks today's daily ad as seen.
        if (Input.GetKeyUp(KeyCode.R))
        {
            if (isDebug)
            {
                updateDailyAdSeen();
            }
        }
    }

    /// <summary>
    /// Advances one level. When the new level is above highestLevel, the highest level rises to it,
    /// capped at the available count, and is saved, posted as a leaderboard score and checked for
    /// achievements; e.g. currLevel 10 and highestLevel 10 both become 11.
    /// </summary>
    public void incrementLevel()
    {
        // The level manager is looked up by tag when it was not assigned.
        if (levelMgr == null) { levelMgr = GameObject.FindGameObjectWithTag("LevelManager"); }
        currLevel++;

        if (highestLevel < currLevel)
        {
            highestLevel = currLevel;


            if (levelMgr != null)
            {
                if (highestLevel > levelMgr.GetComponent<LevelsScript>().highestAvailLevel())
                { highestLevel = levelMgr.GetComponent<LevelsScript>().highestAvailLevel(); }
            }


            PlayerPrefs.SetInt("playerhighestlevel", highestLevel);

            socialMgr.GetComponent<SocialScript>().submitHighScore(highestLevel);
            socialMgr.GetComponent<SocialScript>().checkAchievement(highestLevel);
        }
        // currLevel itself is not capped; only the saved playerlevel is overwritten with the cap
        // below when it runs past the available levels.
        uiMgr.GetComponent<UIScript>().updatelevelselectText(currLevel);
        PlayerPrefs.SetInt("playerlevel", currLevel);


        if (levelMgr != null)
        {
            if (currLevel > levelMgr.GetComponent<LevelsScript>().highestAvailLevel())
            { PlayerPrefs.SetInt("playerlevel", levelMgr.GetComponent<LevelsScript>().highestAvailLevel()); }
        }
    }

    /// <summary>
    /// Saves currLevel as it is, with no cap.
    /// </summary>
    public void updatePlayerLevel()
    {
        PlayerPrefs.SetInt("playerlevel", currLevel);
    }
}
