/*
 * Builds DOTween animations for the game's UI: text blinks, a looping win message, speech shown
 * word by word or as a scrolling ticker on the sum display, button press and release, and a panel
 * shake. Each public method only queues tweens and returns at once, so the visible changes happen
 * over later frames. showWin, clickySpeak and clickyMoveSpeak all write to the same
 * UIScript.currentSumText, changing its text, alignment or font, and restore it at the end of
 * their sequences. Button methods move the button's top image through its RectTransform and set
 * ButtonScript.isActive when the move completes.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class AnimateScript : MonoBehaviour
{
    [Header("UI Objects")] 
    public GameObject mainGamePanel;

    [Header("Other Objects")]
    public GameObject uiMgr;
    public GameObject levelMgr;
    public GameObject audioMgr;
    public GameObject gameMgr;
    public GameObject clickyMgr;

    /// <summary>
    /// The flash methods store their newest sequence here, so a later call replaces the reference
    /// to an earlier one; pauseFlash is killed before each replacement.
    /// </summary>
    [Header("My Attributes")] 
    public Sequence finalwinseq;
    public Sequence flashTotal;
    public Sequence pauseFlash;

    /// <summary>
    /// When true, every press or release also gives the button's top image a small random tilt
    /// through rotateButton.
    /// </summary>
    public bool shakeButton;

    // Start is called before the first frame update
    void Start()
    {
        // Looking the level manager up by tag replaces any value set in the inspector; showWin
        // repeats the lookup if it is still null.
        levelMgr = GameObject.FindGameObjectWithTag("LevelManager");
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// A positive blinkTime fades out, swaps the text at the invisible point, then fades back in,
    /// taking 2 × blinkTime in total; zero or less swaps the text at once with no fade.
    /// </summary>
    public void animateDisplayText(TextMeshProUGUI textField, string newText, float blinkTime)
    {
        if(blinkTime > 0)
        {
            Sequence thisText = DOTween.Sequence();
            thisText.Append(textField.DOFade(0f, blinkTime).SetEase(Ease.OutExpo)).Append(textField.DOText(newText, 0))
             .Append(textField.DOFade(1f, blinkTime).SetEase(Ease.OutExpo));
        }
        else
        {
           textField.DOText(newText, 0);
        }
    }

    /// <summary>
    /// Each loop fades out, writes startingNum as text and fades in, 0.4 s per loop; after flashNum
    /// loops the OnComplete writes the same text again so the field ends on that number.
    /// </summary>
    public void flashStartingNumber(TextMeshProUGUI textField, int flashNum, float startingNum)
    {
        string basicText = string.Empty + startingNum;
        flashTotal = DOTween.Sequence();
        flashTotal.Append(textField.DOFade(0f, 0.2f).SetEase(Ease.OutExpo)).Append(textField.DOText(string.Empty + basicText, 0))
             .Append(textField.DOFade(1f, 0.2f).SetEase(Ease.OutExpo)).SetLoops(flashNum).OnComplete(() => resetStartingNumber(textField, basicText));
    }

    private void resetStartingNumber(TextMeshProUGUI thisTextField, string origText)
    {
        thisTextField.DOText(origText, 0);
    }

    public void flashText(TextMeshProUGUI textField, int flashNum)
    {        
        flashTotal = DOTween.Sequence();
        flashTotal.Append(textField.DOFade(0f, 0.2f).SetEase(Ease.OutExpo))
             .Append(textField.DOFade(1f, 0.2f).SetEase(Ease.OutExpo)).SetLoops(flashNum);
    }

    /// <summary>
    /// Killing the previous pause sequence first keeps only one pause blink running; the new one
    /// waits 2 s, blinks for 0.4 s, and repeats until killed.
    /// </summary>
    public void flashPauseText(TextMeshProUGUI textField)
    {
        pauseFlash.Kill(false);
        pauseFlash = DOTween.Sequence();
        pauseFlash.AppendInterval(2).Append(textField.DOFade(0f, 0.2f).SetEase(Ease.OutExpo))
             .Append(textField.DOFade(1f, 0.2f).SetEase(Ease.OutExpo)).SetLoops(-1);
    }

    /// <summary>
    /// flashSpeed is the time of each half of a blink, so one loop lasts twice flashSpeed;
    /// cameraShakeMainPanel uses 3 loops of 0.2 s.
    /// </summary>
    public void flashImage(Image imageFlash, int flashNum, float flashSpeed)
    {
        flashTotal = DOTween.Sequence();
        flashTotal.Append(imageFlash.DOFade(0f, flashSpeed).SetEase(Ease.OutExpo))
             .Append(imageFlash.DOFade(1f, flashSpeed).SetEase(Ease.OutExpo)).SetLoops(flashNum);
    }

    public void setSumTextLeftAlign()
    {
        uiMgr.GetComponent<UIScript>().currentSumText.alignment = TextAlignmentOptions.Left;
    }

    public void setSumTextRightAlign()
    {
        uiMgr.GetComponent<UIScript>().currentSumText.alignment = TextAlignmentOptions.Right;
    }

    /// <summary>
    /// Maps a word's character count to the right anchor x of the speech bubble, so longer words
    /// get a wider bubble; for example "GO" has 2 characters and gives 0.40, making the bubble span
    /// x 0.105 to 0.40 of its parent. An empty string or one longer than 6 characters gives 0.
    /// </summary>
    private float getNewMaxX(string strText)
    {
        float fthis = 0f;
        int count = strText.Length;

        if(count == 1)
        {
            fthis = 0.26f;
        }
        else if(count == 2)
        {
            fthis = 0.40f;
        }
        else if(count == 3)
        {
            fthis = 0.52f;
        }
        else if (count == 4)
        {
            fthis = 0.64f;
        }
        else if (count == 5)
        {
            fthis = 0.77f;
        }
        else if (count == 6)
        {
            fthis = 0.9f;
        }
        Debug.Log("fthis=" + fthis);
        return fthis;
    }

    /// <summary>
    /// The win sequence alternates the localized WIN text and the current sum total forever, each
    /// held 1.5 s. The font swaps run as OnComplete callbacks of the fade-outs, so they happen
    /// while the text is invisible.
    /// </summary>
    public void showWin()
    {       
        if (levelMgr == null)
        {
            levelMgr = GameObject.FindGameObjectWithTag("LevelManager");
        }
        showNextLevelButton();
        string strText = "WIN";
        // When no localize manager is known yet, the plain "WIN" string is used this time and the
        // manager is looked up by tag for later calls.
        if (uiMgr.GetComponent<UIScript>().localizeMgr != null)
        {
            strText = uiMgr.GetComponent<UIScript>().localizeMgr.GetComponent<LocalizeScript>().getLocalizedString("WIN").ToUpper();
        }
        else
        {
            uiMgr.GetComponent<UIScript>().localizeMgr = GameObject.FindGameObjectWithTag("TextManager");
        }
        // The sum is read once here, so the loop keeps showing this value even if currSumTotal
        // changes later.
        string strSumText = string.Empty + levelMgr.GetComponent<LevelsScript>().currSumTotal;
        finalwinseq = DOTween.Sequence();
        finalwinseq.Append(uiMgr.GetComponent<UIScript>().currentSumText.DOFade(0f, 0.2f).SetEase(Ease.OutExpo).OnComplete(changeSumFont))
            .Append(uiMgr.GetComponent<UIScript>().currentSumText.DOText(strText, 0.05f))
                .Append(uiMgr.GetComponent<UIScript>().currentSumText.DOFade(1f, 0.2f).SetEase(Ease.OutExpo)).
               AppendInterval(1.5f).Append(uiMgr.GetComponent<UIScript>().currentSumText.DOFade(0f, 0.2f).SetEase(Ease.OutExpo).OnComplete(revertSumFont))
              .Append(uiMgr.GetComponent<UIScript>().currentSumText.DOText(strSumText, 0.05f))
                .Append(uiMgr.GetComponent<UIScript>().currentSumText.DOFade(1f, 0.2f).SetEase(Ease.OutExpo))
              .AppendInterval(1.5f).SetLoops(-1);
    }

    /// <summary>
    /// Looks up the localize manager on demand; if none is found the font is left unchanged.
    /// revertSumFont follows the same rule with the font at allFonts[0].
    /// </summary>
    private void changeSumFont()
    {
        if (uiMgr.GetComponent<UIScript>().localizeMgr == null)
        {
            uiMgr.GetComponent<UIScript>().localizeMgr = GameObject.FindGameObjectWithTag("TextManager");
        }
        if (uiMgr.GetComponent<UIScript>().localizeMgr != null)
        {
            uiMgr.GetComponent<UIScript>().currentSumText.font = uiMgr.GetComponent<UIScript>().localizeMgr.GetComponent<LocalizeScript>().getFontAsset(1);
        }       
    }

    private void revertSumFont()
    {
        if (uiMgr.GetComponent<UIScript>().localizeMgr == null)
        {
            uiMgr.GetComponent<UIScript>().localizeMgr = GameObject.FindGameObjectWithTag("TextManager");
        }
        if (uiMgr.GetComponent<UIScript>().localizeMgr != null)
        {
            uiMgr.GetComponent<UIScript>().currentSumText.font = uiMgr.GetComponent<UIScript>().localizeMgr.GetComponent<LocalizeScript>().allFonts[0].thisLCDFontMat;
        }      
    }

    /// <summary>
    /// Splitting on single spaces means two spaces in a row give an empty word, which getNewMaxX
    /// sizes to 0.
    /// </summary>
    public void clickySpeak(string thisText)
    {
        string[] words = thisText.Split(' ');
        
        Sequence thisSequence = DOTween.Sequence();
        setSumTextLeftAlign();
        // The original sum text is captured now, before any tween runs, and written back at the
        // end of the sequence.
        string origSumText = uiMgr.GetComponent<UIScript>().currentSumText.text;
        thisSequence.Append(uiMgr.GetComponent<UIScript>().currentSumText.DOFade(0f, 0.2f).SetEase(Ease.OutExpo)).Join(uiMgr.GetComponent<UIScript>().speechText.GetComponent<Image>().DOFade(0f, 0.2f).SetEase(Ease.OutExpo));

        // For each word, the text and bubble anchors are set instantly, text and bubble fade in
        // together, hold 0.8 s, then fade out together, so each word takes about 1.2 s.
        for (int i = 0; i < words.Length; i++)
        {
            thisSequence.Append(uiMgr.GetComponent<UIScript>().currentSumText.DOText(words[i], 0)).Join(uiMgr.GetComponent<UIScript>().speechText.GetComponent<RectTransform>().DOAnchorMin(new Vector2(0.105f, 0.28f), 0))
                .Join(uiMgr.GetComponent<UIScript>().speechText.GetComponent<RectTransform>().DOAnchorMax(new Vector2(getNewMaxX(words[i]), 0.7f), 0))
             .Join(uiMgr.GetComponent<UIScript>().currentSumText.DOFade(1f, 0.2f).SetEase(Ease.OutExpo)).Join(uiMgr.GetComponent<UIScript>().speechText.GetComponent<Image>().DOFade(1f, 0.2f).SetEase(Ease.OutExpo))
             .AppendInterval(0.8f).Append(uiMgr.GetComponent<UIScript>().currentSumText.DOFade(0f, 0.2f).SetEase(Ease.OutExpo)).Join(uiMgr.GetComponent<UIScript>().speechText.GetComponent<Image>().DOFade(0f, 0.2f).SetEase(Ease.OutExpo));
        }
        // Right alignment is restored only once the original text has been written back.
        thisSequence.Append(uiMgr.GetComponent<UIScript>().currentSumText.DOText(origSumText, 0.05f).OnComplete(setSumTextRightAlign))
             .Append(uiMgr.GetComponent<UIScript>().currentSumText.DOFade(1f, 0.2f).SetEase(Ease.OutExpo));
    }

    /// <summary>
    /// Shows the text as a scrolling window up to 6 characters wide, with underscores shown as
    /// spaces, moving one character every 0.25 s. If bShowOKButton is true, the next-level button
    /// is shown when the whole sequence completes.
    /// </summary>
    public void clickyMoveSpeak(string thisText, bool bShowOKButton = false)
    {
        char[] chText = thisText.ToCharArray();
        Sequence thisSequence = DOTween.Sequence();
        string origSumText = uiMgr.GetComponent<UIScript>().currentSumText.text;
        setSumTextLeftAlign();
        // This first step fades the speech bubble image in, unlike clickySpeak, which fades it out
        // at this point.
        thisSequence.Append(uiMgr.GetComponent<UIScript>().currentSumText.DOFade(0f, 0.05f).SetEase(Ease.OutExpo)).Join(uiMgr.GetComponent<UIScript>().speechText.GetComponent<Image>().DOFade(1f, 0.05f).SetEase(Ease.OutExpo));
        // The text is cleared immediately rather than as a tween, so it is already empty when the
        // sequence starts.
        uiMgr.GetComponent<UIScript>().currentSumText.text = string.Empty;

        string strText = string.Empty;
        int prevI = 0;
        // The first five characters only prime the window and are never shown alone.
        for(int i=0;i<5 && i<chText.Length;i++)
        {
            if (chText[i] == '_')
            {
                strText += " ";
            }
            else
            {
                strText += chText[i];
            }
            prevI = i;
        }
        // Moves the index past the last primed character. For text of 5 or fewer characters this
        // start lies at or past the end, so no frames are added and only the fades and restore
        // run.
        prevI++;
       
        // Example with "HELLO_WORLD": the window primed as "HELLO" shows "HELLO ", then "ELLO W",
        // "LLO WO", "LO WOR", "O WORL" and finally " WORLD".
        for (int i = prevI; i < chText.Length; i++)
        {           
            if(strText.Length < 6)
            {
                if (chText[i] == '_')
                {
                    strText += " ";
                }
                else
                {
                    strText += chText[i];
                }
            }
            else
            {
                // Once the window holds 6 characters, its first character is dropped before the
                // next one is added, keeping the width at 6.
                char[] chShown = strText.ToCharArray();
                strText = string.Empty;
                for (int j=1;j<chShown.Length;j++)
                {
                    strText +=  chShown[j];
                }
                if (chText[i] == '_')
                {
                    strText += " ";
                }
                else
                {
                    strText += chText[i];
                }
            }           
            Debug.Log("adding text='" + strText + "'");
            thisSequence.Append(uiMgr.GetComponent<UIScript>().currentSumText.DOText(strText, 0f)).Append(uiMgr.GetComponent<UIScript>().currentSumText.DOFade(1f, 0.05f).SetEase(Ease.OutExpo))
                .AppendInterval(0.15f).Append(uiMgr.GetComponent<UIScript>().currentSumText.DOFade(0f, 0.05f).SetEase(Ease.OutExpo));
        }
        if(bShowOKButton == true)
        {
            // OnComplete here sets the callback of the whole sequence, so the button appears after
            // the text restore below has also finished.
            thisSequence.AppendInterval(0.1f).OnComplete(showNextLevelButton);
        }
        else
        {
            thisSequence.AppendInterval(0.1f);
        }
        thisSequence.Append(uiMgr.GetComponent<UIScript>().currentSumText.DOText(origSumText, 0.05f).OnComplete(setSumTextRightAlign))
             .Append(uiMgr.GetComponent<UIScript>().currentSumText.DOFade(1f, 0.2f).SetEase(Ease.OutExpo)).Join(uiMgr.GetComponent<UIScript>().speechText.GetComponent<Image>().DOFade(0f, 0.2f).SetEase(Ease.OutExpo));
    }

    /// <summary>
    /// Fades the label out quickly and presses the top image down by the button's depress value,
    /// leaving the button inactive.
    /// </summary>
    public void hideButton(GameObject thisButton)
    {
        thisButton.GetComponent<ButtonScript>().myDisplayText.DOFade(0f, 0.05f).SetEase(Ease.OutQuint);
        depressButton(thisButton, thisButton.GetComponent<ButtonScript>().depressValue, thisButton.GetComponent<ButtonScript>().defaultTopImageY, 0.05f, true);
    }

    public void showNextLevelButton()
    {
        // Presses the button down over 0.5 s, switches its label to OK and both images to the win
        // colors instantly, then raises it back to its default height over 0.5 s.
        GameObject nextLevelButton = gameMgr.GetComponent<ManagerScript>().allButtons[8];
        Sequence thisSequence = DOTween.Sequence();
        thisSequence.Append(nextLevelButton.GetComponent<ButtonScript>().topImage.GetComponent<RectTransform>().DOLocalMoveY(nextLevelButton.GetComponent<ButtonScript>().defaultTopImageY - nextLevelButton.GetComponent<ButtonScript>().depressValue, 0.5f).SetEase(Ease.OutExpo))
            .Append(nextLevelButton.GetComponent<ButtonScript>().myDisplayText.DOText("OK", 0)).Join(nextLevelButton.GetComponent<ButtonScript>().topImage.GetComponent<Image>().DOColor(nextLevelButton.GetComponent<ButtonScript>().winButtonColor, 0))
            .Join(nextLevelButton.GetComponent<Image>().DOColor(nextLevelButton.GetComponent<ButtonScript>().winDarkerColor, 0)).Append(nextLevelButton.GetComponent<ButtonScript>().topImage.GetComponent<RectTransform>().DOLocalMoveY(nextLevelButton.GetComponent<ButtonScript>().defaultTopImageY, 0.5f).SetEase(Ease.OutExpo));
        // When ClickyScript reports a level, the button is set up to go to Clicky and Clicky's
        // speech index and new-button flag are reset.
        if( clickyMgr.GetComponent<ClickyScript>().checkLevelExists() == true)
        {
            nextLevelButton.GetComponent<ButtonScript>().initMeAsGoToClicky();
            clickyMgr.GetComponent<ClickyScript>().myLevelSpeechIndex = 0;
            clickyMgr.GetComponent<ClickyScript>().bShownNewButton = false;
        }
    }

    /// <summary>
    /// Darkens the label to grey and back to its own color over 0.4 s as a hint.
    /// </summary>
    public void flashButtonAsHint(GameObject thisButton)
    {
        Color origColor = thisButton.GetComponent<ButtonScript>().myDisplayText.color;
        Sequence colorSequence = DOTween.Sequence();
        colorSequence.Append(thisButton.GetComponent<ButtonScript>().myDisplayText.DOColor(Color.grey, 0.2f)).Append(thisButton.GetComponent<ButtonScript>().myDisplayText.DOColor(origColor, 0.2f));
    }

    /// <summary>
    /// Only the first active arrow in the array flashes; the loop stops after it. animateTopPortals
    /// does the same for the top arrows.
    /// </summary>
    public void animateBottomPortals()
    {
        for(int i=0;i<uiMgr.GetComponent<UIScript>().bottomPortalArrows.Length;i++)
        {
            if(uiMgr.GetComponent<UIScript>().bottomPortalArrows[i].GetComponent<HintButtonScript>().isActive == true)
            {
                uiMgr.GetComponent<UIScript>().bottomPortalArrows[i].GetComponent<HintButtonScript>().flashMe();
                break;
            }
        }
    }

    public void animateTopPortals()
    {
        for (int i = 0; i < uiMgr.GetComponent<UIScript>().topPortalArrows.Length; i++)
        {
            if (uiMgr.GetComponent<UIScript>().topPortalArrows[i].GetComponent<HintButtonScript>().isActive == true)
            {
                uiMgr.GetComponent<UIScript>().topPortalArrows[i].GetComponent<HintButtonScript>().flashMe();
                break;
            }
        }
    }

    public void showButton(GameObject thisButton, float initDelay = 0f)
    {      
        releaseButton(thisButton, thisButton.GetComponent<ButtonScript>().defaultTopImageY, 0.2f);
    }

    public void cameraShakeMainPanel()
    {
        // Each axis gets a random offset of 5 to 9 pixels with a random sign from getRandomMinMax,
        // punched over 0.5 s with vibrato 10 and elasticity 1.
        mainGamePanel.GetComponent<RectTransform>().DOPunchPosition(new Vector3(getRandomMinMax(5, 10), getRandomMinMax(5, 10), 0f), 0.5f, 10, 1f, false);
        flashImage(uiMgr.GetComponent<UIScript>().movesBackdrop, 3, 0.2f);
        // After the punch's 0.5 s, revertPanelBack moves the panel to anchored position zero over
        // 0.05 s.
        Invoke("revertPanelBack", 0.5f);
    }

    private void revertPanelBack()
    {
        mainGamePanel.GetComponent<RectTransform>().DOAnchorPos(Vector2.zero, 0.05f, false);
    }

    private void rotateButton(GameObject thisButton, float depressTime)
    {
        if (shakeButton == true)
        {
            // Random.Range with ints excludes the maximum, so this yields 0, 1 or 2: 0 gives no
            // tilt, 1 gives -1.5 degrees and 2 gives 1.5 degrees, eased back to upright over
            // depressTime.
            int rotateRandom = Random.Range(0, 3);
            float toRotate = 0;
            if (rotateRandom == 1)
                toRotate = -1.5f;
            else if (rotateRandom == 0)
            {
                toRotate = 0;
            }
            else
                toRotate = 1.5f;
            Sequence rotateSeq = DOTween.Sequence();
            rotateSeq.Append(thisButton.GetComponent<ButtonScript>().topImage.GetComponent<RectTransform>().DORotate(new Vector3(0f, 0f, toRotate), 0.05f, RotateMode.Fast)).Append(thisButton.GetComponent<ButtonScript>().
                topImage.GetComponent<RectTransform>().DORotate(new Vector3(0f, 0f), depressTime, RotateMode.Fast).SetEase(Ease.OutExpo));

        }
    }

    public void depressButton(GameObject thisButton, float toDepress, float defaultY, float depressTime = 0.05f, bool deactivateAfter = false)
    {
        // Killing tweens on the top image's RectTransform stops any unfinished press, release or
        // tilt, so the new move starts from the current position.
        thisButton.GetComponent<ButtonScript>().topImage.GetComponent<RectTransform>().DOKill(false);
        rotateButton(thisButton, depressTime);
        Sequence moveSequence = DOTween.Sequence();
        // The button's initialDelay is waited through before the move, and also in releaseButton.
        moveSequence.AppendInterval(thisButton.GetComponent<ButtonScript>().initialDelay);

        if (deactivateAfter == true)
        {
            // Marking the button inactive at once, before the move ends, means it is already
            // inactive during the animation; deactivateMe runs only after the top image reaches
            // the pressed position.
            thisButton.GetComponent<ButtonScript>().isActive = false;
            moveSequence.Append(thisButton.GetComponent<ButtonScript>().topImage.GetComponent<RectTransform>().DOLocalMoveY(defaultY -
                toDepress, depressTime).SetEase(Ease.OutExpo).OnComplete(() => thisButton.GetComponent<ButtonScript>().deactivateMe()));
        }
        else
        {
            moveSequence.Append(thisButton.GetComponent<ButtonScript>().topImage.GetComponent<RectTransform>().DOLocalMoveY(defaultY -
                toDepress, depressTime).SetEase(Ease.OutExpo).OnComplete(() => thisButton.GetComponent<ButtonScript>().isActive = true));
        }
    }
    public void releaseButton(GameObject thisButton, float defaultY, float releaseTime = 0.05f)
    {
        thisButton.GetComponent<ButtonScript>().topImage.GetComponent<RectTransform>().DOKill(false);
     rotateButton(thisButton, releaseTime);
        Sequence moveSequence = DOTween.Sequence();
        // The label fades back in before the top image moves to defaultY, which undoes the
        // fade-out done by hideButton.
        moveSequence.AppendInterval(thisButton.GetComponent<ButtonScript>().initialDelay).Append(thisButton.GetComponent<ButtonScript>().myDisplayText.DOFade(1f, 0.05f)).Append(thisButton.GetComponent<ButtonScript>().topImage.GetComponent<RectTransform>().DOLocalMoveY(defaultY, releaseTime).
            SetEase(Ease.OutExpo));
        // The click-up sound plays right away, not after initialDelay, and only for buttons that
        // are not suspended.
        if (thisButton.GetComponent<ButtonScript>().isSuspended == false)
        {
            audioMgr.GetComponent<AudioScript>().playNormalButtonClickUp(thisButton.GetComponent<ButtonScript>().mySoundUp, thisButton.GetComponent<ButtonScript>().myPitch);
        }

    }

    private int getRandomMinMax(int minNum, int maxNum)
    {
        // Random.Range(minNum, maxNum) with ints excludes maxNum, so (5, 10) gives 5 to 9; the
        // coin flip below then makes it negative half the time, e.g. 7 may become -7.
        int rand = Random.Range(minNum, maxNum);
        if (Random.Range(0, 2) == 0)
        {
            rand = -rand;
        }
        return rand;
    }
}
