/*
 * Keeps the game's on-screen display in step with game state. It writes the level, goal, moves and
 * running-sum labels, pages a row of hint buttons, shows portal arrows, slides the rate-me and
 * daily-hint panels in and out, lays out the settings screen and swaps the social login sprites.
 * Most label changes go through AnimateScript.animateDisplayText on animateMgr. Localized words
 * and fonts come from a LocalizeScript on the object tagged TextManager, which Start finds and
 * other methods look up again whenever the field is still null. Elements are hidden and shown with
 * DOTween fades and moves, together with interactable, raycast and isActive flags, not by
 * deactivating objects.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using DG.Tweening;

/// <summary>
/// MonoBehaviour that reads game state through the gameMgr, playerMgr and levelsMgr objects and
/// pushes it into the UI references wired in the inspector.
/// </summary>
public class UIScript : MonoBehaviour
{
    [Header("UI Objects")]
    public TextMeshProUGUI levelText;
    public TextMeshProUGUI targetText;
    public TextMeshProUGUI currentSumText;
    public TextMeshProUGUI numofTriesText;
    public TextMeshProUGUI startButtonText;
    public TextMeshProUGUI hintsNumText;
    public TextMeshProUGUI hintsbuttonTitleText;
	public TextMeshProUGUI hintsIAPTitleText;
	
    public Image levelBackdrop;
    public Image goalBackdrop;
    public Image movesBackdrop;
    public GameObject buttonsPanel;
    public GameObject settingsBackdrop;
    public Image titleObject;

    [Header("Settings UI objects")]
    public TextMeshProUGUI pausedText;
    public TextMeshProUGUI levelTitleText;
    public TextMeshProUGUI levelSelectLevelText;
    public Image leaderboardImage;
    public Image achievementImage;
    public Image googleplayImage;

    public Sprite leaderboardGreenSprite;
    public Sprite leaderboardGraySprite;
    public Sprite achievementGreenSprite;
    public Sprite achievementGraySprite;
    public Sprite googleplayGreenSprite;
    public Sprite googleplayGraySprite;
    public Sprite gamecenterGreenSprite;
    public Sprite gamecenterGraySprite;

    public Sprite gcLeaderboardGreenSprite;
    public Sprite gcAchievementGreenSprite;
    public Sprite gcLeaderboardGraySprite;
    public Sprite gcAchievementGraySprite;
    public Sprite soundMuteSprite;
    public Sprite soundUnmuteSprite;
    public Sprite englangGraySprite;
    public Sprite englangGreenSprite;
    public Image soundImage;

    [Header("Gamecenter UI")]
    public Image gamecenterImage;

    [Header("Clicky UI")]
    public GameObject speechText;

    [Header("Rate Me UI")]
    public GameObject ratemePanel;
    public GameObject ratemeBackButton;
    /// <summary>
    /// Level numbers that open the rate-me panel; checkToShowRatemePanel compares each entry with
    /// PlayerScript.currLevel minus one.
    /// </summary>
    public int[] levelsToShowRateMe;

    [Header("Daily ad UI")]
    public GameObject dailyhintPanel;
    public GameObject dailyhintBackButton;
	
    [Header("Google Play UI")]
    public GameObject googlePanel;
    public GameObject googlePlaySwitch;
    public Image googlePlayAchievements;
    public Image googlePlayLeaderboards;
    public Sprite activeAchievementImage;
    public Sprite inactiveAchievementImage;
    public Sprite activeLeaderboardImage;
    public Sprite inactiveLeaderboardImage;

    [Header("Hints Object")]
    public GameObject[] hintButtons;

    [Header("Portal Object")]
    public GameObject[] topPortalArrows;
    public GameObject[] bottomPortalArrows;

    [Header("Other Objects")]
    public GameObject gameMgr;
    public GameObject animateMgr;
    public GameObject playerMgr;
    public GameObject socialMgr;
    public GameObject localizeMgr;

    private float settingsInitY;
	
    [Header("My Attributes")]
    public bool isGooglePlayActivated = false;
    public bool isGCLoggedIn = false;
    public bool isRateMeShowing = false;
    public bool isDailyHintShowing = false;
	
    /// <summary>
    /// Sets the title fully opaque and hides the settings-only labels and icons at once, using
    /// zero-duration fades, before Start runs its own layout and fades.
    /// </summary>
    void Awake()
    {
        titleObject.DOFade(1f, 0f);

        pausedText.DOFade(0,0);
        levelTitleText.DOFade(0,0);
        levelSelectLevelText.DOFade(0, 0);
        googleplayImage.DOFade(0, 0);
        achievementImage.DOFade(0, 0);
        leaderboardImage.DOFade(0, 0);
        gamecenterImage.DOFade(0, 0);
        // Portal arrows start invisible and with isActive false, so none can respond until
        // showTopPortal or showBottomPortal turns it on.
        hideAllPortals();

    }
  
    public void toggleSoundImage(bool isMute) {
        if (isMute) {
        }
    }
	
	
    /// <summary>
    /// Sizes the button grid, closes both popup panels and fades the title out.
    /// </summary>
    void Start()
    {
        float myWidth;
        float myHeight;

        // Splits the panel into a three-by-three grid after taking 30 off the width; a panel 330
        // wide and 300 high gives cells of 100 by 100.
        myWidth = (buttonsPanel.GetComponent<RectTransform>().rect.width-30f) / 3f;
        myHeight = (buttonsPanel.GetComponent<RectTransform>().rect.height) / 3f;
       
        buttonsPanel.GetComponent<GridLayoutGroup>().cellSize = new Vector2(myWidth, myHeight);

        // Passing true forces the close branch whatever the flag held, so both panels slide
        // off-screen and their back buttons stop taking clicks.
        triggerRateMePanel(true);
        triggerDailyHintPanel(true);

        // Fades the title from the opacity Awake set to invisible over 0.3 seconds.
        titleObject.DOFade(0f, 0.3f).SetEase(Ease.InCubic);



        // Caches the localization object; methods that run while this is still null look it up
        // again themselves.
        localizeMgr = GameObject.FindGameObjectWithTag("TextManager");
    }

    /// <summary>
    /// Reapplies fonts from LocalizeScript after a language change; if no TextManager object
    /// exists, nothing is changed.
    /// </summary>
    public void updateAllTextFontMats(){
		
        if (localizeMgr == null) {
            localizeMgr = GameObject.FindGameObjectWithTag("TextManager");
        }
        if (localizeMgr != null) {
            levelText.font = localizeMgr.GetComponent<LocalizeScript>().getFontAsset(0);

            targetText.font = localizeMgr.GetComponent<LocalizeScript>().getFontAsset(0);
            numofTriesText.font = localizeMgr.GetComponent<LocalizeScript>().getFontAsset(0);

            // Font slots 0, 1 and 2 are chosen per label here: slot 2 for the hint titles, slot 1
            // for the paused label, slot 0 for the rest.
            hintsbuttonTitleText.font = localizeMgr.GetComponent<LocalizeScript>().getFontAsset(2);
            hintsIAPTitleText.font = localizeMgr.GetComponent<LocalizeScript>().getFontAsset(2);           
            levelTitleText.font = localizeMgr.GetComponent<LocalizeScript>().getFontAsset(0);             
            pausedText.font = localizeMgr.GetComponent<LocalizeScript>().getFontAsset(1);

            // allButtons[1] is the button actualShowSettings sets up as the sound button, so its
            // caption follows the main font.
            gameMgr.GetComponent<ManagerScript>().allButtons[1].GetComponent<ButtonScript>().myDisplayText.font = localizeMgr.GetComponent<LocalizeScript>().getFontAsset(0);

        }
	

    }
	/// <summary>
	/// Opens the rate-me panel at most once per call when the player has not rated and the previous
	/// level is listed.
	/// </summary>
	public void checkToShowRatemePanel(){

		for (int i = 0; i < levelsToShowRateMe.Length; i++) {
			
			// With the list {5, 10} and currLevel 6, the entry 5 equals 6 - 1 and the panel opens.
			if (!playerMgr.GetComponent<PlayerScript> ().hasRated && levelsToShowRateMe [i] == playerMgr.GetComponent<PlayerScript> ().currLevel - 1) {
				triggerRateMePanel (false);
				// triggerRateMePanel(false) toggles, so stopping at the first match keeps a
				// duplicate entry from closing the panel again in the same call.
				break;
			}
			
		}

	}
    /// <summary>
    /// Fills every label with localized words and zero placeholders, for use before any level data
    /// exists.
    /// </summary>
    public void updateInitialText()
    {

        if (localizeMgr == null)
        {
            localizeMgr = GameObject.FindGameObjectWithTag("TextManager");
        }
        if (localizeMgr != null)
        {
			
			// Non-English text only switches auto-sizing on, letting longer localized words fit
			// the moves and goal boxes; nothing here switches it off.
			if (localizeMgr.GetComponent<LocalizeScript> ().myLanguage != SystemLanguage.English) {
				this.numofTriesText.enableAutoSizing = true;
				this.targetText.enableAutoSizing = true;
			}
			
            hintsbuttonTitleText.text = localizeMgr.GetComponent<LocalizeScript>().getLocalizedString("HINTS");
            hintsIAPTitleText.text = localizeMgr.GetComponent<LocalizeScript>().getLocalizedString("HINTS");
            levelTitleText.text = localizeMgr.GetComponent<LocalizeScript>().getLocalizedString("LEVEL");

            // The level, goal and moves labels get ": 0" where updatelocalizedText shows live
            // values.
            levelText.text = localizeMgr.GetComponent<LocalizeScript>().getLocalizedString("LEVEL") + ": 0";
            pausedText.text = localizeMgr.GetComponent<LocalizeScript>().getLocalizedString("PAUSED");
            targetText.text = localizeMgr.GetComponent<LocalizeScript>().getLocalizedString("GOAL") + ": 0";
            numofTriesText.text = localizeMgr.GetComponent<LocalizeScript>().getLocalizedString("MOVES") + ": 0";
        }
    }

    /// <summary>
    /// Rewrites every label in the current language using live values from PlayerScript and, when
    /// present, LevelsScript.
    /// </summary>
    public void updatelocalizedText()
    {
        if (localizeMgr == null)
        {
            localizeMgr = GameObject.FindGameObjectWithTag("TextManager");
        }
        if (localizeMgr != null)
        {
			
			if (localizeMgr.GetComponent<LocalizeScript> ().myLanguage != SystemLanguage.English) {
				this.numofTriesText.enableAutoSizing = true;
				this.targetText.enableAutoSizing = true;
			}

            hintsbuttonTitleText.text = localizeMgr.GetComponent<LocalizeScript>().getLocalizedString("HINTS");
            hintsIAPTitleText.text = localizeMgr.GetComponent<LocalizeScript>().getLocalizedString("HINTS");
            levelTitleText.text = localizeMgr.GetComponent<LocalizeScript>().getLocalizedString("LEVEL");

            // Sets the text directly, with no animation, unlike updateLevelText.
            levelText.text = localizeMgr.GetComponent<LocalizeScript>().getLocalizedString("LEVEL") + ": " + playerMgr.GetComponent<PlayerScript>().currLevel;
            pausedText.text = localizeMgr.GetComponent<LocalizeScript>().getLocalizedString("PAUSED");

			// Goal and moves come from LevelsScript, so they are left unchanged while
			// ManagerScript has no levelsMgr.
			if (gameMgr.GetComponent<ManagerScript>().levelsMgr != null) {
				targetText.text = localizeMgr.GetComponent<LocalizeScript>().getLocalizedString("GOAL") + ": " + gameMgr.GetComponent<ManagerScript>().levelsMgr.GetComponent<LevelsScript>().currTarget;
				numofTriesText.text = localizeMgr.GetComponent<LocalizeScript>().getLocalizedString("MOVES") + ": " + gameMgr.GetComponent<ManagerScript>().levelsMgr.GetComponent<LevelsScript>().currNumOfTries;
			}
        }


    }

    void Update()
    {
    }


    /// <summary>
    /// Toggles the rate-me panel: if isRateMeShowing is true it is hidden, otherwise shown, and the
    /// flag is flipped at the end.
    /// </summary>
    public void triggerRateMePanel(bool bForceClose = false)
    {
        // Forcing the flag to true sends the call down the hide branch, and the final flip leaves
        // it false.
        if (bForceClose)
        {
            isRateMeShowing = true;
        }

        if (isRateMeShowing)
        {
            ratemeBackButton.GetComponent<Button>().interactable = false;
            ratemeBackButton.GetComponent<Image>().DOFade(0, 0.2f);
            ratemeBackButton.GetComponent<Image>().raycastTarget = false;
            // Moves the panel to twice its height below its local origin, so a panel 400 high ends
            // at y = -800, out of view.
            ratemePanel.GetComponent<RectTransform>().DOLocalMoveY(ratemePanel.GetComponent<RectTransform>().rect.height * -2, 0.8f).SetEase(Ease.OutExpo);
        }
        else
        {
            ratemeBackButton.GetComponent<Button>().interactable = true;
            ratemeBackButton.GetComponent<Image>().raycastTarget = true;
            // The back button becomes a 40 percent dimmer that takes raycasts, blocking clicks on
            // the UI behind the open panel.
            ratemeBackButton.GetComponent<Image>().DOFade(0.4f, 0.2f);
            ratemePanel.GetComponent<RectTransform>().DOLocalMoveY(0, 0.8f).SetEase(Ease.OutExpo);
        }

        // Flipping last means the flag always describes the branch just applied.
        isRateMeShowing = !isRateMeShowing;
    }

    /// <summary>
    /// Same toggle and force-close rules as triggerRateMePanel, applied to the daily-hint panel and
    /// its back button.
    /// </summary>
    public void triggerDailyHintPanel(bool bForceClose = false)  {       
        if (bForceClose) {
            isDailyHintShowing = true;
        }       
        if (isDailyHintShowing) {            
            dailyhintBackButton.GetComponent<Button>().interactable = false;
            dailyhintBackButton.GetComponent<Image>().DOFade(0, 0.2f);
            dailyhintBackButton.GetComponent<Image>().raycastTarget = false;
            dailyhintPanel.GetComponent<RectTransform>().DOLocalMoveY(dailyhintPanel.GetComponent<RectTransform>().rect.height * -2, 0.8f).SetEase(Ease.OutExpo);
        }
        else {
            dailyhintBackButton.GetComponent<Button>().interactable = true;
            dailyhintBackButton.GetComponent<Image>().raycastTarget = true;
            dailyhintBackButton.GetComponent<Image>().DOFade(0.4f, 0.2f);
            dailyhintPanel.GetComponent<RectTransform>().DOLocalMoveY(0, 0.8f).SetEase(Ease.OutExpo);
        }
        isDailyHintShowing = !isDailyHintShowing;

    }


    /// <summary>
    /// Fades the arrow in over 0.05 seconds and sets isActive, so it can respond as soon as it is
    /// shown.
    /// </summary>
    public void showBottomPortal(int iIndex) {
        bottomPortalArrows[iIndex].GetComponent<Image>().DOFade(1, 0.05f);
        bottomPortalArrows[iIndex].GetComponent<HintButtonScript>().isActive = true;
    }
	
	public void showTopPortal(int iIndex) {
		topPortalArrows[iIndex].GetComponent<Image>().DOFade(1, 0.05f);
		topPortalArrows[iIndex].GetComponent<HintButtonScript>().isActive = true;
	}

	/// <summary>
	/// Hides every arrow at once and clears isActive; called from Awake so arrows start inactive.
	/// </summary>
	public void hideAllPortals() {

        for (int i=0; i < topPortalArrows.Length; i++) {
			topPortalArrows[i].GetComponent<Image>().DOFade(0, 0f);
			topPortalArrows[i].GetComponent<HintButtonScript>().isActive = false;
        }
		for (int i=0; i < bottomPortalArrows.Length; i++) {
			bottomPortalArrows[i].GetComponent<Image>().DOFade(0, 0f);
			bottomPortalArrows[i].GetComponent<HintButtonScript>().isActive = false;
		}
    }

    /// <summary>
    /// Steps the level picker up by one, never past PlayerScript.highestLevel; with the label at
    /// "5" and highestLevel 5, the result stays 5.
    /// </summary>
    public void increaseLevelSelectLevel() {
        // The label must hold a plain integer, since int.Parse throws on anything else, including
        // an empty string.
        int iVal = int.Parse(levelSelectLevelText.text);
        iVal++;
        if (iVal > playerMgr.GetComponent<PlayerScript>().highestLevel) {
            iVal = playerMgr.GetComponent<PlayerScript>().highestLevel;
        }
        levelSelectLevelText.text = string.Empty + iVal;
    }

    /// <summary>
    /// Steps the level picker down by one with a floor of 1, so "1" stays "1".
    /// </summary>
    public void decreaseLevelSelectLevel() {
        int iVal = int.Parse(levelSelectLevelText.text);
        iVal--;
        if (iVal < 1) {
            iVal = 1;
        }        levelSelectLevelText.text = string.Empty + iVal;
    }

    public void updatelevelselectText(int i) {
        levelSelectLevelText.text = string.Empty + i;
    }

    /// <summary>
    /// Writes the hint count as a bare number; the two-argument overload of the same name fills a
    /// hint slot instead.
    /// </summary>
    public void updateHintsText(int i) {
        hintsNumText.text = string.Empty + i;
    }
    /// <summary>
    /// Acts on the stored flag, so the button logs out when the UI shows Google Play as active and
    /// logs in otherwise.
    /// </summary>
    public void triggerGooglePlay() {
        if (isGooglePlayActivated) {
            socialMgr.GetComponent<SocialScript>().logoutGooglePlay();
        }
        else {
            socialMgr.GetComponent<SocialScript>().loginGooglePlay();
        }
    }

    /// <summary>
    /// Only starts a Game Center login; nothing here logs out.
    /// </summary>
    public void triggerGameCenter() {
        if (!isGCLoggedIn)
        {
            socialMgr.GetComponent<SocialScript>().loginGamecenter();
        }
    }

    /// <summary>
    /// true selects the green sprites and records a login, false the gray ones; the opposite sense
    /// from changeGooglePlaySprite's argument.
    /// </summary>
    public void changeGCSprite(bool isActive) {
        if (!isActive)
        {
            leaderboardImage.sprite= gcLeaderboardGraySprite;
            achievementImage.sprite = gcAchievementGraySprite;
            playerMgr.GetComponent<PlayerScript>().updateLoginGameCenter(0); //0 is false
            gamecenterImage.sprite = gamecenterGraySprite;
            isGCLoggedIn = false;
        }
        else {
            leaderboardImage.sprite = gcLeaderboardGreenSprite;
            achievementImage.sprite = gcAchievementGreenSprite;
            playerMgr.GetComponent<PlayerScript>().updateLoginGameCenter(1); //1 is true
            gamecenterImage.sprite = gamecenterGreenSprite;
            isGCLoggedIn = true;
        }
    }
    /// <summary>
    /// true means inactive: gray sprites and 0 passed to PlayerScript. leaderboardImage and
    /// achievementImage are shared with changeGCSprite, so whichever ran last sets them.
    /// </summary>
    public void changeGooglePlaySprite(bool bToFalse) {

        if (bToFalse) {
            leaderboardImage.sprite = leaderboardGraySprite;
            achievementImage.sprite = achievementGraySprite;
            googleplayImage.sprite = googleplayGraySprite;
            playerMgr.GetComponent<PlayerScript>().updateLoginGooglePlay(0); //0 is false          
            isGooglePlayActivated = false;
        }
        else {
            leaderboardImage.sprite = leaderboardGreenSprite;
            achievementImage.sprite = achievementGreenSprite;
            googleplayImage.sprite = googleplayGreenSprite;
            playerMgr.GetComponent<PlayerScript>().updateLoginGooglePlay(1); //1 is true 
            isGooglePlayActivated = true;
        }
    }

    /// <summary>
    /// Slides the switch into the left half of its parent (anchors 0,0 to 0.5,1) over fTime
    /// seconds, then marks Google Play active.
    /// </summary>
    public void activateGooglePlay(float fTime = 0f){
		googlePlaySwitch.GetComponent<RectTransform>().DOAnchorMin(new Vector2(0, 0), fTime).SetEase(Ease.OutExpo);
		// The sprite swap and flag change wait for the anchor-max tween to complete, so they
		// happen one tween step later even when fTime is 0.
		googlePlaySwitch.GetComponent<RectTransform>().DOAnchorMax(new Vector2(0.5f, 1), fTime).SetEase(Ease.OutExpo).OnComplete(()=>{
			changeGooglePlaySprite(false);
		});
    }

    /// <summary>
    /// Resets the HUD for a fresh start: shows placeholder eights, clears hints, resets button
    /// captions and initializes PlayerScript.
    /// </summary>
    public void initMe() {

        // 888888 has six characters, the longest sum updateSumTotalText shows before switching to
        // the error text.
        updateTargetText(888);
        updateNumOfTries(8);
        updateSumTotalText(888888);
        updateLevelText(888);

        clearHintsText();
        // Invoke finds the method by name, so renaming resetTextToZero silently stops the reset
        // one second later; the level label keeps its 888.
        Invoke("resetTextToZero", 1f);

        // Every entry in allButtons must carry a ButtonScript, or the loop stops with an
        // exception.
        for (int i = 0; i < gameMgr.GetComponent<ManagerScript>().allButtons.Length; i++)
        {
            gameMgr.GetComponent<ManagerScript>().allButtons[i].GetComponent<ButtonScript>().resetText();
        }

        playerMgr.GetComponent<PlayerScript>().initMe();

    }
	

    public void resetTextToZero() {
        updateTargetText(0);
        updateNumOfTries(0);
        updateSumTotalText(0);
    }
    
    /// <summary>
    /// Hides the settings icons and labels at once and toggles the win sequence's pause state.
    /// </summary>
    public void hideSettings() {
        levelTitleText.DOFade(0, 0);
        levelSelectLevelText.DOFade(0, 0);
        googleplayImage.DOFade(0, 0);
        achievementImage.DOFade(0, 0);
        leaderboardImage.DOFade(0, 0);
        gamecenterImage.DOFade(0, 0);
        // TogglePause flips the state, so it relies on actualShowSettings having paused the
        // sequence; an extra call on either side inverts it.
        animateMgr.GetComponent<AnimateScript>().finalwinseq.TogglePause();
    }

    /// <summary>
    /// Defers the real work by 0.2 seconds; Invoke calls actualShowSettings by name.
    /// </summary>
    public void showSettings()
    {
        Invoke("actualShowSettings", 0.2f);
    }

    /// <summary>
    /// Turns fixed slots of ManagerScript.allButtons into settings controls: 1 sound, 6 level down,
    /// 3 level up, 7 Google Play, 0 achievements, 8 leaderboard, 4 language and 2 buy hint.
    /// </summary>
    public void actualShowSettings()
    {
        // Which elements triggerFade brings back depends on ManagerScript.isSettingsShowing at
        // this moment.
        triggerFade(1f);
        animateMgr.GetComponent<AnimateScript>().finalwinseq.TogglePause();
        levelSelectLevelText.DOFade(1, 0);
        levelTitleText.DOFade(1, 0);

        // Each button is reinitialized for its settings role before AnimateScript.showButton shows
        // it with a 0 argument.
        gameMgr.GetComponent<ManagerScript>().allButtons[1].GetComponent<ButtonScript>().initMeAsButtonInSettings();
        animateMgr.GetComponent<AnimateScript>().showButton(gameMgr.GetComponent<ManagerScript>().allButtons[1],0f); //sound button

        gameMgr.GetComponent<ManagerScript>().allButtons[6].GetComponent<ButtonScript>().initMeAsLevelDecrement();
        animateMgr.GetComponent<AnimateScript>().showButton(gameMgr.GetComponent<ManagerScript>().allButtons[6], 0f); //level down button

        gameMgr.GetComponent<ManagerScript>().allButtons[3].GetComponent<ButtonScript>().initMeAsLevelIncrement();
        animateMgr.GetComponent<AnimateScript>().showButton(gameMgr.GetComponent<ManagerScript>().allButtons[3], 0f); //level up button

        gameMgr.GetComponent<ManagerScript>().allButtons[7].GetComponent<ButtonScript>().initMeAsGooglePlay();
        googleplayImage.DOFade(1, 0);
        animateMgr.GetComponent<AnimateScript>().showButton(gameMgr.GetComponent<ManagerScript>().allButtons[7], 0f); // google play button
        animateMgr.GetComponent<AnimateScript>().flashPauseText(pausedText);

        gameMgr.GetComponent<ManagerScript>().allButtons[0].GetComponent<ButtonScript>().initMeAsAchievements();
        animateMgr.GetComponent<AnimateScript>().showButton(gameMgr.GetComponent<ManagerScript>().allButtons[0], 0f); // achievements button
        achievementImage.DOFade(1, 0);

        gameMgr.GetComponent<ManagerScript>().allButtons[8].GetComponent<ButtonScript>().initMeAsLeaderboard();
        animateMgr.GetComponent<AnimateScript>().showButton(gameMgr.GetComponent<ManagerScript>().allButtons[8], 0f); // leaderboard button
        leaderboardImage.DOFade(1, 0);

        // Tests the device language, not LocalizeScript.myLanguage, so the language button appears
        // only on devices not set to English.
        if (Application.systemLanguage != SystemLanguage.English) {
            gameMgr.GetComponent<ManagerScript>().allButtons[4].GetComponent<ButtonScript>().initMeAsLanguage();
            animateMgr.GetComponent<AnimateScript>().showButton(gameMgr.GetComponent<ManagerScript>().allButtons[4], 0f); //language button
        }

        if (localizeMgr == null) {
            localizeMgr = GameObject.FindGameObjectWithTag("TextManager");
        }
        // Word wrapping and zero character spacing are set only when a TextManager object exists;
        // initMeAsBuyHint runs either way.
        if (localizeMgr != null)
        {
            gameMgr.GetComponent<ManagerScript>().allButtons[2].GetComponent<ButtonScript>().myDisplayText.font = localizeMgr.GetComponent<LocalizeScript>().getFontAsset(2);           
       
            gameMgr.GetComponent<ManagerScript>().allButtons[2].GetComponent<ButtonScript>().myDisplayText.enableWordWrapping = true;
            gameMgr.GetComponent<ManagerScript>().allButtons[2].GetComponent<ButtonScript>().myDisplayText.characterSpacing = 0f;
        }
        gameMgr.GetComponent<ManagerScript>().allButtons[2].GetComponent<ButtonScript>().initMeAsBuyHint();
        animateMgr.GetComponent<AnimateScript>().showButton(gameMgr.GetComponent<ManagerScript>().allButtons[2], 0f); //Buy hint button
    }

    /// <summary>
    /// Puts hint iIndex into slot iIndex + 1, so hint 0 lands in slot 1 and hint 2 in slot 3.
    /// </summary>
    public void updateHintsText(int iIndex, string strText) {

        int iNext = iIndex + 1;
        // From hint 3 on there is no free slot, so the row pages forward from
        // LevelsScript.allHints instead and strText goes unused.
        if (iNext > 3) {
            showNextHints();
        }
        else {
            // The slot keeps the hint's index so showNextHints and showPrevHints can page from it.
            hintButtons[iNext].GetComponent<HintButtonScript>().showMe(strText);
            hintButtons[iNext].GetComponent<HintButtonScript>().myHintIndex = iIndex;      
        }


    }
    /// <summary>
    /// Pages the hint row forward by one: slots 1 to 3 move to the next three hints, and the "&gt;"
    /// arrow hides when the last hint is in view.
    /// </summary>
    public void showNextHints()
    {
        
        // With slots 1 to 3 on hints 0, 1, 2 and five hints in all, 2 + 1 < 5, so the row becomes
        // 1, 2, 3.
        if (hintButtons[3].GetComponent<HintButtonScript>().myHintIndex +1 < gameMgr.GetComponent<ManagerScript>().levelsMgr.GetComponent<LevelsScript>().allHints.Length) { 
             
            hintButtons[0].GetComponent<HintButtonScript>().showMe("<");
             hintButtons[4].GetComponent<HintButtonScript>().showMe(">");

             //shift down
             hintButtons[1].GetComponent<HintButtonScript>().showMe(gameMgr.GetComponent<ManagerScript>().levelsMgr.GetComponent<LevelsScript>().getHint(hintButtons[2].GetComponent<HintButtonScript>().myHintIndex)); 
             // Each slot reads its right neighbour's index before that neighbour is overwritten;
             // reordering these steps would show one hint twice.
             hintButtons[1].GetComponent<HintButtonScript>().myHintIndex = hintButtons[2].GetComponent<HintButtonScript>().myHintIndex;      //set current index to newly displayed button
             hintButtons[2].GetComponent<HintButtonScript>().showMe(gameMgr.GetComponent<ManagerScript>().levelsMgr.GetComponent<LevelsScript>().getHint(hintButtons[3].GetComponent<HintButtonScript>().myHintIndex)); 
             hintButtons[2].GetComponent<HintButtonScript>().myHintIndex = hintButtons[3].GetComponent<HintButtonScript>().myHintIndex;      //set current index to newly displayed button

             //show last one
             hintButtons[3].GetComponent<HintButtonScript>().showMe(gameMgr.GetComponent<ManagerScript>().levelsMgr.GetComponent<LevelsScript>().getHint(hintButtons[3].GetComponent<HintButtonScript>().myHintIndex + 1)); 
             // Slot 3 uses its own old index plus one, so from hints 2, 3, 4 no further page is
             // allowed.
             hintButtons[3].GetComponent<HintButtonScript>().myHintIndex = hintButtons[3].GetComponent<HintButtonScript>().myHintIndex + 1;      //set current index to newly displayed button            

     
         }

        // Runs after any shift, so the arrow also hides when the row was already at the end on
        // entry.
        if (hintButtons[3].GetComponent<HintButtonScript>().myHintIndex + 1 >= gameMgr.GetComponent<ManagerScript>().levelsMgr.GetComponent<LevelsScript>().allHints.Length) {
            hintButtons[4].GetComponent<HintButtonScript>().hideMe();
        }

    }

    /// <summary>
    /// Mirror of showNextHints: pages back by one while slot 1 is above hint 0, and hides "&lt;"
    /// once it reaches 0.
    /// </summary>
    public void showPrevHints()
    {
        // With slots on hints 2, 3, 4 the row becomes 1, 2, 3; a second call gives 0, 1, 2 and
        // hides the arrow.
        if (hintButtons[1].GetComponent<HintButtonScript>().myHintIndex > 0) { 

            hintButtons[0].GetComponent<HintButtonScript>().showMe("<");
            hintButtons[4].GetComponent<HintButtonScript>().showMe(">");

            //shift up
            hintButtons[3].GetComponent<HintButtonScript>().showMe(gameMgr.GetComponent<ManagerScript>().levelsMgr.GetComponent<LevelsScript>().getHint(hintButtons[2].GetComponent<HintButtonScript>().myHintIndex));
            // Shifts right to left, so each slot copies its left neighbour before that neighbour
            // changes.
            hintButtons[3].GetComponent<HintButtonScript>().myHintIndex = hintButtons[2].GetComponent<HintButtonScript>().myHintIndex;      //set current index to newly displayed button
            hintButtons[2].GetComponent<HintButtonScript>().showMe(gameMgr.GetComponent<ManagerScript>().levelsMgr.GetComponent<LevelsScript>().getHint(hintButtons[1].GetComponent<HintButtonScript>().myHintIndex));
            hintButtons[2].GetComponent<HintButtonScript>().myHintIndex = hintButtons[1].GetComponent<HintButtonScript>().myHintIndex;      //set current index to newly displayed button

            //show  first one
            hintButtons[1].GetComponent<HintButtonScript>().showMe(gameMgr.GetComponent<ManagerScript>().levelsMgr.GetComponent<LevelsScript>().getHint(hintButtons[1].GetComponent<HintButtonScript>().myHintIndex - 1));
            hintButtons[1].GetComponent<HintButtonScript>().myHintIndex = hintButtons[1].GetComponent<HintButtonScript>().myHintIndex - 1;      //set current index to newly displayed button 

            
        }

        if (hintButtons[1].GetComponent<HintButtonScript>().myHintIndex == 0) {
            hintButtons[0].GetComponent<HintButtonScript>().hideMe();
        }
    }

    /// <summary>
    /// Hides all five slots, arrows included.
    /// </summary>
    public void clearHintsText() {

        for (int i = 0; i < hintButtons.Length; i++) {
            hintButtons[i].GetComponent<HintButtonScript>().hideMe();
        }
    }

    public void updateStartButtonText(string strThis)
    {
        startButtonText.text = strThis;
    }

    /// <summary>
    /// Animates the level label, falling back to English text if no TextManager object can be
    /// found.
    /// </summary>
    public void updateLevelText(int i)
    {
        if (localizeMgr == null)
        {
            localizeMgr = GameObject.FindGameObjectWithTag("TextManager");
        }
        if (localizeMgr != null)
        {
            animateMgr.GetComponent<AnimateScript>().animateDisplayText(levelText, localizeMgr.GetComponent<LocalizeScript>().getLocalizedString("LEVEL") + ": " + i, 0.05f);
        }
        else {
            animateMgr.GetComponent<AnimateScript>().animateDisplayText(levelText, "LEVEL: " + i, 0.05f);
        }
    }

    /// <summary>
    /// Kills the win sequence, so later TogglePause calls find no running sequence, then empties
    /// the sum and restores its full opacity.
    /// </summary>
    public void resetSumTotal() {
        animateMgr.GetComponent<AnimateScript>().finalwinseq.Kill();
        currentSumText.text = string.Empty;    
        currentSumText.DOFade(1, 0);
    }

    /// <summary>
    /// Non-English puts the number on a second line after the colon; English keeps "GOAL: n" on one
    /// line.
    /// </summary>
    public void updateTargetText(int i)
    {

        if (localizeMgr != null)
        {
			if (localizeMgr.GetComponent<LocalizeScript> ().myLanguage != SystemLanguage.English) {
				animateMgr.GetComponent<AnimateScript>().animateDisplayText(targetText, localizeMgr.GetComponent<LocalizeScript>().getLocalizedString("GOAL") + ":" + "\n" + i, 0.05f);
			}
			else {
				animateMgr.GetComponent<AnimateScript>().animateDisplayText(targetText, localizeMgr.GetComponent<LocalizeScript>().getLocalizedString("GOAL") + ": " + i, 0.05f);
			}
        }
        else
        {
            // The lookup only helps later calls; this one still shows the English "GOAL:" text.
            localizeMgr = GameObject.FindGameObjectWithTag("TextManager");
            animateMgr.GetComponent<AnimateScript>().animateDisplayText(targetText, "GOAL:" + i, 0.05f);
        }


    }



    /// <summary>
    /// Shows the running sum, or an error word when its text form is longer than six characters.
    /// </summary>
    public void updateSumTotalText(float i)
    {
        string tmpSumStr = string.Empty + i;

        if (localizeMgr == null)
        {
            localizeMgr = GameObject.FindGameObjectWithTag("TextManager");
        }

        // 888888 becomes "888888" and is shown, while 1234567 becomes "1234567", seven characters,
        // and is replaced by the error text.
        if (tmpSumStr.Length > 6)
        {
            if (localizeMgr != null)
            {
                tmpSumStr = localizeMgr.GetComponent<LocalizeScript>().getLocalizedString("ERROR").ToUpper();
                // The error font stays on the sum label afterwards, as this method never sets it
                // back.
                currentSumText.font = localizeMgr.GetComponent<LocalizeScript>().getFontAsset(1);
            }
            else
            {
                tmpSumStr = "ERROR";
            }
        }

        animateMgr.GetComponent<AnimateScript>().animateDisplayText(currentSumText, tmpSumStr, 0.05f);
        // Calls setShow on ClickyScript every time the sum changes, so the character is visible
        // again after each update.
        gameMgr.GetComponent<ManagerScript>().clickyMgr.GetComponent<ClickyScript>().setShow(); //ensure clicky is visible
    }



    /// <summary>
    /// Shows arbitrary text in the sum label, passing the caller's value where the numeric overload
    /// passes 0.05f.
    /// </summary>
    public void updateSumTotalText(string strThis, float blinkTime)
    {
        animateMgr.GetComponent<AnimateScript>().animateDisplayText(currentSumText, strThis, blinkTime);
    }



    /// <summary>
    /// Sets the moves label directly without animation; like updateTargetText, non-English puts the
    /// number on its own line.
    /// </summary>
    public void updateNumOfTries(int i)
    {
        if (localizeMgr != null)
        {
			if (localizeMgr.GetComponent<LocalizeScript> ().myLanguage != SystemLanguage.English) {
				numofTriesText.text = localizeMgr.GetComponent<LocalizeScript>().getLocalizedString("MOVES") + ":" + "\n" + i.ToString();
			} else {
				numofTriesText.text = localizeMgr.GetComponent<LocalizeScript>().getLocalizedString("MOVES") + ": " + i.ToString();
			}
        }
        else {
            // Never looks up the TextManager object itself, so it stays in English until another
            // method has found it.
            numofTriesText.text = "MOVES: " + i.ToString();
        }
    }

    /// <summary>
    /// Lowers the alpha by one 0.05 step per call, floored at 0; from full opacity it takes 20
    /// calls to reach 0.
    /// </summary>
    public void fadeOutText()
    {
		
        // The current alpha comes from the paused label while settings are up and from the sum
        // label otherwise, matching what triggerFade will fade.
        float fAlpha = currentSumText.color.a;
        if (gameMgr.GetComponent<ManagerScript>().isSettingsShowing) {

            fAlpha = pausedText.color.a;
        }
		
        // From 0.03 this gives -0.02, which the floor turns into 0.
        fAlpha -= 0.05f;
        if (fAlpha < 0f) {
            fAlpha = 0f;
        }
        triggerFade(fAlpha);
    }

    /// <summary>
    /// Raises the alpha by 0.05 per call, capped at 1, reading the same source label as
    /// fadeOutText.
    /// </summary>
    public void fadeInText()
    {
		
        float fAlpha = currentSumText.color.a;
        if (gameMgr.GetComponent<ManagerScript>().isSettingsShowing) {
            fAlpha = pausedText.color.a;
        }

        fAlpha += 0.05f;
        if (fAlpha > 1f) {
            fAlpha = 1f;
        }
        triggerFade(fAlpha);
    }


    /// <summary>
    /// Fades everything to fAlpha over 0.05 seconds: just the paused label in settings, or the
    /// gameplay display otherwise.
    /// </summary>
    public void triggerFade(float fAlpha)
    {

        // The settings check means gameplay elements keep their alpha while the settings screen is
        // up.
        if (gameMgr.GetComponent<ManagerScript>().isSettingsShowing)
        {
            pausedText.DOFade(fAlpha, 0.05f);
        }
        else
        {

            // The gameplay set is the sum, the three backdrops, goal and moves labels, the Clicky
            // body and face, every hint slot and every portal arrow.
            currentSumText.DOFade(fAlpha, 0.05f);
            levelBackdrop.DOFade(fAlpha, 0.05f);
            goalBackdrop.DOFade(fAlpha, 0.05f);
            movesBackdrop.DOFade(fAlpha, 0.05f);
            targetText.DOFade(fAlpha, 0.05f);
            numofTriesText.DOFade(fAlpha, 0.05f);
            gameMgr.GetComponent<ManagerScript>().clickyMgr.GetComponent<ClickyScript>().myBody.GetComponent<Image>().DOFade(fAlpha, 0.05f);
            gameMgr.GetComponent<ManagerScript>().clickyMgr.GetComponent<ClickyScript>().myFace.GetComponent<Image>().DOFade(fAlpha, 0.05f);

            for (int i = 0; i < hintButtons.Length; i++)
            {
                hintButtons[i].GetComponent<HintButtonScript>().fadeMe(fAlpha, 0.05f);
            }

            for (int i = 0; i < topPortalArrows.Length; i++)
            {
                topPortalArrows[i].GetComponent<HintButtonScript>().fadeMe(fAlpha, 0.05f);
            }

			for (int i = 0; i < bottomPortalArrows.Length; i++)
			{
				bottomPortalArrows[i].GetComponent<HintButtonScript>().fadeMe(fAlpha, 0.05f);
			}

        }

    }


}
