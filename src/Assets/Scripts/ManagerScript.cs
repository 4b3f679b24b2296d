/*
 * Drives the game loop across the managers it holds. Awake loads the levels scene, initAll runs
 * 0.1 s after Start, and initialButtons runs 2.5 s after that. initialButtons either starts the
 * first Clicky dialogue or shows the menu buttons and loads the highest level. Buttons are reached
 * by index in allButtons: 0 and 1 are Clicky's No and Yes, 2 is the buy hint, 5 settings, 6 daily
 * hint, 7 hint and 8 clear. Most steps that load a level hide the buttons first and then call the
 * load with a 0.2 s Invoke. startLevelTime and iNumofRetries are reset for each level and sent to
 * analytics.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using TMPro;
using System;

public class ManagerScript : MonoBehaviour 
{
    /// <summary>
    /// playinglevel while a level is on screen; levelended after a win and during start-up.
    /// triggerSettingsPanel reads it to choose between reloading and resuming.
    /// </summary>
    public enum gameState
    {
        playinglevel = 0,
        levelended = 1,
    }
    
    [Header("All Objects")]
    public GameObject playerMgr;
    public GameObject soundMgr;
    public GameObject animateMgr;
    public GameObject uiMgr;
	public GameObject levelsMgr;
    public GameObject tutMgr;
    public GameObject adMgr;
    public GameObject analyticsMgr;
    public GameObject clickyMgr;
	public GameObject iapMgr;

    [Header("UI Objects")]
    public GameObject startButton;
    public GameObject tutorialPanel;    

    public GameObject[] allButtons;


    [Header("My Attributes")]    
    public gameState currGameState;    
    /// <summary>
    /// Set by a three-finger touch in debug mode, and cleared once all fingers lift and the level
    /// is skipped.
    /// </summary>
    private bool bPressed;

    private DateTime startLevelTime;
    private int iNumofRetries;

	public bool isSettingsShowing;
    public bool isDebug;

    /// <summary>
    /// The level picked in the settings panel, stored for actualLevelToLoad to read after its
    /// delay.
    /// </summary>
    private int iLevelToLoad;
    
    /// <summary>
    /// Counts down the level loads left before the next interstitial; checkShowInterstitial reads
    /// and resets it.
    /// </summary>
    int iShowInterstitial = 1;

    // Use this for initialization
    void Awake()
    {        
         // An additive load finishes on a later frame, so the LevelManager search in Start can
         // come back null. initialButtons and actualGenerateCurrLevel search again for that
         // reason.
         SceneManager.LoadScene("LevelsScene", LoadSceneMode.Additive);
         Application.targetFrameRate = 30;
         QualitySettings.vSyncCount = 1;

		tutorialPanel.SetActive(false);
    }   

    // Use this for initialization
    void Start()
    {
        // Invoke calls by method name as a string, so renaming initAll (or any other Invoke
        // target) stops the call without a compile error.
        Invoke("initAll", 0.1f);
		levelsMgr = GameObject.FindGameObjectWithTag("LevelManager");
    }    

	public void loadEndOfGame()
	{
		GameObject.FindGameObjectWithTag("FinaleManager").GetComponent<FinaleScript>().initMe();
	}

    private void initAll()
    {
        for (int i = 0; i < allButtons.Length; i++)
        {
            animateMgr.GetComponent<AnimateScript>().hideButton(allButtons[i]);
        }

        // Marked as ended until initialButtons runs, 2.5 s later.
        currGameState = gameState.levelended;

        Invoke("initialButtons", 2.5f);
        soundMgr.GetComponent<AudioScript>().playStartGameSound();

        clickyMgr.GetComponent<ClickyScript>().bShowMe = true;
    }

    private void initialButtons()
    {
        currGameState = gameState.playinglevel;

        if(levelsMgr == null)
            levelsMgr = GameObject.FindGameObjectWithTag("LevelManager");

        // A highest level of 0 means a first run: the level counter is raised and the opening
        // Clicky dialogue starts instead of a level.
        if (playerMgr.GetComponent<PlayerScript>().highestLevel == 0)
        {
            playerMgr.GetComponent<PlayerScript>().incrementLevel();
            loadClickyClicked(true);
        }
        else
        {
            createClearButton();
            createSettingsButton();
            // The daily-hint button is shown only when today's ad has not been seen yet.
            if(!playerMgr.GetComponent<PlayerScript>().checkIfDailyAdSeen()) 
            {
                createDailyHintButton();
            }

            startLevelTime = System.DateTime.Now;
            iNumofRetries = 0;
            levelsMgr.GetComponent<LevelsScript>().loadHighestLevel();
        }
    }

    public void createDailyHintButton()
    {  
        allButtons[6].GetComponent<ButtonScript>().initMeAsDailyHint();
        animateMgr.GetComponent<AnimateScript>().showButton(allButtons[6], 0.1f);
    }

    private void createClearButton()
    {
        allButtons[8].GetComponent<ButtonScript>().initMeAsClear();
        animateMgr.GetComponent<AnimateScript>().showButton(allButtons[8], 0.1f);
    }

    public void createSettingsButton()
    {
        allButtons[5].GetComponent<ButtonScript>().initMeAsSettings();
        animateMgr.GetComponent<AnimateScript>().showButton(allButtons[5], 0.2f);
    }

    public void createHintsButton()
    {        
        allButtons[7].GetComponent<ButtonScript>().initMeAsHint();
        animateMgr.GetComponent<AnimateScript>().showButton(allButtons[7], 0.1f);
    }    

    public void createClickyYesButton()
    {
		// The text manager is looked up lazily because it lives in a scene loaded separately.
		if (uiMgr.GetComponent<UIScript>().localizeMgr == null) 
			uiMgr.GetComponent<UIScript>().localizeMgr = GameObject.FindGameObjectWithTag("TextManager");

		if (uiMgr.GetComponent<UIScript>().localizeMgr != null) 
		{            
			allButtons[1].GetComponent<ButtonScript>().initMeAsClickyResponse (true, uiMgr.GetComponent<UIScript>().localizeMgr.GetComponent<LocalizeScript>().getLocalizedString(clickyMgr.GetComponent<ClickyScript>().getYesButtonText()).ToUpper());
            allButtons[1].GetComponent<ButtonScript>().myDisplayText.font = uiMgr.GetComponent<UIScript>().localizeMgr.GetComponent<LocalizeScript>().getFontAsset(0);
            // Korean text gets zero character spacing here. loadCurrLevel sets it back to -7.
            if (uiMgr.GetComponent<UIScript>().localizeMgr.GetComponent<LocalizeScript>().myLanguage == SystemLanguage.Korean)
                allButtons[1].GetComponent<ButtonScript>().myDisplayText.characterSpacing = 0f;
        }
		else
		{
			// Without the text manager, the raw English text is shown, and the lookup is tried
			// once more for later calls.
			allButtons[1].GetComponent<ButtonScript>().initMeAsClickyResponse (true, clickyMgr.GetComponent<ClickyScript>().getYesButtonText().ToUpper());
			uiMgr.GetComponent<UIScript>().localizeMgr = GameObject.FindGameObjectWithTag("TextManager");
		}

        animateMgr.GetComponent<AnimateScript>().showButton(allButtons[1], 0.1f);
    }

    public void createClickyNoButton()
    {
        // Some speeches have no No answer, and then button 0 stays hidden.
        if (clickyMgr.GetComponent<ClickyScript>().isThereNoButton())
        {
            if (uiMgr.GetComponent<UIScript>().localizeMgr == null)
                uiMgr.GetComponent<UIScript>().localizeMgr = GameObject.FindGameObjectWithTag("TextManager");

            if (uiMgr.GetComponent<UIScript>().localizeMgr != null)
            {
                allButtons[0].GetComponent<ButtonScript>().myDisplayText.font = uiMgr.GetComponent<UIScript>().localizeMgr.GetComponent<LocalizeScript>().getFontAsset(0);
                if (uiMgr.GetComponent<UIScript>().localizeMgr.GetComponent<LocalizeScript>().myLanguage == SystemLanguage.Korean)
                    allButtons[0].GetComponent<ButtonScript>().myDisplayText.characterSpacing = 0f;
                allButtons[0].GetComponent<ButtonScript>().initMeAsClickyResponse(false, uiMgr.GetComponent<UIScript>().localizeMgr.GetComponent<LocalizeScript>().getLocalizedString(clickyMgr.GetComponent<ClickyScript>().getNoButtonText()).ToUpper());
            }
            else
            {
                allButtons[0].GetComponent<ButtonScript>().initMeAsClickyResponse(false, clickyMgr.GetComponent<ClickyScript>().getNoButtonText().ToUpper());
            }
            animateMgr.GetComponent<AnimateScript>().showButton(allButtons[0], 0.1f);
        }
    }    

    public void clickyClickTransition(string buttonText)
    {
        //No button pressed with first level!
        if (buttonText.ToUpper() == "NO" && playerMgr.GetComponent<PlayerScript>().currLevel == 1)
        {
            clickyMgr.GetComponent<ClickyScript>().myLevelSpeechIndex = 1;
            tutMgr.GetComponent<TutorialScript>().tutorialStep = 0;
        }

        clickyMgr.GetComponent<ClickyScript>().myLevelSpeechIndex++;

        if (clickyMgr.GetComponent<ClickyScript>().checkAnyMoreSpeechRemaining())
        {
            for (int i = 0; i < allButtons.Length; i++)
            {
                // When Clicky has just shown a new button, buttons 0 and 7 stay visible.
                if (clickyMgr.GetComponent<ClickyScript>().bShownNewButton && (i == 0 || i == 7))
                    continue;

                animateMgr.GetComponent<AnimateScript>().hideButton(allButtons[i]);
            }

            Invoke("loadClickFalse", 0.1f);
        }
        else
        {
            if (playerMgr.GetComponent<PlayerScript>().currLevel == 1)
            {
                tutMgr.GetComponent<TutorialScript>().tutorialPlayed = true;
                tutMgr.GetComponent<TutorialScript>().hideTutorial();
            }
            
            // currLevel has already been raised past the last level. With 30 levels, currLevel 31
            // gives 30, which equals the count, so the finale plays.
            if (playerMgr.GetComponent<PlayerScript>().currLevel-1 == levelsMgr.GetComponent<LevelsScript>().allLevels.Length)
			{
				loadEndOfGame();
			}
            else
            {
                loadCurrLevel();
            }
        }
    }

    void loadClickFalse()
    {
        loadClickyClicked(false);
    }

    void Update()
    {
        //debug: skip to the next level
        if (isDebug)
        {
            // The three-finger touch only arms the skip. The skip fires when every finger lifts,
            // or on releasing N.
            if (Input.touchCount == 3 && !bPressed)
            {
                bPressed = true;
            }
            if ((bPressed && Input.touchCount == 0) || Input.GetKeyUp(KeyCode.N))
            {
                bPressed = false;
                playerMgr.GetComponent<PlayerScript>().incrementLevel();               
                loadCurrLevel();
            }
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
			bool gotOne = false;
			// Escape closes the IAP panel and the settings panel if they are open. The app quits
			// only when neither one was open.
			if (iapMgr.GetComponent<IAPScript> ().bShowing) 
			{
				iapMgr.GetComponent<IAPScript> ().triggerIAPPanel (true);
				gotOne = true;
			}
			if (isSettingsShowing) 
			{
				triggerSettingsPanel (true);
				gotOne = true;
			}
			if (!gotOne) 
			{
				Application.Quit ();
			}
        }
    }    

    /// <summary>
    /// True on the first entry into a dialogue, which clears the win sequence, the HUD and the
    /// buttons. False moves to the next speech, with the screen already cleared.
    /// </summary>
    public void loadClickyClicked(bool bFirstTime)
    {
        if (bFirstTime)
        {
            animateMgr.GetComponent<AnimateScript>().finalwinseq.Kill();
            uiMgr.GetComponent<UIScript>().updateSumTotalText(string.Empty, 0.05f);

            // The HUD is faded only after level 1. Level 1 has none showing.
            if (playerMgr.GetComponent<PlayerScript>().currLevel > 1)
            {
                uiMgr.GetComponent<UIScript>().goalBackdrop.DOFade(0f, 0.2f);
                uiMgr.GetComponent<UIScript>().movesBackdrop.DOFade(0f, 0.2f);
                uiMgr.GetComponent<UIScript>().targetText.DOFade(0f, 0.2f);
                uiMgr.GetComponent<UIScript>().numofTriesText.DOFade(0f, 0.2f);
            }

            for (int i = 0; i < allButtons.Length; i++)
            {
                if (clickyMgr.GetComponent<ClickyScript>().bShownNewButton && (i == 0 || i == 7))
                    continue;

                animateMgr.GetComponent<AnimateScript>().hideButton(allButtons[i]);
            }
        }

        clickyMgr.GetComponent<ClickyScript>().loadText();
        // Both answers appear 0.2 s after the new text loads.
        Invoke("createClickyNoButton", 0.2f);
        Invoke("createClickyYesButton", 0.2f);
    }

    public void showDailyHintPanel()
    {
    }

    public void yesToDailyHint()
    {
        adMgr.GetComponent<AdScript>().ShowVideo();
    }

    public void noToDailyHint()
    {
        // Declining and watching both end here. The panel is closed, the ad is marked as seen, and
        // the daily-hint button is hidden.
        uiMgr.GetComponent<UIScript>().triggerDailyHintPanel(true);
        playerMgr.GetComponent<PlayerScript>().updateDailyAdSeen();

        animateMgr.GetComponent<AnimateScript>().hideButton(allButtons[6]);
    }

    public void dailyHintSeen()
    {
        // One hint is granted, then the close path of declining runs.
        playerMgr.GetComponent<PlayerScript>().increaseHints(1);  
        noToDailyHint();
    }  

    public void levelEnded()
    {
        // This runs before incrementLevel, so analytics gets the level just completed along with
        // its timer and retry count.
        analyticsMgr.GetComponent<AnalyticsScript>().reportLevelCompleted(playerMgr.GetComponent<PlayerScript>().currLevel, startLevelTime, iNumofRetries);

        //Remove ad for final clicky
		if (playerMgr.GetComponent<PlayerScript> ().currLevel >= levelsMgr.GetComponent<LevelsScript> ().allLevels.Length - 1) {
            if(!SceneManager.GetSceneByName("FinaleScene").IsValid())
                SceneManager.LoadSceneAsync("FinaleScene", LoadSceneMode.Additive);
          
            if (adMgr.GetComponent<AdScript>().myBannerAd != null)
            {
                adMgr.GetComponent<AdScript>().myBannerAd.Destroy();
            }
        }
        playerMgr.GetComponent<PlayerScript>().incrementLevel();
        soundMgr.GetComponent<AudioScript>().playWinSound();
        animateMgr.GetComponent<AnimateScript>().showWin();
        uiMgr.GetComponent<UIScript>().clearHintsText();
        clickyMgr.GetComponent<ClickyScript>().setMode(0);

        uiMgr.GetComponent<UIScript>().checkToShowRatemePanel();        

        animateMgr.GetComponent<AnimateScript>().hideButton(allButtons[5]);
        animateMgr.GetComponent<AnimateScript>().hideButton(allButtons[6]);
        animateMgr.GetComponent<AnimateScript>().hideButton(allButtons[7]);
        uiMgr.GetComponent<UIScript>().hideAllPortals();

        // Set last, so anything that checks the state during the win calls above still sees
        // playinglevel.
        currGameState = gameState.levelended;
    }

    //simulate async loading so it always returns at least after delay
    void actualLevelToLoad()
    {
        startLevelTime = System.DateTime.Now;
        iNumofRetries = 0;
        clickyMgr.GetComponent<ClickyScript>().setMode(2);

        // Level 1 is the tutorial, so it shows the tutorial instead of generating a board.
        if (iLevelToLoad == 1)
        {
            tutMgr.GetComponent<TutorialScript>().showTutorial();
        }
        else
        {
            tutMgr.GetComponent<TutorialScript>().hideTutorial();
            // The flags differ from resumeLevel's call, which passes true, false for the level
            // already in play.
            levelsMgr.GetComponent<LevelsScript>().generateLevel(iLevelToLoad, false, true);
        }
    }

    void resumeLevel()
    {
        if (playerMgr.GetComponent<PlayerScript>().currLevel == 1)
        {
            tutMgr.GetComponent<TutorialScript>().showTutorial();
        }
        else
        {
            tutMgr.GetComponent<TutorialScript>().hideTutorial();
            levelsMgr.GetComponent<LevelsScript>().generateLevel(playerMgr.GetComponent<PlayerScript>().currLevel, true, false);
        }
    }

    public void triggerSettingsPanel(bool bForceClose = false)
    {
        // Every button except settings (5) is hidden while the panel opens or closes.
        for (int i = 0; i < allButtons.Length; i++)
        {
            if (i == 5)
                continue;

            animateMgr.GetComponent<AnimateScript>().hideButton(allButtons[i]);
        }

        uiMgr.GetComponent<UIScript>().triggerFade(0f);

        if (bForceClose || isSettingsShowing)
        {            
            uiMgr.GetComponent<UIScript>().hideSettings();
            isSettingsShowing = false;
            clickyMgr.GetComponent<ClickyScript>().myLevelSpeechIndex = 0;

            //check if open diff level
            int iLevelNum = int.Parse(uiMgr.GetComponent<UIScript>().levelSelectLevelText.text);
            // The chosen level is loaded fresh if it differs from the current one, or if the
            // current one is already won. Otherwise the level in play is resumed.
            if (iLevelNum != playerMgr.GetComponent<PlayerScript>().currLevel || (iLevelNum == playerMgr.GetComponent<PlayerScript>().currLevel &&  currGameState == gameState.levelended))
            {
                //hide all ui
                for (int i = 0; i < allButtons.Length; i++)
                {
                    if (i == 7 || i == 5)
                        continue;

                    animateMgr.GetComponent<AnimateScript>().hideButton(allButtons[i]);
                }

                iLevelToLoad = iLevelNum;
                currGameState = gameState.playinglevel;

				// The showEnglish choice from settings is applied before the level loads.
				uiMgr.GetComponent<UIScript> ().localizeMgr.GetComponent<LocalizeScript> ().setLanguage (playerMgr.GetComponent<PlayerScript> ().showEnglish);

                Invoke("actualLevelToLoad", 0.2f);
            }
            else
            {
                Invoke("resumeLevel", 0.2f);                
            }            

			// Button 2 goes back to the normal font, no word wrap and -7 spacing.
			allButtons [2].GetComponent<ButtonScript> ().myDisplayText.font = uiMgr.GetComponent<UIScript> ().localizeMgr.GetComponent<LocalizeScript> ().getFontAsset (0);
			allButtons [2].GetComponent<ButtonScript> ().myDisplayText.enableWordWrapping = false;
			allButtons [2].GetComponent<ButtonScript> ().myDisplayText.characterSpacing = -7f;
            
            uiMgr.GetComponent<UIScript>().triggerFade(1f);

            // flashTotal is toggled on both opening and closing, so it pauses while settings are
            // open and resumes on close.
            animateMgr.GetComponent<AnimateScript>().flashTotal.TogglePause();
            animateMgr.GetComponent<AnimateScript>().pauseFlash.Kill();
        }
        else
        {
            isSettingsShowing = true;
            uiMgr.GetComponent<UIScript>().showSettings();
            animateMgr.GetComponent<AnimateScript>().flashTotal.TogglePause();
        }
    }    

    void checkShowInterstitial()
    {
        // Interstitials count only when ads are allowed and the current level has reached the
        // minimum level for them.
        if (!playerMgr.GetComponent<PlayerScript>().neverShowAd && playerMgr.GetComponent<PlayerScript>().currLevel >= adMgr.GetComponent<AdScript>().minLevelToShowInterstitials)
        {
            if (iShowInterstitial == 0)
            {
                //check if next level is the tutorial level after a new character appears
                bool bOkToShow = false;
                // The ad is skipped when currLevel is one past a level that has a Clicky speech,
                // the spot noted above. The counter still resets.
                for (int i = 0; i < clickyMgr.GetComponent<ClickyScript>().allLevelSpeeches.Length; i++)
                {
                    if(playerMgr.GetComponent<PlayerScript>().currLevel == clickyMgr.GetComponent<ClickyScript>().allLevelSpeeches[i].myLevel+1)
                    {
                        bOkToShow = true;
                        break;
                    }
                }

                if(!bOkToShow)
				    adMgr.GetComponent<AdScript>().ShowInterstitial();

                //check if we show interstitials after a number of plays
                if (playerMgr.GetComponent<PlayerScript>().currLevel >= adMgr.GetComponent<AdScript>().minLevelToChangeToEvery2ToShowInterstitial)
                    iShowInterstitial = 2;
                else
                    iShowInterstitial = 3;
            }
            else
            {
                // An interstitial is requested one call before it is due, if none is loaded yet.
                if (iShowInterstitial == 1 && adMgr.GetComponent<AdScript>().myInterstitialAd == null)
                    adMgr.GetComponent<AdScript>().requestInterstitial();

                iShowInterstitial--;
            }
        }
    }

    public void loadCurrLevel()
    {
        checkShowInterstitial();

        clickyMgr.GetComponent<ClickyScript>().hideText();        

        uiMgr.GetComponent<UIScript>().goalBackdrop.DOFade(1f, 0.2f);
        uiMgr.GetComponent<UIScript>().movesBackdrop.DOFade(1f, 0.2f);        
        uiMgr.GetComponent<UIScript>().targetText.DOFade(1f, 0.2f);
        uiMgr.GetComponent<UIScript>().numofTriesText.DOFade(1f, 0.2f);

        uiMgr.GetComponent<UIScript>().currentSumText.alignment = TextAlignmentOptions.Right;
        // Undoes the zero spacing the Clicky buttons got for Korean.
        allButtons[1].GetComponent<ButtonScript>().myDisplayText.characterSpacing = -7f;
        allButtons[0].GetComponent<ButtonScript>().myDisplayText.characterSpacing = -7f;
        allButtons[2].GetComponent<ButtonScript>().myDisplayText.characterSpacing = -7f;

        // The settings (5) and hint (7) buttons stay visible during play.
        for (int i = 0; i < allButtons.Length; i++)
        {
            if (i == 7 || i == 5)
                continue;

            animateMgr.GetComponent<AnimateScript>().hideButton(allButtons[i]);
        }
        currGameState = gameState.playinglevel;

        Invoke("actualGenerateCurrLevel", 0.2f);
    }

    void actualGenerateCurrLevel()
    {
        startLevelTime = System.DateTime.Now;
        iNumofRetries = 0;                       

		if (levelsMgr == null)
			levelsMgr = GameObject.FindGameObjectWithTag("LevelManager");      

        // Level 1 shows the tutorial only until the tutorial is marked as played. After that,
        // level 1 is generated like any other level.
        if (!tutMgr.GetComponent<TutorialScript>().tutorialPlayed && playerMgr.GetComponent<PlayerScript>().currLevel == 1)
            tutMgr.GetComponent<TutorialScript>().showTutorial();
        else
            levelsMgr.GetComponent<LevelsScript>().generateCurrLevel();

        clickyMgr.GetComponent<ClickyScript>().setMode(2);
    }

    public void restartLevel()
    {
        // The count goes up before the report, so the first restart sends 1.
        iNumofRetries++;

        levelsMgr.GetComponent<LevelsScript>().restartLevel();
        clickyMgr.GetComponent<ClickyScript>().setMode(2);
        analyticsMgr.GetComponent<AnalyticsScript>().reportRestartLevel(iNumofRetries);
    }
}
