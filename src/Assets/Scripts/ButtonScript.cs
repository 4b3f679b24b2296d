/*
 * Turns one UI button into one of several roles: an initMeAs... method or initMe sets its colors,
 * label, role (myType) and isActive, and most of them also pick a random pair of down/up clips and
 * a pitch. A pointer press on an active, unsuspended button plays the depress animation and sound
 * and then calls clickMe, which sends the action to manager objects found by tag. Two roles behave
 * differently: Memory operator buttons start a hold timer instead of clicking, and level step
 * buttons repeat while held, both driven from Update. Some presses reach into
 * ManagerScript.allButtons and re-initialise the other ButtonScript instances there.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using TMPro;

public class ButtonScript : MonoBehaviour, IPointerDownHandler, IPointerUpHandler 
{
	/// <summary>
	/// clickMe chooses its action from these values; initMe always sets operation, and each
	/// initMeAs... method sets one of the others.
	/// </summary>
	public enum ButtonType
	{
		operation = 0,
		nextlevel = 1,
		clear = 2,
		hint = 3,
		settings = 4,
		levelincrement = 5,
		leveldecrement = 6,
		leaderboard = 7,
		achievements = 8,
		googleplay = 9,
		gamecenter = 10,
		loadclicky = 11,
		clickyresponse = 12,
		buyHint = 13,
		dailyHint = 14,
		engLang = 15
	}

	[Header("My UI Objects")]
	public TextMeshProUGUI myDisplayText;
	public GameObject topImage;
	public Image hintImage;
	public Image settingsImage;
	public TextMeshProUGUI myHintText;
	public Image myUnderLine;
	public TextMeshProUGUI myHintTitle;
	public TextMeshProUGUI myHint;
	public Image myLangImage;

	[Header("Other Objects")]
	public GameObject levelMgr;
	public GameObject animateMgr;
	public GameObject gameMgr;
	public GameObject audioMgr;
	public GameObject playerMgr;
	public GameObject uiMgr;
	public GameObject socialMgr;

	[Header("My Attributes")]
	public float initialDelay;
	/// <summary>
	/// Operand handed to activateButton; for Memory buttons it holds the stored total or is empty,
	/// and for ButtonEffect buttons it is the integer added to other buttons' anotherValue.
	/// </summary>
	public string myValue;
	/// <summary>
	/// Second operand; for numbered operators this is the number on the label, and initMe raises it
	/// to myValue when its absolute value is smaller.
	/// </summary>
	public string anotherValue;
	public ButtonType myType;
	public LevelsScript.operatorType myOperatorType;
	/// <summary>
	/// Depth passed to depressButton when the button is pressed.
	/// </summary>
	public float depressValue;
    /// <summary>
    /// Resting local y of the top face, captured in Start, so release animations can return it to
    /// the same place.
    /// </summary>
    public float defaultTopImageY;
	/// <summary>
	/// Gates both pointer handlers; deactivateMe and the settings press clear it.
	/// </summary>
	public bool isActive;
	/// <summary>
	/// Blocks only OnPointerDown; OnPointerUp checks isActive alone.
	/// </summary>
	public bool isSuspended;
    public Color menuColor;
    public Color menuDarkerColor;
	public Color normalButtonColor;
	public Color normalDarkerColor;
	public Color appendButtonColor;
	public Color appendDarkerColor;
	public Color specialFunctionColor;
	public Color specialDarkerColor;
	public Color deactivatedColor;
	public Color winButtonColor;
	public Color winDarkerColor;
	public Color hintButtonColor;
	public Color hintDarkerColor;
	public Color settingsButtonColor;
	public Color settingsDarkerColor;
	public Color memoryButtonColor;
	public Color memoryDarkerColor;
	public Color memoryLighterColor;
	public Color settingsLevelColor;
	public Color settingsLevelDarkerColor;
	public Color settingsActualLevelColor;
	public Color settingsActualLevelDarkerColor;
	public Color socialButtonColor;
	public Color socialDarkerColor;
    public AudioClip mySoundDown;
    public AudioClip mySoundUp;
    public float myPitch;
    /// <summary>
    /// True between an accepted pointer down and the next pointer up; Update uses it for the level
    /// step auto-repeat.
    /// </summary>
    private bool bPointerDown;
    /// <summary>
    /// Shared by the Memory hold timer and the level step repeat timer; OnPointerUp resets it for
    /// both.
    /// </summary>
    private float timeHeld;
    private bool timerStart;
    /// <summary>
    /// deactivateMe sets this back to -1.
    /// </summary>
    public int myButtonIndex = -1;
    /// <summary>
    /// When false, pointer presses animate and play sounds but never call clickMe.
    /// </summary>
    public bool bActivateClickMe = true;

    /// <summary>
    /// Current auto-repeat interval for level step buttons; Update shortens it while the button is
    /// held.
    /// </summary>
    private float fTimeHeldForLevelSelect = 0.3f;
    /// <summary>
    /// Value that OnPointerUp restores to fTimeHeldForLevelSelect.
    /// </summary>
    private float initTimeHeldForLevelSelect = 0.3f;
	
    #region MonoBehavior
    void Start () 
	{
        // Read before any depress animation can move the top face, so it records the true resting
        // height.
        defaultTopImageY = topImage.GetComponent<RectTransform>().localPosition.y;
		initObjects();
	}
	
	void Update () 
	{
		// Memory hold timer: it runs from a pointer down on a Memory button until pointer up or
		// until it fires once.
		if(timerStart)
		{
			timeHeld += Time.deltaTime;

			// A hold longer than 0.5 s stores the current sum: initMe puts currSumTotal into
			// myValue and the label, and the sum text flashes. Clearing timerStart here makes it
			// fire only once per press, and because timeHeld has already passed 0.5, OnPointerUp
			// does not click for that press.
			if(myOperatorType == LevelsScript.operatorType.Memory && timeHeld > 0.5f)
			{
				initMe(levelMgr.GetComponent<LevelsScript>().currSumTotal.ToString(), string.Empty, myOperatorType);
				animateMgr.GetComponent<AnimateScript>().flashText(uiMgr.GetComponent<UIScript>().currentSumText, 2);
				timerStart = false;
			}
		}

        // Auto-repeat while a level step button is held. OnPointerDown has already clicked once.
        // Later clicks fire after 0.3 s, then 0.28 s, then 0.26 s and so on, shrinking by 0.02 per
        // repeat until the floor of 0.1 s is reached after about ten repeats.
        if (myType == ButtonType.leveldecrement || myType == ButtonType.levelincrement)
        {
            if (bPointerDown)
            {
                timeHeld += Time.deltaTime;
                if (timeHeld > fTimeHeldForLevelSelect)
                {
                    fTimeHeldForLevelSelect -= 0.02f;
                    if(fTimeHeldForLevelSelect < 0.1f)
                    {
                        fTimeHeldForLevelSelect = 0.1f;
                    }
                    // Each repeat restarts the timer, so the interval is measured from the
                    // previous click rather than from the press.
                    timeHeld = 0;
                    clickMe();
                }
            }
        }
	}
    #endregion

    #region MyFunctions
    public void resetText()
    {
        myDisplayText.text = string.Empty;
    }
    
	private void initObjects()
	{
		// Fills only references that are still null, so objects assigned in the inspector are
		// kept. FindGameObjectWithTag returns null when no active object has the tag.
		if(levelMgr == null)
		{
			levelMgr = GameObject.FindGameObjectWithTag("LevelManager");
		}
		if(animateMgr == null)
		{
			animateMgr = GameObject.FindGameObjectWithTag("AnimationController");
		}
		if(gameMgr == null)
		{
			gameMgr = GameObject.FindGameObjectWithTag("GameController");
		}
		if(audioMgr == null)
		{
			audioMgr = GameObject.FindGameObjectWithTag("SoundController");
		}
		if(playerMgr == null)
		{
			playerMgr = GameObject.FindGameObjectWithTag("Player");
		}
		if(uiMgr == null)
		{
			uiMgr = GameObject.FindGameObjectWithTag("UIManager");
		}
        if (socialMgr == null)
        {
            socialMgr = GameObject.FindGameObjectWithTag("SocialMgr");
        }
	}
	
	public void initMeAsGamecenter()
    {
        // In every role, the Image on the top face gets the main colour and this object's own
        // Image gets the darker base colour.
        topImage.GetComponent<Image>().color = socialButtonColor;
        GetComponent<Image>().color = socialDarkerColor;
        myType = ButtonType.gamecenter;
        isActive = true;
    }

	public void initMeAsGoToClicky()
	{
		// Colours and label are left unchanged; only the role and the active flag are set.
		myType = ButtonType.loadclicky;
		isActive = true;
	}

	public void initMeAsLanguage()
	{
        myType = ButtonType.engLang;
        // A zero-duration fade makes the flag image fully opaque at once. deactivateMe hides it
        // the same way.
        myLangImage.DOFade(1, 0);
        topImage.GetComponent<Image>().color = socialButtonColor;
        GetComponent<Image>().color = socialDarkerColor;
        isActive = true;
        // The sprite reflects the current showEnglish setting; clickMe updates it again after each
        // toggle.
        if (playerMgr.GetComponent<PlayerScript>().showEnglish)
        {
            myLangImage.sprite = uiMgr.GetComponent<UIScript>().englangGreenSprite;
        }
        else
        {
            myLangImage.sprite = uiMgr.GetComponent<UIScript>().englangGraySprite;
        }
	}

	public void initMeAsClickyResponse(bool isYes, string displayText)
	{
		myType = ButtonType.clickyresponse;
        isActive = true;
        if (isYes)
        {
            // This label text is what clickMe later passes to clickyClickTransition, so the
            // displayed text is also the response value.
            myDisplayText.text = displayText;
            topImage.GetComponent<Image>().color = winButtonColor;
            GetComponent<Image>().color = winDarkerColor;
        }
        else
        {
            myDisplayText.text = displayText;
            topImage.GetComponent<Image>().color = menuColor;
            GetComponent<Image>().color = menuDarkerColor;
        }
    }

    public void initMeAsGooglePlay()
    {
        topImage.GetComponent<Image>().color = socialButtonColor;
        GetComponent<Image>().color = socialDarkerColor;
        myType = ButtonType.googleplay;
        isActive = true;
    }

    public void initMeAsAchievements()
    {
        topImage.GetComponent<Image>().color = socialButtonColor;
        GetComponent<Image>().color = socialDarkerColor;
        myType = ButtonType.achievements;
        isActive = true;
    }

    public void initMeAsLeaderboard()
    {
        topImage.GetComponent<Image>().color = socialButtonColor;
        GetComponent<Image>().color = socialDarkerColor;
        myType = ButtonType.leaderboard;
        isActive = true;
    }

    public void initMeAsButtonInSettings()
    {
        // Shows the button in the settings level colours but leaves it inactive, and myType is not
        // changed.
        topImage.GetComponent<Image>().color = settingsActualLevelColor;
        GetComponent<Image>().color = settingsActualLevelDarkerColor;
        isActive = false;
    }

    public void initMeAsLevelDecrement()
    {
        topImage.GetComponent<Image>().color = settingsLevelColor;
        GetComponent<Image>().color = settingsLevelDarkerColor;
        myType = ButtonType.leveldecrement;
        // The label is only a sign; the level change itself is done by UIScript when clickMe runs.
        myDisplayText.text = "-";
        isActive = true;
    }

    public void initMeAsLevelIncrement()
    {
        topImage.GetComponent<Image>().color = settingsLevelColor;
        GetComponent<Image>().color = settingsLevelDarkerColor;
        myDisplayText.text = "+";
        myType = ButtonType.levelincrement;
        isActive = true;
    }

    public void initMe(string thisValue, string otherValue, LevelsScript.operatorType thisOperatorType)
	{
		// Fetches the managers on demand, so initMe also works when Start has not yet run on this
		// object.
		if(levelMgr == null)
		{
			initObjects();
		}
		
		myValue = thisValue;
		anotherValue = otherValue;
		myOperatorType = thisOperatorType;

		// For numbered operators both strings must parse as integers. Example: myValue "3" and
		// otherValue "-1" gives |-1| < |3|, so anotherValue becomes "3" and the label reads the
		// operator string followed by 3.
		if(levelMgr.GetComponent<LevelsScript>().isNumberedOperator(thisOperatorType))
		{
			if(Mathf.Abs(int.Parse(anotherValue)) < Mathf.Abs(int.Parse(myValue)))
			{
				anotherValue = myValue;
			}
		}

		if(levelMgr.GetComponent<LevelsScript>().isSpecialOperator(thisOperatorType))
		{
			topImage.GetComponent<Image>().color = specialFunctionColor;
			GetComponent<Image>().color = specialDarkerColor;
			// Special operators start from the operator string as their label, and the checks
			// below may replace it or add to it.
			myDisplayText.text = levelMgr.GetComponent<LevelsScript>().getOperatorString(myOperatorType);

			if(thisOperatorType == LevelsScript.operatorType.Memory)
			{
				topImage.GetComponent<Image>().color = memoryButtonColor;
				GetComponent<Image>().color = memoryDarkerColor;
				// The underline is shown only for Memory buttons; deactivateMe fades it out again.
				myUnderLine.GetComponent<Image>().enabled = true;
				myUnderLine.GetComponent<Image>().color = memoryLighterColor;

				// An empty Memory button keeps the operator string as its label; once it holds a
				// total, the total is shown instead.
				if(myValue != string.Empty)
				{
					myDisplayText.text = myValue;
				}
			}

			if(thisOperatorType == LevelsScript.operatorType.ButtonEffect)
			{
				myDisplayText.text += " " + myValue;
			}

			if(thisOperatorType == LevelsScript.operatorType.ForLoop)
			{
				myDisplayText.text += " " + myValue;
			}
			
			if(thisOperatorType == LevelsScript.operatorType.Convert)
			{
				// For example, with thisValue "1" and anotherValue "2", the label becomes " 1 ",
				// then the operator string, then " 2", with a leading space.
				myDisplayText.text = " " + thisValue + " " + myDisplayText.text + " " + anotherValue;
			}
		}
        else if (thisOperatorType == LevelsScript.operatorType.Append)
        {
            topImage.GetComponent<Image>().color = appendButtonColor;
            GetComponent<Image>().color = appendDarkerColor;
            // Append buttons show only the operand, with no operator string.
            myDisplayText.text = string.Empty + anotherValue;
        }
		else
		{
			topImage.GetComponent<Image>().color = normalButtonColor;
			GetComponent<Image>().color = normalDarkerColor;
			// Any operator that is neither special nor Append is labelled as operator string,
			// space, anotherValue.
			myDisplayText.text = levelMgr.GetComponent<LevelsScript>().getOperatorString(myOperatorType) + " " + anotherValue;
		}

        getRandomSound();

        // Set last, so every call leaves the button as an active operation, even one
        // re-initialising an existing button.
        myType = ButtonType.operation;
		isActive = true;
	}

    private void getRandomSound()
    {
        // Picks an integer from 0 to 3, since the int overload of Random.Range excludes its
        // maximum. Down clip i is paired with up clip i+4, so allClips needs at least eight
        // entries.
        int rand = UnityEngine.Random.Range(0, 4);
        mySoundDown = audioMgr.GetComponent<AudioScript>().allClips[rand];
        mySoundUp = audioMgr.GetComponent<AudioScript>().allClips[rand + 4];
        // Pitch is a float between 0.7 and 1.3, so each pick sounds a little different.
        myPitch = UnityEngine.Random.Range(0.7f, 1.3f);
    }

    public void initMeAsClear()
    {
        myDisplayText.text = "CLR";
        GetComponent<Image>().color = menuDarkerColor;
        topImage.GetComponent<Image>().color = menuColor;
        myType = ButtonType.clear;
        isActive = true;

        // Same clip and pitch choice as getRandomSound.
        int rand = UnityEngine.Random.Range(0, 4);
        mySoundDown = audioMgr.GetComponent<AudioScript>().allClips[rand];
        mySoundUp = audioMgr.GetComponent<AudioScript>().allClips[rand + 4];
        myPitch = UnityEngine.Random.Range(0.7f, 1.3f);
    }

    public void initMeAsSettings()
    {
        myDisplayText.text = string.Empty;
        settingsImage.DOFade(1, 0);
        GetComponent<Image>().color = settingsDarkerColor;
        topImage.GetComponent<Image>().color = settingsButtonColor;
        myType = ButtonType.settings;
        isActive = true;

        int rand = UnityEngine.Random.Range(0, 4);
        mySoundDown = audioMgr.GetComponent<AudioScript>().allClips[rand];
        mySoundUp = audioMgr.GetComponent<AudioScript>().allClips[rand + 4];
        myPitch = UnityEngine.Random.Range(0.7f, 1.3f);
    }

    public void initMeAsHint()
    {
        myDisplayText.text = string.Empty;

        // The hint counter text is refreshed on every init, whatever the count.
        uiMgr.GetComponent<UIScript>().updateHintsText(playerMgr.GetComponent<PlayerScript>().numOfHints);

        // With hints left, the icon, count and title are shown. With none, the button turns into a
        // purchase prompt and those three are hidden.
        if(playerMgr.GetComponent<PlayerScript>().numOfHints> 0)
        {
            hintImage.DOFade(1, 0);
            myHintText.DOFade(1, 0);
            myHintTitle.DOFade(1, 0);
        }
        else
        {
            // The localisation manager is looked up once and stored on UIScript, so later calls
            // reuse it; without it the English literal is used.
            if(uiMgr.GetComponent<UIScript>().localizeMgr == null)
            {
                uiMgr.GetComponent<UIScript>().localizeMgr = GameObject.FindGameObjectWithTag("TextManager");
            }
            if (uiMgr.GetComponent<UIScript>().localizeMgr != null)
            {
                // Font asset 0 is used here, while initMeAsBuyHint uses asset 2 for the same text.
                myDisplayText.font = uiMgr.GetComponent<UIScript>().localizeMgr.GetComponent<LocalizeScript>().getFontAsset(0);
                myDisplayText.text = uiMgr.GetComponent<UIScript>().localizeMgr.GetComponent<LocalizeScript>().getLocalizedString("buy hints!").ToUpper();
            }
            else
            {
                myDisplayText.text = "BUY HINTS!";
            }

            hintImage.DOFade(0, 0);
            myHintText.DOFade(0, 0);
            myHintTitle.DOFade(0, 0);
        }

        GetComponent<Image>().color = hintDarkerColor;
        topImage.GetComponent<Image>().color = hintButtonColor;
        myType = ButtonType.hint;
        isActive = true;

        int rand = UnityEngine.Random.Range(0, 4);
        mySoundDown = audioMgr.GetComponent<AudioScript>().allClips[rand];
        mySoundUp = audioMgr.GetComponent<AudioScript>().allClips[rand + 4];
        myPitch = UnityEngine.Random.Range(0.7f, 1.3f);
    }

    public void initMeAsDailyHint()
    {
        myDisplayText.text = string.Empty;
        
        // When the manager is missing, this call looks it up and stores it but still shows the
        // literal title; the localised title appears only on a later call.
        if(uiMgr.GetComponent<UIScript>().localizeMgr != null)
        {
            myHintTitle.text = uiMgr.GetComponent<UIScript>().localizeMgr.GetComponent<LocalizeScript>().getLocalizedString("DAILY HINT").ToUpper();
        }
        else
        {
            uiMgr.GetComponent<UIScript>().localizeMgr = GameObject.FindGameObjectWithTag("TextManager");
            myHintTitle.text = "DAILY HINT";
        }

        hintImage.DOFade(1, 0);
        // The daily hint shows the icon and title but hides the hint count.
        myHintText.DOFade(0, 0);
        myHintTitle.DOFade(1, 0);

        GetComponent<Image>().color = winDarkerColor;
        topImage.GetComponent<Image>().color = winButtonColor;
        myType = ButtonType.dailyHint;
        isActive = true;

        int rand = UnityEngine.Random.Range(0, 4);
        mySoundDown = audioMgr.GetComponent<AudioScript>().allClips[rand];
        mySoundUp = audioMgr.GetComponent<AudioScript>().allClips[rand + 4];
        myPitch = UnityEngine.Random.Range(0.7f, 1.3f);
    }

    public void initMeAsBuyHint()
    {
        myDisplayText.text = string.Empty;

        if (uiMgr.GetComponent<UIScript>().localizeMgr == null)
        {
            uiMgr.GetComponent<UIScript>().localizeMgr = GameObject.FindGameObjectWithTag("TextManager");
        }
        if (uiMgr.GetComponent<UIScript>().localizeMgr != null)
        {
            myDisplayText.font = uiMgr.GetComponent<UIScript>().localizeMgr.GetComponent<LocalizeScript>().getFontAsset(2);
            myDisplayText.text = uiMgr.GetComponent<UIScript>().localizeMgr.GetComponent<LocalizeScript>().getLocalizedString("buy hints!").ToUpper();
        }
        else
        {
            myDisplayText.text = "BUY HINTS!";
        }
       
        hintImage.DOFade(0, 0);
        myHintText.DOFade(0, 0);
        myHintTitle.DOFade(0, 0);

        GetComponent<Image>().color = hintDarkerColor;
        topImage.GetComponent<Image>().color = hintButtonColor;
        myType = ButtonType.buyHint;
        isActive = true;

        int rand = UnityEngine.Random.Range(0, 4);
        mySoundDown = audioMgr.GetComponent<AudioScript>().allClips[rand];
        mySoundUp = audioMgr.GetComponent<AudioScript>().allClips[rand + 4];
        myPitch = UnityEngine.Random.Range(0.7f, 1.3f);
    }

    /// <summary>
    /// Makes the button inert: clears isActive, shows the deactivated colour, empties the texts and
    /// hides the role-specific images. myType and myOperatorType are kept.
    /// </summary>
    public void deactivateMe()
	{
        isActive = false;
        GetComponent<Image>().color = deactivatedColor;
        // GetComponentInParent starts its search on this object itself, so when this object has an
        // Image, the top face takes the same deactivated colour as the base.
        topImage.GetComponent<Image>().color = GetComponentInParent<Image>().color;

        if(hintImage != null)
        {
            hintImage.DOFade(0, 0);
        }
        if (settingsImage != null)
        {
            settingsImage.DOFade(0, 0);
        }
        if (myType == ButtonType.dailyHint || myType == ButtonType.hint)
        {
            myHintText.DOFade(0, 0);
            myHintTitle.DOFade(0, 0);
        }
        // Uses the operator type from the last initMe, because deactivateMe does not reset it.
        if (myOperatorType == LevelsScript.operatorType.Memory)
        {
            myUnderLine.DOFade(0, 0);
        }
        
        myDisplayText.text = string.Empty;

        if (myHint != null)
        {
            myHint.text = string.Empty;
        }

        if (myType == ButtonType.engLang)
        {
            myLangImage.DOFade(0, 0);
        }

		myButtonIndex = -1;
	}
	
	public void clickMe()
	{
        // Fetches the managers again if any of the five references is null.
        if (gameMgr == null || playerMgr == null || levelMgr == null || uiMgr == null || socialMgr == null)
        {
            initObjects();
        }
			
// functional buttons
		if(gameMgr.GetComponent<ManagerScript>().currGameState == ManagerScript.gameState.playinglevel
			&& myType == ButtonType.operation)
		{
            // On level 5, while highlightButton is showing, the first operation press re-enables
            // all buttons and hides the highlight.
            if (playerMgr.GetComponent<PlayerScript>().currLevel == 5 && levelMgr.GetComponent<LevelsScript>().highlightButton.activeSelf)
            {
                levelMgr.GetComponent<LevelsScript>().EnableAllButtons(true);
                levelMgr.GetComponent<LevelsScript>().highlightButton.SetActive(false);
            }

			if(myOperatorType == LevelsScript.operatorType.ButtonEffect)
			{
				// The effect is applied first, and then every active numbered operation button has
				// myValue added to its anotherValue.
				levelMgr.GetComponent<LevelsScript>().activateButton(myValue, anotherValue, myOperatorType);

				for(int i = 0; i < gameMgr.GetComponent<ManagerScript>().allButtons.Length; i++)
				{
					if(gameMgr.GetComponent<ManagerScript>().allButtons[i].GetComponent<ButtonScript>().isActive
					   && gameMgr.GetComponent<ManagerScript>().allButtons[i].GetComponent<ButtonScript>().myType == ButtonType.operation
					   && levelMgr.GetComponent<LevelsScript>().isNumberedOperator(gameMgr.GetComponent<ManagerScript>().allButtons[i].GetComponent<ButtonScript>().myOperatorType))
					{
						// Example: with this button's myValue "2", a button whose anotherValue is
						// "3" is re-initialised with "5". initMe then applies its own
						// absolute-value check against that button's myValue, and it also picks a
						// new sound for it.
						gameMgr.GetComponent<ManagerScript>().allButtons[i].GetComponent<ButtonScript>().initMe(gameMgr.GetComponent<ManagerScript>().allButtons[i].GetComponent<ButtonScript>().myValue, 
							(int.Parse(gameMgr.GetComponent<ManagerScript>().allButtons[i].GetComponent<ButtonScript>().anotherValue) + int.Parse(myValue)).ToString(),
							gameMgr.GetComponent<ManagerScript>().allButtons[i].GetComponent<ButtonScript>().myOperatorType);
					}
				}
			}
			else
			{
				levelMgr.GetComponent<LevelsScript>().activateButton(myValue, anotherValue, myOperatorType);
			}
		}

		// load level after it has ended
		else if(myType == ButtonType.clear && gameMgr.GetComponent<ManagerScript>().currGameState == ManagerScript.gameState.levelended)
		{
			// After a level ends, the clear button loads the current level instead of restarting.
			gameMgr.GetComponent<ManagerScript>().loadCurrLevel();
		}

        // restart level
        else if (myType == ButtonType.clear && gameMgr.GetComponent<ManagerScript>().currGameState == ManagerScript.gameState.playinglevel)
        {
            // After restartLevel, every active operation button is reset: Memory buttons are
            // emptied, and numbered buttons get anotherValue "0".
            gameMgr.GetComponent<ManagerScript>().restartLevel();

            for (int i = 0; i < gameMgr.GetComponent<ManagerScript>().allButtons.Length; i++)
            {
                if (gameMgr.GetComponent<ManagerScript>().allButtons[i].GetComponent<ButtonScript>().myType == ButtonType.operation
                    && gameMgr.GetComponent<ManagerScript>().allButtons[i].GetComponent<ButtonScript>().isActive)
                {
                    if (gameMgr.GetComponent<ManagerScript>().allButtons[i].GetComponent<ButtonScript>().myOperatorType == LevelsScript.operatorType.Memory)
                    {
                        gameMgr.GetComponent<ManagerScript>().allButtons[i].GetComponent<ButtonScript>().initMe(string.Empty, string.Empty, LevelsScript.operatorType.Memory);
                    }
                    else if (levelMgr.GetComponent<LevelsScript>().isNumberedOperator(gameMgr.GetComponent<ManagerScript>().allButtons[i].GetComponent<ButtonScript>().myOperatorType))
                    {
                        // initMe raises the "0" to the button's own myValue whenever myValue is
                        // non-zero. For example, myValue "4" gives a label with 4, not 0.
                        gameMgr.GetComponent<ManagerScript>().allButtons[i].GetComponent<ButtonScript>().initMe(gameMgr.GetComponent<ManagerScript>().allButtons[i].GetComponent<ButtonScript>().myValue, "0",
                            gameMgr.GetComponent<ManagerScript>().allButtons[i].GetComponent<ButtonScript>().myOperatorType);
                    }
                }
            }
        }

        // hint buttons
        else if (myType == ButtonType.hint)
        {
            if (playerMgr.GetComponent<PlayerScript>().currLevel == 5 && levelMgr.GetComponent<LevelsScript>().highlightButton.activeSelf)
            {
                // Level 5 highlight step: allButtons[7] is suspended, allButtons[1] is
                // unsuspended, and the highlight moves from index 0 to index 4.
                gameMgr.GetComponent<ManagerScript>().allButtons[7].GetComponent<ButtonScript>().isSuspended = true;
                gameMgr.GetComponent<ManagerScript>().allButtons[1].GetComponent<ButtonScript>().isSuspended = false;

                if(levelMgr.GetComponent<LevelsScript>().highlightButton == null)
                {
                    levelMgr.GetComponent<LevelsScript>().highlightButton = GameObject.Find("HighlightButton");
                }
                levelMgr.GetComponent<LevelsScript>().highlightButton.GetComponentInChildren<HighlightButton>().ShowButton(0, false);
                levelMgr.GetComponent<LevelsScript>().highlightButton.GetComponentInChildren<HighlightButton>().ShowButton(4, true);
            }

            // With hints left, a hint is shown only while a level is being played. With none, the
            // purchase panel opens in any state.
            if (playerMgr.GetComponent<PlayerScript>().numOfHints > 0)
            {
                if (gameMgr.GetComponent<ManagerScript>().currGameState == ManagerScript.gameState.playinglevel)
                {
                    levelMgr.GetComponent<LevelsScript>().showHint();
                }
            }
            else
            {
                GameObject.FindGameObjectWithTag("IAPManager").GetComponent<IAPScript>().triggerIAPPanel(false);
            }
        }

        else if(myType == ButtonType.buyHint)
        {
            GameObject.FindGameObjectWithTag("IAPManager").GetComponent<IAPScript>().triggerIAPPanel(false);
        }

        else if (myType == ButtonType.settings)
        {
            // Clears isActive during the press that opens the panel, so this button ignores
            // further presses until something sets isActive again.
            isActive = false;
            gameMgr.GetComponent<ManagerScript>().triggerSettingsPanel(false);
        }

        else if (myType == ButtonType.leveldecrement)
        {
            // These branches also run from Update's auto-repeat while the button is held.
            isActive = true;
            uiMgr.GetComponent<UIScript>().decreaseLevelSelectLevel();
        }

        else if (myType == ButtonType.levelincrement)
        {
            isActive = true;
            uiMgr.GetComponent<UIScript>().increaseLevelSelectLevel();
        }

        else if (myType == ButtonType.achievements)
        {
            // Only when Google Play is active. The button is released 0.5 s later by the scheduled
            // call, without waiting for pointer up.
            if (uiMgr.GetComponent<UIScript>().isGooglePlayActivated)
            {
                socialMgr.GetComponent<SocialScript>().loadGoogleAchievements();
                // Invoke finds the method by its name string, so renaming releaseMeAtALaterTime
                // would stop this call from reaching it.
                Invoke("releaseMeAtALaterTime", 0.5f);
            }
        }

        else if (myType == ButtonType.leaderboard)
        {
            if (uiMgr.GetComponent<UIScript>().isGooglePlayActivated)
            {
                socialMgr.GetComponent<SocialScript>().loadGoogleLeaderboard();
                Invoke("releaseMeAtALaterTime", 0.5f);
            }
        }

        else if (myType == ButtonType.googleplay)
        {
            uiMgr.GetComponent<UIScript>().triggerGooglePlay();
            Invoke("releaseMeAtALaterTime", 0.5f);
        }

        else if (myType == ButtonType.gamecenter)
        {
            uiMgr.GetComponent<UIScript>().triggerGameCenter();
            Invoke("releaseMeAtALaterTime", 0.5f);
        }
		
		else if (myType == ButtonType.clickyresponse)
		{
			gameMgr.GetComponent<ManagerScript>().clickyClickTransition(myDisplayText.text);
		}
		else if (myType == ButtonType.loadclicky)
		{
			gameMgr.GetComponent<ManagerScript>().loadClickyClicked(true);
		}

        else if(myType == ButtonType.dailyHint)
        {
            uiMgr.GetComponent<UIScript>().triggerDailyHintPanel(false);
        }

        else if(myType == ButtonType.engLang)
        {
            // The toggle runs first, so setLanguage and the sprite below both read the new value.
            // This branch needs UIScript.localizeMgr to be set.
            playerMgr.GetComponent<PlayerScript>().toggleShowEnglish();
            uiMgr.GetComponent<UIScript>().localizeMgr.GetComponent<LocalizeScript>().setLanguage(playerMgr.GetComponent<PlayerScript>().showEnglish, true);

            if (playerMgr.GetComponent<PlayerScript>().showEnglish)
            {
                myLangImage.sprite = uiMgr.GetComponent<UIScript>().englangGreenSprite;
            }
            else
            {
                myLangImage.sprite = uiMgr.GetComponent<UIScript>().englangGraySprite;
            }
        }
	}
    #endregion

    #region InvokeFunctions
    private void releaseMeAtALaterTime()
    {
        // Returns the top face to defaultTopImageY over 0.05 s.
        animateMgr.GetComponent<AnimateScript>().releaseButton(gameObject, defaultTopImageY, 0.05f);
    }
    #endregion

    #region UIEventHandle
    public void OnPointerDown(PointerEventData eventData)
    {
		// New sounds are picked on every accepted press, so the down clip and the up clip played
		// for this press come from the same pair.
		if (isActive && !isSuspended)
        {
            getRandomSound();
            animateMgr.GetComponent<AnimateScript>().depressButton(gameObject, depressValue, defaultTopImageY, 0.05f, false);
            audioMgr.GetComponent<AudioScript>().playNormalButtonClickDown(mySoundDown, myPitch); 
			// A Memory press does not click here. The hold timer starts, and OnPointerUp or Update
			// decides what the press does.
			if(myOperatorType == LevelsScript.operatorType.Memory )
			{
				timerStart = true;
			}
			else if (bActivateClickMe)
			{
				clickMe();
			}
            // Set after clickMe, so Update's repeat timer for level step buttons counts from this
            // press.
            bPointerDown = true;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // isSuspended is not checked here, so an active but suspended button still runs the
        // release logic.
        if (isActive)
        {
            if (myType == ButtonType.settings)
            {
                // The settings button goes inactive on release and comes back 0.2 s later through
                // reactivateMe; the release animation is not played.
                isActive = false;
                Invoke("reactivateMe", 0.2f);
            }
            else
            {
                animateMgr.GetComponent<AnimateScript>().releaseButton(gameObject, defaultTopImageY, 0.05f);
                if (myOperatorType == LevelsScript.operatorType.Memory)
                {
                    // A short press, under 0.5 s, applies the stored value. For example, holding
                    // 0.3 s with myValue "12" calls clickMe. A short press on an empty Memory
                    // button does nothing.
                    if (timeHeld < 0.5f && myValue != string.Empty && bActivateClickMe)
                    {
                        clickMe();
                    }
                    timeHeld = 0;
                    timerStart = false;
                }
                 
                if(myType == ButtonType.levelincrement || myType == ButtonType.leveldecrement)
                {
                    timeHeld = 0;
                    // Restores the starting repeat interval, so the next hold again begins at 0.3
                    // s.
                    fTimeHeldForLevelSelect = initTimeHeldForLevelSelect;
                }

                bPointerDown = false;
            }
        }
    }

    private void reactivateMe()
    {
        // Called only through Invoke by name. It shows the button again at once and restores
        // isActive.
        animateMgr.GetComponent<AnimateScript>().showButton(gameObject, 0.0f);
        isActive = true;
    }
    #endregion
}
