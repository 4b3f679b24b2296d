/*
 * Drives an on-screen character that shows per-level dialogue in a speech bubble, fades its body
 * and face images, and picks face sprites by mode. Dialogue comes from an inspector-filled array
 * of level entries. Every lookup matches the entry whose myLevel equals the player's current level
 * minus one, and myLevelSpeechIndex selects the speech within that entry. loadText localizes that
 * speech, types it into the bubble with DOTween, and may advance the tutorial or reveal a new
 * button. The caption and check methods read the same entry, so they must see the same index that
 * loadText used.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class ClickyScript : MonoBehaviour
{
    /// <summary>
    /// One line of dialogue with an optional tutorial step, an optional new-button reveal, an
    /// optional face sprite and its button captions, where index 0 is read as yes and index 1 as
    /// no.
    /// </summary>
    [System.Serializable]
    public class oneSpeech
    {
        public string mySpeech;
        public bool triggerTutorial;
        public bool triggerShowNewButton;
        public LevelsScript.operatorType newButtonType;
        public Sprite myFace;
        public string[] buttonText;
    };


    /// <summary>
    /// Groups the ordered speeches shown for one level.
    /// </summary>
    [System.Serializable]
    public class oneLevelSpeech
    {
        public int myLevel;
        public oneSpeech[] mySpeeches;
    };



	//UI objects
    [Header("My UI Objects")]
	public GameObject myBody;
	public GameObject myFace;
	public TextMeshProUGUI mySpeechText;
	public Image mySpeechBubble;

    [Header("My Sprites")]
    public Sprite crySprite;
    public Sprite happySprite;
    public Sprite whistleeyesclosedSprite;
    public Sprite sparkleeyesSprite;
    public Sprite sadSprite;
    public Sprite sadtearSprite;
    public Sprite sleepySprite;
    public Sprite smugSprite;
    public Sprite whistleeyesopenedSprite;

	//parameters
    [Header("My Current Mode")]
	public int myMode;
	public bool bShowMe;
    public bool inSolarMode;
    /// <summary>
    /// Holds the face sprite last set by loadText or changeFace, so inSolar(false) can restore it.
    /// </summary>
    public Sprite prevFace;
	
	//unit speech
    public int myLevelSpeechIndex;
    public bool bShownNewButton;

    [Header("Other Objects")]
    public GameObject playerMgr;
    public GameObject tutMgr;
    public GameObject animateMgr;
    public GameObject gameMgr;
    public GameObject localizeMgr;
    public GameObject uiMgr;

    public oneLevelSpeech[] allLevelSpeeches;

	// Use this for initialization
	void Start ()
	{
        hideText();
		initMe();
	}
	
	// Update is called once per frame
	void Update ()
	{

	}


    /// <summary>
    /// Sparkle eyes are shown without touching prevFace, which is what lets false bring back the
    /// earlier face.
    /// </summary>
    public void inSolar(bool bChange)
    {
        if (bChange)
        {
            myFace.GetComponent<Image>().sprite = sparkleeyesSprite;
        }
        else
        {
            myFace.GetComponent<Image>().sprite = prevFace;
        }
    }



    /// <summary>
    /// Finds the tagged text manager once and caches it. If none is found, the font stays as it is.
    /// </summary>
    public void updateTextFont()
    {
        if (localizeMgr == null)
        {
            localizeMgr = GameObject.FindGameObjectWithTag("TextManager");
        }
        if (localizeMgr != null)
        {
            mySpeechText.font = localizeMgr.GetComponent<LocalizeScript>().getFontAsset(1);
        }
    }
    /// <summary>
    /// Returns the first caption upper-cased, or an empty string when no entry matches the level.
    /// </summary>
    public string getYesButtonText()
    {
        string myButtonString = string.Empty;
        for (int i = 0; i < allLevelSpeeches.Length; i++)
        {
            if (allLevelSpeeches[i].myLevel == (playerMgr.GetComponent<PlayerScript>().currLevel - 1))
            {
                myButtonString = allLevelSpeeches[i].mySpeeches[myLevelSpeechIndex].buttonText[0].ToUpper();
                break;
            }
        }

        return myButtonString;
    }
    /// <summary>
    /// Returns true only when the matched speech has exactly two captions. No match, or one or
    /// three captions, gives false, and getNoButtonText depends on this check.
    /// </summary>
    public bool isThereNoButton()
    {
        bool myNo = false;
        for (int i = 0; i < allLevelSpeeches.Length; i++)
        {
            if (allLevelSpeeches[i].myLevel == (playerMgr.GetComponent<PlayerScript>().currLevel - 1) && allLevelSpeeches[i].mySpeeches[myLevelSpeechIndex].buttonText.Length == 2)
            {
                myNo = true;
                break;
            }
        }
        return myNo;
    }
    /// <summary>
    /// Reads the second caption, so it is only valid when isThereNoButton returned true.
    /// </summary>
    public string getNoButtonText()
    {
        string myButtonString = string.Empty;
        for (int i = 0; i < allLevelSpeeches.Length; i++)
        {
            if (allLevelSpeeches[i].myLevel == (playerMgr.GetComponent<PlayerScript>().currLevel - 1))
            {
                myButtonString = allLevelSpeeches[i].mySpeeches[myLevelSpeechIndex].buttonText[1].ToUpper();
                break;
            }
        }

        return myButtonString;
    }
    public bool checkLevelExists()
    {
        // check if the level exists, AFTER level has been completed, so we do PlayerScript.currLevel -1
        bool bExists = false;
        for (int i = 0; i < allLevelSpeeches.Length; i++)
        {
            if (allLevelSpeeches[i].myLevel == (playerMgr.GetComponent<PlayerScript>().currLevel - 1))
            {
                bExists = true;
                break;
            }
        }
        return bExists;
    }
    /// <summary>
    /// Returns 0 when nothing matches, which would make loadText read the first entry. For example,
    /// with entries at levels 3 and 5 and currLevel 6, this returns 1.
    /// </summary>
    public int getSpeechIndex()
    {
        int myInt = 0;

        for (int i = 0; i < allLevelSpeeches.Length; i++)
        {
            if (allLevelSpeeches[i].myLevel == (playerMgr.GetComponent<PlayerScript>().currLevel - 1))
            {
                myInt = i;
                break;
            }
        }

        return myInt;
    }
    /// <summary>
    /// Returns false with no match. For example, with 3 speeches, index 2 gives true and index 3
    /// gives false.
    /// </summary>
    public bool checkAnyMoreSpeechRemaining()
    {
        bool myCheck = false;
        for (int i = 0; i < allLevelSpeeches.Length; i++)
        {
            if (allLevelSpeeches[i].myLevel == (playerMgr.GetComponent<PlayerScript>().currLevel - 1))
            {
                if (myLevelSpeechIndex < allLevelSpeeches[i].mySpeeches.Length)
                {
                    myCheck = true;
                }
                break;
            }
        }
        return myCheck;
    }
    public void loadText()
    {

        // Portals are hidden and the font is set before the speech text is written.
        uiMgr.GetComponent<UIScript>().hideAllPortals();

        updateTextFont();

        int mySpeechesIndex = getSpeechIndex();
        oneSpeech tempSpeech = allLevelSpeeches[mySpeechesIndex].mySpeeches[myLevelSpeechIndex];
        // The text is upper-cased before lookup, so localization keys are matched in upper case,
        // and the result is upper-cased again.
        string myText = tempSpeech.mySpeech.ToUpper();


        if (localizeMgr == null)
        {
            localizeMgr = GameObject.FindGameObjectWithTag("TextManager");
        }
        if (localizeMgr != null)
        {
            myText = localizeMgr.GetComponent<LocalizeScript>().getLocalizedString(myText).ToUpper();
        }


        // The text is typed out over 0.05 s while the bubble fades in.
        mySpeechText.DOText(myText, 0.05f).SetEase(Ease.OutExpo);
        mySpeechBubble.DOFade(1f, 0.05f).SetEase(Ease.OutExpo);

        if (tempSpeech.triggerTutorial)
        {
            tutMgr.GetComponent<TutorialScript>().nextStep();
        }
        if (tempSpeech.triggerShowNewButton)
        {
            if (tempSpeech.newButtonType == LevelsScript.operatorType.Hints)
            {
                // The hints button occupies slot 7 and is shown but left inactive.
                gameMgr.GetComponent<ManagerScript>().createHintsButton();
                // show button but keep it inactive
                gameMgr.GetComponent<ManagerScript>().allButtons[7].GetComponent<ButtonScript>().isActive = false;
            }
            else
            {
                // Any other button type reuses slot 0, which is shown at once and left inactive.
                gameMgr.GetComponent<ManagerScript>().allButtons[0].GetComponent<ButtonScript>().initMe("2", "1", tempSpeech.newButtonType);
                animateMgr.GetComponent<AnimateScript>().showButton(gameMgr.GetComponent<ManagerScript>().allButtons[0], 0f);
                gameMgr.GetComponent<ManagerScript>().allButtons[0].GetComponent<ButtonScript>().isActive = false;
            }
            // This flag is only set here, never cleared.
            bShownNewButton = true;

        }
        // A speech without a face sprite keeps both the current face and prevFace.
        if (tempSpeech.myFace != null)
        {
            myFace.GetComponent<Image>().sprite = tempSpeech.myFace;
            prevFace = tempSpeech.myFace;
        }

    }

    public void hideText()
    {
        // This clears the text and fades the bubble out over the same 0.05 s that loadText uses.
        mySpeechText.DOText(string.Empty, 0.05f).SetEase(Ease.OutExpo);
        mySpeechBubble.DOFade(0f, 0.05f).SetEase(Ease.OutExpo);
    }

	private void initMe()
	{
		// setMode only calls changeFace when the mode differs, so if the serialized myMode is
		// already 2, the face set in the scene stays.
		setMode(2);
		setShow();
		mySpeechText.text = string.Empty;
	}




	//public methods
	public void setHide()
	{
		// A zero-duration fade sets alpha at once.
		myBody.GetComponent<Image>().DOFade(0f, 0f);
		myFace.GetComponent<Image>().DOFade(0f, 0f);
		bShowMe = false;
	}
	public void setShow()
	{
		myBody.GetComponent<Image>().DOFade(1f, 0f);
		myFace.GetComponent<Image>().DOFade(1f, 0f);
		bShowMe = true;
	}
	public void setMode(int iMode)
	{
		if(myMode != iMode)
		{
			myMode = iMode;
			changeFace();
		}
	}


	public void changeFace()
	{
		myBody.GetComponent<Image>().DOFade(0f, 0.05f);
		myFace.GetComponent<Image>().DOFade(0f, 0.05f);

		int myRand = 0;
        Sprite newSprite = null;

		// Cancels every Invoke scheduled on this component.
		CancelInvoke ();

        // Mode 0 shows happy, mode 1 shows a random sad face, and any other mode shows happy.
        if (myMode == 0) {
            //(Right) Happy
            myFace.GetComponent<Image>().sprite = happySprite;
        } else if (myMode == 1) {
            //(Right) Cry/Sad
            myRand = Random.Range(0, 3);
            if (myRand == 0)
            {
                newSprite = crySprite;
            }
            else if (myRand == 1)
            {
                newSprite = sadSprite;
            }
            else
            {
                newSprite = sadtearSprite;
            }
            myFace.GetComponent<Image>().sprite = newSprite;
		} else {
            newSprite = happySprite;
            myFace.GetComponent<Image>().sprite = newSprite;
		}
        // Records the chosen sprite so a later inSolar(false) restores it.
        prevFace = myFace.GetComponent<Image>().sprite;

		myBody.GetComponent<Image>().DOFade(1f, 0.05f);
		myFace.GetComponent<Image>().DOFade(1f, 0.05f);
	}

	
}
