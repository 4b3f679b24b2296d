/*
 * Runs a number puzzle played on a calculator display: it holds the level table, builds a level by
 * placing each operation on a game button, and applies each pressed operator to the running total.
 * generateLevel finds the level by ID, resets total, target and tries, fills buttons 0–4 and the
 * clear button, and loads the hint steps. activateButton then spends a move, passes the total
 * through processOperator and calls checkIfTotalMet, which ends the level, signals a loss, starts
 * the portal digit-merging coroutine or re-enables the buttons. Convert, Mirror and portal merging
 * are coroutines that suspend all buttons and write currSumTotal themselves when they finish.
 * currentLevel, currSumTotal and currNumOfTries are shared by all these paths, so generateLevel
 * must run before any button or hint call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

using DG.Tweening;

using System;

public class LevelsScript : MonoBehaviour {
	/// <summary>
	/// One button's operation: an operator plus up to two text values, passed to
	/// ButtonScript.initMe in that order.
	/// </summary>
	[System.Serializable]
	public class oneOperation{
		
		public operatorType thisOperator;
        [Tooltip("For CONVERT, A=>B, put in A in thisString and B in anotherString")]
		public string thisString;
		public string anotherString;
	}

	/// <summary>
	/// One puzzle: the player starts at startingTotal and must reach finalTotal within numOfTries
	/// moves, using only allOperations. stepsSequence is a comma-separated list of indices into
	/// allOperations giving the solution order, and each entry is parsed as an int by showHint and
	/// getHint. generateLevel reads both portals[0] (bottom) and portals[1] (top) whenever the
	/// array is non-empty.
	/// </summary>
	[System.Serializable]
	public class oneLevel{

		public int levelID;
		public int startingTotal;
		public int finalTotal;
		public int numOfTries;
        [Tooltip("Enter the steps using the operator sequences with a ',' between steps (i.e. 0,2,0...)")]
		public string stepsSequence;
        public int[] portals;
		public oneOperation[] allOperations;
	}

	/// <summary>
	/// Unity serializes enum fields by their numeric value, so these explicit numbers tie saved
	/// level data to each operator, and renumbering would re-label existing operations. Hints
	/// belongs to neither isSpecialOperator nor isNumberedOperator.
	/// </summary>
	public enum operatorType : int
	{
		Add = 0,
		Subtract = 1,
		Multiply = 2,
		Square = 3,
		Inverse = 4,
		Cube = 5,
		Backspace = 6,
		Divide = 7,
		Reverse = 8,
		Append = 9,
		Convert = 10,
		Sum = 11,
        ShiftRight=12,
        ShiftLeft = 13,
        Mirror = 14,
        Memory = 15,
        InvertBase = 16,
        ButtonEffect=17,
        Hints = 18,
        ConvertToLetters = 19,
        ForLoop =20
	}

	/// <summary>
	/// Levels are looked up by levelID, not by position. highestAvailLevel treats the last entry as
	/// the highest, which holds once sortThisList has run.
	/// </summary>
	[Header("My Objects")]
	public oneLevel[] allLevels;
	
	/// <summary>
	/// Start overwrites each of these through a tag or name lookup, so any values set in the
	/// inspector are replaced at startup.
	/// </summary>
	[Header("Other Objects")]
	public GameObject uiMgr;
	public GameObject playerMgr;
	public GameObject gameMgr;
    public GameObject animateMgr;
    public GameObject soundMgr;
    public GameObject localizeMgr;
    public GameObject highlightButton;

    [Header("My Attributes")]
    public int currTarget;
	/// <summary>
	/// Kept as a float so that division can produce fractions. checkIfTotalMet compares it exactly
	/// against the integer currTarget.
	/// </summary>
	public float currSumTotal;
	public int currNumOfTries;
	/// <summary>
	/// Saved by generateLevel so that restartLevel can restore the starting tries and total without
	/// rebuilding the buttons.
	/// </summary>
	private int initTries;
    private int initStartTotal;
    /// <summary>
    /// Position in allHints of the next step showHint reveals. generateLevel resets it to 0.
    /// </summary>
    private int currHintIndex;
    /// <summary>
    /// Trail of totals for showDebug. It is cleared when a level is generated or restarted.
    /// </summary>
    private string forDebug = string.Empty;
    public bool showHints = true;
    
    /// <summary>
    /// Solution steps of the current level, split from stepsSequence. Each entry is an index into
    /// currentLevel.allOperations.
    /// </summary>
    public string[] allHints;
    
    /// <summary>
    /// Level matched by the last generateLevel call. It is null until a levelID has matched.
    /// </summary>
    private oneLevel currentLevel;

	// Use this for initialization
	void Start () {
        // Each tag must exist on an object in the scene. The highlight button is found by name
        // while it is still active, because GameObject.Find returns only active objects, and it is
        // then hidden until the level 5 tutorial shows it.
        uiMgr = GameObject.FindGameObjectWithTag("UIManager");
        playerMgr = GameObject.FindGameObjectWithTag("Player");
        gameMgr = GameObject.FindGameObjectWithTag("GameController");
        animateMgr = GameObject.FindGameObjectWithTag("AnimationController");
        soundMgr = GameObject.FindGameObjectWithTag("SoundController");
        localizeMgr = GameObject.FindGameObjectWithTag("TextManager");
        highlightButton = GameObject.Find("HighlightButton");
        highlightButton.SetActive(false);
        showHints = true;

    }
	
	// Update is called once per frame
	void Update () {
	}

    public void generateCurrLevel()
    {
        

        // bLatest defaults to true, so the 0 is ignored and the player's currLevel is built
        // instead.
        generateLevel(0);
       
        forDebug = string.Empty;

    }

	//loads the player's highest level
	public void loadHighestLevel()
	{
		// Passing false for bLatest makes generateLevel store highestLevel as the player's
		// currLevel before building that level.
		generateLevel (playerMgr.GetComponent<PlayerScript>().highestLevel,false);
	}

	public void restartLevel()
	{
        Debug.Log("restarting level...");
		// Only the saved total and tries are restored. The buttons placed by generateLevel stay as
		// they are.
		currSumTotal = initStartTotal;
		currNumOfTries = initTries;

        // The LCD font is put back because activateButton swaps the display to another font when
        // it shows ERROR.
        uiMgr.GetComponent<UIScript>().currentSumText.font = localizeMgr.GetComponent<LocalizeScript>().allFonts[0].thisLCDFontMat;

        uiMgr.GetComponent<UIScript>().updateSumTotalText(currSumTotal);
		uiMgr.GetComponent<UIScript>().updateNumOfTries(currNumOfTries);

        animateMgr.GetComponent<AnimateScript>().flashImage(uiMgr.GetComponent<UIScript>().movesBackdrop, 1, 0.05f);


        forDebug = string.Empty;

        // The total flashes only when the level starts from a non-zero number.
        if (Mathf.Abs(currSumTotal) > 0)
        {
            animateMgr.GetComponent<AnimateScript>().flashText(uiMgr.GetComponent<UIScript>().currentSumText, 3);
        }
	}

	/// <summary>
	/// Special operators act on the digits of the total and carry no number of their own.
	/// generateLevel puts the first two special operators of a level on buttons 3 and 4, and
	/// getHint shows them without a value. Every operator counts as special except Add, Subtract,
	/// Multiply, Divide, Append and Hints.
	/// </summary>
	public bool isSpecialOperator(LevelsScript.operatorType thisType)
	{
		bool bSpecial = false;
		
		if (thisType == operatorType.Square || thisType == operatorType.Inverse || thisType == operatorType.Cube || thisType == operatorType.Backspace ||
				thisType == operatorType.Reverse || thisType == operatorType.Convert ||  thisType == operatorType.Sum ||  thisType == operatorType.ShiftRight ||
                            thisType == operatorType.ShiftLeft || thisType == operatorType.Mirror || thisType == operatorType.Memory || thisType == operatorType.InvertBase
                            || thisType == operatorType.ButtonEffect || thisType == operatorType.ConvertToLetters || thisType == operatorType.ForLoop)
		{
			bSpecial = true;
		}

		return bSpecial;
	}

    /// <summary>
    /// These are the five operators that carry a number, which hints show after their symbol, e.g.
    /// +5.
    /// </summary>
    public bool isNumberedOperator(LevelsScript.operatorType thisType)
    {
        bool bNumbered = false;

        if (thisType == operatorType.Add || thisType == operatorType.Subtract || thisType == operatorType.Multiply || thisType == operatorType.Divide ||
                        thisType == operatorType.Append)
        {
            bNumbered = true;
        }

        return bNumbered;
    }



	public int highestAvailLevel()
	{
		// Returns the ID of the last array entry. That is the highest ID only when allLevels is
		// sorted by levelID.
		return allLevels [allLevels.Length-1].levelID ;
	}

	/// <summary>
	/// Builds level iLevel, or the player's currLevel when bLatest is true. With resetText false,
	/// the total, tries and target already on screen are kept and only the buttons, hints and
	/// portals are rebuilt; initTries is still refreshed from the level.
	/// </summary>
	public void generateLevel(int iLevel, bool bLatest=true, bool resetText = true) //bLatest if true, generates playerMgr.currLevel
	{

        // Looked up again in case Start has not yet assigned it.
        if (localizeMgr == null)
        {
            localizeMgr = GameObject.FindGameObjectWithTag("TextManager");
        }

        if (localizeMgr != null)
        {
           
            gameMgr.GetComponent<ManagerScript>().allButtons[0].GetComponent<ButtonScript>().myDisplayText.font = localizeMgr.GetComponent<LocalizeScript>().allFonts[0].thisNormalFontMat;
            gameMgr.GetComponent<ManagerScript>().allButtons[1].GetComponent<ButtonScript>().myDisplayText.font = localizeMgr.GetComponent<LocalizeScript>().allFonts[0].thisNormalFontMat;
            gameMgr.GetComponent<ManagerScript>().allButtons[2].GetComponent<ButtonScript>().myDisplayText.font = localizeMgr.GetComponent<LocalizeScript>().allFonts[0].thisNormalFontMat;
        }

        // The sum display returns to the LCD font, which activateButton replaces while showing
        // ERROR.
        uiMgr.GetComponent<UIScript>().currentSumText.font = localizeMgr.GetComponent<LocalizeScript>().allFonts[0].thisLCDFontMat;

        animateMgr.GetComponent<AnimateScript>().finalwinseq.TogglePause();

        // Portals are hidden on every build and shown again below only if the new level defines
        // them.
        uiMgr.GetComponent<UIScript>().hideAllPortals();
        gameMgr.GetComponent<ManagerScript>().createSettingsButton();

        if (!playerMgr.GetComponent<PlayerScript>().checkIfDailyAdSeen())
        {
            gameMgr.GetComponent<ManagerScript>().createDailyHintButton();
        }

        // iTarget stays 0 if no level matches iLevel.
        int iTarget = 0;
		
		if (bLatest == true) {
			iLevel = playerMgr.GetComponent<PlayerScript>().currLevel;
		} else {
			playerMgr.GetComponent<PlayerScript>().currLevel = iLevel;
		}

        // These are zeroed first, so a missing level carries over no totals from the previous one.
        // A matching level overwrites them below.
        if (resetText)
        {
            currSumTotal = 0f;
            currNumOfTries = 0;
            initStartTotal = 0;

        }
		// The two flags record whether button 3 and button 4 already hold a special operator in
		// this level.
		bool bLevelExecuted = false;
        bool specialOperationExecuted = false;
        bool specialOperationExecuted_2 = false;




        // Each new level starts its hints from the first step.
        currHintIndex = 0;

        // Linear search by levelID rather than array position; the first matching entry wins.
        for (int i = 0; i < allLevels.Length; i++) {
            
            if (allLevels [i].levelID == iLevel) {
                oneLevel thisLevel = allLevels [i];
                currentLevel = thisLevel;

                iTarget = thisLevel.finalTotal;
                initTries = thisLevel.numOfTries;

                if (resetText)
                {
                    currNumOfTries = initTries;
                    currSumTotal = thisLevel.startingTotal;
                    initStartTotal = thisLevel.startingTotal;
                }

                //current level has portals?
                if (thisLevel.portals!=null && thisLevel.portals.Length > 0)
                {
                    // Index 0 is the bottom portal and index 1 the top. PortalStuff uses both
                    // positions to pick which digits merge.
                    uiMgr.GetComponent<UIScript>().showBottomPortal(thisLevel.portals[0]);
                    uiMgr.GetComponent<UIScript>().showTopPortal(thisLevel.portals[1]);
                }

            

                // Declared outside the operation loop, so when no free slot is found the slot
                // chosen for the previous operation is kept.
                int iButtonNum = 0;

                //slotting in operators
                for (int j = 0; j < thisLevel.allOperations.Length; j++)
                {
                    // Buttons 0–2 hold numbered operators and buttons 3–4 hold special ones. The
                    // first special operator takes button 3, the second takes button 4, and any
                    // further one takes the first inactive button among 0–2.
                    if (isSpecialOperator(thisLevel.allOperations[j].thisOperator))
                    {
                        

                        if (!specialOperationExecuted)
                        {
                            specialOperationExecuted = true; //#3
                            iButtonNum = 3;
                        }
                        else
                        if (!specialOperationExecuted_2)
                        {
                            iButtonNum = 4;//#4
                            specialOperationExecuted_2 = true;
                        }
                        else
                        {
                            for (int ix = 0; ix < 3; ix++)
                            {
                                if (!gameMgr.GetComponent<ManagerScript>().allButtons[ix].GetComponent<ButtonScript>().isActive)
                                {
                                    iButtonNum = ix;
                                    break;
                                }
                            }
                            
                        }

                    }
                    else
                    {
                        //find an empty button (numbered operators)
                        bool buttonFound = false;
                        // A numbered operator takes the first inactive button among 0–2. When all
                        // three are active, it falls back to button 3 or 4.
                        for (int k = 0; k < 3; k++)
                        {
                            //is this button active?
                            if (!gameMgr.GetComponent<ManagerScript>().allButtons[k].GetComponent<ButtonScript>().isActive)
                            {
                                iButtonNum = k;
                                buttonFound = true;
                                break;
                            }
                        }

                        //special operators take the last 2 buttons
                        //if no empty button was found, it means both special buttons are occupied
                        //find the next available operator
                        if (!buttonFound)
                        {
                            for (int b = 3; b < 5; b++)
                            {
                                //is this button active?
                                if (!gameMgr.GetComponent<ManagerScript>().allButtons[b].GetComponent<ButtonScript>().isActive)
                                {
                                    iButtonNum = b;
                                    break;
                                }
                            }
                        }
                    }


                    // myButtonIndex records the operation's index j, so showHint can match a step
                    // in allHints to the button that holds it.
                    gameMgr.GetComponent<ManagerScript>().allButtons[iButtonNum].GetComponent<ButtonScript>().initMe(thisLevel.allOperations[j].thisString, thisLevel.allOperations[j].anotherString,
                    thisLevel.allOperations[j].thisOperator);
                    gameMgr.GetComponent<ManagerScript>().allButtons[iButtonNum].GetComponent<ButtonScript>().myButtonIndex = j;

                    animateMgr.GetComponent<AnimateScript>().showButton(gameMgr.GetComponent<ManagerScript>().allButtons[iButtonNum]);

                }

                // stepsSequence must not be null here. For example, "0,2,0" gives three steps:
                // press operation 0, then operation 2, then operation 0 again.
                this.allHints = thisLevel.stepsSequence.Split(new char[] { ',' });
                

                bLevelExecuted = true;
				break;
			}
		}

        // When no levelID matches, the display, target and player level are left untouched. The
        // clear button and the hint logic below still run.
        if (!bLevelExecuted) {
			//somehow, all levels have been completed
		}else
        {
            if (resetText)
            {
                // The target and texts are refreshed only on a full reset, so a rebuild with
                // resetText false keeps the previous target.
                currTarget = iTarget;
                uiMgr.GetComponent<UIScript>().resetSumTotal();

                uiMgr.GetComponent<UIScript>().updateSumTotalText(currSumTotal);

                playerMgr.GetComponent<PlayerScript>().updatePlayerLevel();


                if (Mathf.Abs(currSumTotal) > 0)
                {
                    animateMgr.GetComponent<AnimateScript>().flashText(uiMgr.GetComponent<UIScript>().currentSumText, 3);
                }


                uiMgr.GetComponent<UIScript>().updateLevelText(iLevel);
                uiMgr.GetComponent<UIScript>().updateTargetText(currTarget);
                uiMgr.GetComponent<UIScript>().updateNumOfTries(currNumOfTries);

                uiMgr.GetComponent<UIScript>().clearHintsText();
            }
            
        }

        //clear button
        gameMgr.GetComponent<ManagerScript>().allButtons[8].GetComponent<ButtonScript>().initMeAsClear();
        // Shows button 8, which was just set up as the clear button. This happens on every call,
        // whether or not a level matched.
        animateMgr.GetComponent<AnimateScript>().showButton(gameMgr.GetComponent<ManagerScript>().allButtons[8]);

        Debug.Log("gamemgr=" + gameMgr + " animatemgr = " + animateMgr + " showhints=" + showHints + " currentlevel= " + currentLevel + " ilevel=" + iLevel);
        // The hints button appears only from level 5 on, for levels with a non-empty step list,
        // and only while showHints is true.
        if (showHints && currentLevel != null && currentLevel.stepsSequence!=string.Empty && iLevel > 4)//iLevel >5 level 5 has the 3xbtn with newHint shown
        {
            if (gameMgr == null)
            {
                gameMgr = GameObject.FindGameObjectWithTag("GameController");
            }
            gameMgr.GetComponent<ManagerScript>().createHintsButton();

            // The tutorial runs only on level 5, only when the player's highest level is at most 5
            // and the hints button has never been pressed. It suspends every active button, then
            // releases button 7 alone.
            if (!playerMgr.GetComponent<PlayerScript>().hintbuttonPressed && playerMgr.GetComponent<PlayerScript>().highestLevel<=5 && iLevel==5)
            {
                //only when at level 5 for the first time ever played does this happen - it's for the highlighted tutorial
                EnableAllButtons(false);

                gameMgr.GetComponent<ManagerScript>().allButtons[7].GetComponent<ButtonScript>().isSuspended = false;

                if (highlightButton == null)
                {
                    highlightButton = GameObject.Find("HighlightButton");
                }
                highlightButton.SetActive(true) ;

                highlightButton.GetComponentInChildren<HighlightButton>().Init();
                highlightButton.GetComponentInChildren<HighlightButton>().ShowButton(0, true);
               
            }
        }
        

    }

    /// <summary>
    /// Builds the label for the hint step at hintIndex. It finds the step's operation, then the
    /// first button with the same operator type and the same integer value, and returns the
    /// operator symbol, adding the value for numbered operators. For example, Add with "5" gives
    /// "+5", and Append with 3 gives just "3" because Append's symbol is empty. Returns an empty
    /// string when no button matches.
    /// </summary>
    public string getHint(int hintIndex)
    {
        //step 1 - which operator
        string returnString = string.Empty;

        int iIndex = int.Parse(allHints[hintIndex]);

        operatorType thisTempType = currentLevel.allOperations[iIndex].thisOperator;
        // The value comes from the first string. TryParse leaves 0 when that string is empty or
        // not an integer, and the button value is compared the same way.
        int.TryParse(currentLevel.allOperations[iIndex].thisString, out int iValue);

        for (int i = 0; i < gameMgr.GetComponent<ManagerScript>().allButtons.Length; i++)
        {
            if (gameMgr.GetComponent<ManagerScript>().allButtons[i].GetComponent<ButtonScript>().myOperatorType == thisTempType
                && (int.TryParse( gameMgr.GetComponent<ManagerScript>().allButtons[i].GetComponent<ButtonScript>().myValue, out int iButtonValue) ? iButtonValue : 0)==iValue)
            {
                if (isSpecialOperator(thisTempType))
                {
                    returnString = getOperatorString(thisTempType);
                }
				else
				{
					returnString = getOperatorString(thisTempType) + string.Empty + iValue;
				}
               
                break;
            }
        }

        return returnString;
    }

    /// <summary>
    /// Reveals the next solution step by writing its step number on the button that holds that
    /// operation. Each call costs the player one hint. Once every step has been shown, further
    /// calls do nothing and cost nothing.
    /// </summary>
    public void showHint()
    {
        if (allHints.Length > 0)
        {
            if (currHintIndex + 1 > allHints.Length)
            {
                //out of hints, do nothing
            }
            else
            {

                playerMgr.GetComponent<PlayerScript>().decreaseHints(1);



                // Steps may repeat an operation, so one button can collect several numbers. For
                // "0,2,0", the button for operation 0 shows "1", and after the third call it shows
                // "1,3".
                int iIndex = int.Parse(allHints[currHintIndex]);

                for (int p = 0; p < gameMgr.GetComponent<ManagerScript>().allButtons.Length; p++)
                {
                    GameObject thisButton = gameMgr.GetComponent<ManagerScript>().allButtons[p];

                    // Only active buttons are matched. If no active button holds the step's
                    // operation, the hint is still spent and the index still advances.
                    if (thisButton.GetComponent<ButtonScript>().isActive && thisButton.GetComponent<ButtonScript>().myButtonIndex == iIndex)
                    {
                        if (thisButton.GetComponent<ButtonScript>().myHint.text.Length == 0)
                        {
                            thisButton.GetComponent<ButtonScript>().myHint.text += string.Empty + (currHintIndex + 1);
                        }
                        else
                        {
                            thisButton.GetComponent<ButtonScript>().myHint.text += ","+ (currHintIndex + 1);
                        }

                        thisButton.GetComponentInChildren<TMPro.Examples.VertexZoom>().AnimateHint();


                        break;
                    }
                }

                currHintIndex++;
            }
            
        }
     }

    /// <summary>
    /// Symbols used in hint labels. Square and Cube use rich-text superscript tags, while Append
    /// and Hints both give an empty string.
    /// </summary>
    public string getOperatorString(operatorType thisOperatorType)
    {
        string operatorString = string.Empty;

        switch (thisOperatorType)
        {
            case operatorType.Add:
                operatorString = "+";

                break;

            case operatorType.Multiply:
                operatorString = "x";

                break;

            case operatorType.Subtract:
                operatorString = "-";

                break;

            case operatorType.Square:
                operatorString = "x<sup>2</sup>";

                break;

            case operatorType.Inverse:
                operatorString = "+/-";

                break;

            case operatorType.Cube:
                operatorString = "x<sup>3</sup>";

                break;

            case operatorType.Backspace:
                operatorString = "<<";

                break;

            case operatorType.Divide:
                operatorString = "/";

                break;

            case operatorType.Reverse:
                operatorString = "Reverse";

                break;

            case operatorType.Append:
                operatorString =  string.Empty;
                break;
            case operatorType.Convert:
                operatorString = "=>";

                break;

            case operatorType.Sum:
                operatorString =  "SUM";
                break;

            case operatorType.ShiftRight:
                operatorString = "Shift >";
                break;

            case operatorType.ShiftLeft:
                operatorString = "< Shift";
                break;

            case operatorType.Mirror:
                operatorString = "Mirror";
                break;

            case operatorType.Memory:
                operatorString = "Store";
                break;

            case operatorType.InvertBase:
                operatorString = "Inv10";
                break;
            case operatorType.ButtonEffect:
                operatorString = "[+]";
                break;
                
            case operatorType.ConvertToLetters:
                operatorString = "1 > A";
                break;
            case operatorType.ForLoop:
                operatorString = "For";
                break;
            default:
                break;

        }

        return operatorString;
    }

    /// <summary>
    /// Handles a press of an operator button. A move is spent before the operator runs, except for
    /// Convert, whose coroutine spends it only when the replacement changes the total. Presses are
    /// ignored when no tries remain, when the display reads ERROR, or when it contains a '.'. If
    /// the display contains a '.' or is longer than six characters, ERROR is shown in the localized
    /// error font instead.
    /// </summary>
    public void activateButton(string iValue, string anotherValue, LevelsScript.operatorType thisOperatorType)
    {
        if (currNumOfTries > 0 && uiMgr.GetComponent<UIScript>().currentSumText.text.ToUpper() != "ERROR" && !uiMgr.GetComponent<UIScript>().currentSumText.text.Contains("."))
        {
            if (thisOperatorType != operatorType.Convert)
            {
                currNumOfTries--;
                uiMgr.GetComponent<UIScript>().updateNumOfTries(currNumOfTries);
            }


            // For Convert and Mirror, processOperator returns the total unchanged and a coroutine
            // writes the new value later. ConvertToLetters also returns the total unchanged and
            // only alters the display.
            currSumTotal = processOperator(currSumTotal, thisOperatorType, iValue, anotherValue);


            // These three operators update the display themselves, so the shared update and the
            // result check are skipped here. The Convert and Mirror coroutines call
            // checkIfTotalMet when they finish.
            if (thisOperatorType != operatorType.Convert && thisOperatorType!=operatorType.Mirror && thisOperatorType != operatorType.ConvertToLetters)
            {
                uiMgr.GetComponent<UIScript>().updateSumTotalText(currSumTotal);


                checkIfTotalMet();
            }

        }else if (uiMgr.GetComponent<UIScript>().currentSumText.text.Contains(".") || uiMgr.GetComponent<UIScript>().currentSumText.text.Length>6)
        {
            if (localizeMgr == null)
            {
                localizeMgr = GameObject.FindGameObjectWithTag("TextManager");
            }

            if (localizeMgr != null)
            {
                uiMgr.GetComponent<UIScript>().updateSumTotalText(localizeMgr.GetComponent<LocalizeScript>().getLocalizedString("ERROR").ToUpper(),0.2f);
                uiMgr.GetComponent<UIScript>().currentSumText.font = localizeMgr.GetComponent<LocalizeScript>().getFontAsset(1);

            }
            else
            {
                uiMgr.GetComponent<UIScript>().updateSumTotalText("ERROR",0.2f);
            }
        }

        //when a button is clicked, disable the tutorial panel
        if (gameMgr.GetComponent<ManagerScript>().tutorialPanel.activeSelf)
        {
            gameMgr.GetComponent<ManagerScript>().tutorialPanel.SetActive(false);
        }


    }

    //the bulk of this module - for each click, this method is purely about outputting a number, doesn't actually change the total
    private float processOperator(float iTotal, operatorType thisOperatorType, string value1, string value2)
    {
        // Starts from the current total, so coroutine-driven operators and any operator outside
        // the switch leave it unchanged. Each value is parsed as a float when non-empty and counts
        // as 0 when empty; float.Parse throws on text that is not numeric.
        float iResult = iTotal;

        float iValue1 = 0f;
        float iValue2 = 0f;

        if (value1 != string.Empty)
        {
            iValue1 = float.Parse(value1);
        }
        if (value2 != string.Empty)
        {
            iValue2 = float.Parse(value2);
        }
 
        //for operators that don't need a value attached
        string stringTotal = iTotal.ToString();

        // Digit-based operators work on the text of the total. For a negative total, startNum is 1
        // so the leading '-' is skipped, and the sign is reapplied to the result.
        char[] digits = stringTotal.ToCharArray();

        bool isMinus = false;
        int startNum = 0;


        if(iTotal < 0)
        {
            
            isMinus = true;
            startNum=1;
        }


        switch (thisOperatorType)
		{
		case operatorType.Add:
			// Add, Subtract, Multiply and Divide all use the second value.
			iResult = iTotal + iValue2;
			break;
			
		case operatorType.Multiply:
			iResult = iTotal * iValue2;
			break;
			
		case operatorType.Subtract:
			iResult = iTotal - iValue2;
			break;
			
		case operatorType.Square:
			iResult = iTotal * iTotal;
			break;
			
		case operatorType.Inverse:
			iResult = -iTotal;
			
			break;
			
		case operatorType.Cube:
			iResult = iTotal * iTotal * iTotal;
			break;
			
		case operatorType.Backspace:
			// Drops the last character of the text, so 123 becomes 12. A lone sign left over, as
			// with -5, becomes 0, and so does a single digit.
			if (stringTotal.Length > 1)
			{
                    //removing all before the minus and start after the minus, then add it back at the end finally remove last digit
                        stringTotal = stringTotal.Substring (0, stringTotal.Length-1);

                        if (stringTotal.Length==1)
                        {
                            //removing -, leaving "0";
                            if (stringTotal == "+" || stringTotal=="-")
                            {
                                stringTotal = "0";
                            }
                        }

			}
			else
			{
                stringTotal = "0";
			}
            iResult = float.Parse(stringTotal);
        break;

		case operatorType.Divide:
			// Float division, so a non-integer quotient is possible. activateButton refuses
			// further presses while the displayed total contains a '.'.
			iResult = iTotal / iValue2;
			break;
			
		case operatorType.Reverse:
                // Reverses the digits after any sign and then reapplies the sign. For example, 120
                // gives "021", which parses as 21, and -12 gives -21.
                List<string> numbers = new List<string>();

                for (int i = startNum; i < stringTotal.Length; i++){
                        numbers.Add(stringTotal.Substring(i,1));
                }
                stringTotal = string.Empty;
                for (int i = numbers.Count-1; i >= 0; i--)
                {
                    stringTotal += numbers[i];
                }

            iResult = float.Parse(stringTotal);
            if (isMinus)
            {
                iResult = -iResult;
            }
            break;
			
		case operatorType.Append:
                    //this only applies for num and not whole total - not neccessary to check for negative as the only appends are with 1 digit
                    stringTotal += value2;
                    print(stringTotal);
                    // Appending digits makes a larger number, e.g. total 12 with "3" gives 123.
                    iResult = float.Parse(stringTotal);
                    
                    break;
            //this is a special case, doesn't actually apply the operator yet, brings up the pop up
            case operatorType.Convert:
                // Only starts the animation. iResult keeps the old total until ConvertAnim writes
                // the new one.
                StartCoroutine(ConvertAnim( stringTotal, value1, value2));

                break;
            case operatorType.Sum:
                // Adds up the digits after any sign and reapplies the sign, so 456 gives 15 and
                // -456 gives -15.
                int sum = 0;

                for (int i = startNum; i < digits.Length; i++)
                {
                    sum += int.Parse(string.Empty + digits[i]);
                }

                iResult = sum;
                if (isMinus)
                {
                    iResult = -iResult;
                }
                break;
            case operatorType.ShiftRight:
                // Rotates the digits one place right, moving the last digit to the front, so 1234
                // gives 4123.
                stringTotal = string.Empty;
                char[] tempPiece = new char[digits.Length];
                    //start with the last digit in the front - DOES NOT WORK WITH A -
                    for (int i = startNum; i < digits.Length; i++)
                    {
                        if (i==startNum)
                        {
                            tempPiece[i] = digits[digits.Length - 1];
                        }
                        else
                        {
                            tempPiece[i] = digits[i - 1];
                        }

                        stringTotal += tempPiece[i];
                    }

                    iResult = float.Parse(stringTotal);
                    if (isMinus)
                    {
                        iResult = -iResult;
                    }

                    break;
            case operatorType.ShiftLeft:
                // Rotates the digits one place left, moving the first digit after any sign to the
                // end, so 1234 gives 2341 and -1234 gives -2341.
                stringTotal = string.Empty;
                char[] tempPiece_2 = new char[digits.Length];
                for (int i = startNum; i < digits.Length; i++)
                {
                    if (i == digits.Length-1)
                    {
                        tempPiece_2[i] = digits[startNum];
                    }
                    else
                    {
                        tempPiece_2[i] = digits[i+1];
                    }

                    stringTotal += tempPiece_2[i];
                }

                iResult = float.Parse(stringTotal);
                if (isMinus)
                {
                    iResult = -iResult;
                }

                break;
            case operatorType.Mirror:
                // Only starts MirrorAnim, which appends the reversed digits and sets currSumTotal
                // itself.
                StartCoroutine(MirrorAnim(stringTotal, startNum));

                break;

            case operatorType.Memory:
                // Works like Append but uses the first value, e.g. total 4 with "56" gives 456.
                stringTotal += value1;
                iResult = float.Parse(stringTotal);
                break;

            case operatorType.InvertBase:
                // Replaces each non-zero digit d with 10 - d and keeps zeros and any decimal
                // point, so 1204 gives 9806. The sign is reapplied afterwards.
                stringTotal = string.Empty;

                for (int i = startNum; i < digits.Length; i++)
                {
                    if (digits[i]!='.')
                    {
           
                        if ( digits[i]=='0')
                        {
                            stringTotal += "0";
                        }
                        else
                        {
                            stringTotal += (10-int.Parse(digits[i].ToString())).ToString();
                        }
                        
                    }
                    else
                    {
                        stringTotal += '.';
                    }
                 
                }

                iResult = float.Parse(stringTotal);
                if (isMinus)
                {
                    iResult = -iResult;
                }

                break;

            case operatorType.ButtonEffect:
                iResult = iTotal;
                break;
            case operatorType.ConvertToLetters:

                // Only the display changes; the numeric total stays the same.
                ConvertToLetters(stringTotal);

                  break;

            case operatorType.ForLoop:
                // Adds value1 to every digit and wraps the result into 0–9. A sum of 10 or more
                // keeps its last digit (7 + 5 gives 2), and a negative sum s gives 10 - |s| (3 - 5
                // gives 8). Decimal points are kept, and any sign is reapplied.
                stringTotal = string.Empty;

                for (int i = startNum; i < digits.Length; i++)
                {
                    if (digits[i] != '.')
                    {

                        if (((int.Parse(digits[i].ToString())) + iValue1)<0)
                        {
                            stringTotal += (10 - Mathf.Abs((int.Parse(digits[i].ToString())) + iValue1)).ToString();
                        }
                        else
                        {
                            stringTotal += (((int.Parse(digits[i].ToString())) + iValue1) % 10).ToString();
                        }
                            
                        
                    }
                    else
                    {
                        stringTotal += '.';
                    }

                }
                print(stringTotal);
                iResult = float.Parse(stringTotal);
                if (isMinus)
                {
                    iResult = -iResult;
                }

                break;

            default:
			break;
		}

        return iResult;
    }

    /// <summary>
    /// Shows the total as letters on the display only. A total from 1 to 9 becomes the letter at
    /// that position (3 gives C), and one from 10 to 26 becomes a single letter (12 gives L). Any
    /// other total, including 0 and negatives, is shown unchanged as digits. strTotal must be
    /// integer text for int.Parse.
    /// </summary>
    private void ConvertToLetters(string strTotal)
    {

        float iTotal =  int.Parse(strTotal);
        char[] allChars = "abcdefghijklmnopqrstuvwxyz".ToUpper().ToCharArray();
        char[] followingChars = strTotal.ToCharArray();

        if (iTotal > 0 && iTotal < 10)
        {
            for (int i = 0; i < followingChars.Length; i++)
            {
                followingChars[i] = allChars[int.Parse(followingChars[i].ToString()) - 1];
            }
            strTotal = StringCharArray(followingChars);

        }

        if (iTotal >= 10 && iTotal < 27)
        {
            strTotal = allChars[int.Parse(strTotal) - 1].ToString();
        }

       
        uiMgr.GetComponent<UIScript>().updateSumTotalText(strTotal,0);
    }

    /// <summary>
    /// Suspends or releases every active button and leaves inactive ones untouched. Coroutines call
    /// it with false while they animate, and checkIfTotalMet calls it with true at its end, so
    /// input stays blocked until the result has been checked.
    /// </summary>
    public void EnableAllButtons(bool enable)
    {
        for (int i = 0; i < gameMgr.GetComponent<ManagerScript>().allButtons.Length; i++)
        {
            if (gameMgr.GetComponent<ManagerScript>().allButtons[i].GetComponent<ButtonScript>().isActive)
            {
                gameMgr.GetComponent<ManagerScript>().allButtons[i].GetComponent<ButtonScript>().isSuspended = !enable;
            }
           
        }
    }


    /// <summary>
    /// Appends the digits after any sign in reverse order, so 123 becomes 123321 and -12 becomes
    /// -1221. Each step is animated with '*' placeholders 0.07 s apart. Buttons stay suspended
    /// until checkIfTotalMet runs to its end.
    /// </summary>
    private IEnumerator MirrorAnim(string strTotal, int iStart)
    {
        float mirrorTime = 0.07f;
        EnableAllButtons(false);

        //extract the charArray from the string based on iStart i.e. -1234
        char[] allChars = new char[strTotal.ToCharArray().Length - iStart];

        for (int i = 0; i < allChars.Length; i++)
        {
            allChars[i] = strTotal.ToCharArray()[i + iStart];
        }

        //start from the last char and go backwards
        for (int i = allChars.Length - 1; i >= 0; i--)
        {
            //store current state in to a temp STRING
            char[] tempSpaces= new char[strTotal.ToCharArray().Length - iStart];
            for (int x = 0; x < tempSpaces.Length; x++)
            {
                tempSpaces[x] = strTotal.ToCharArray()[x + iStart];
            }
            
            //replace the char at i with a
            tempSpaces[i] = '*';
            // Each pass shows the current text with position i marked as '*', then the same text
            // with a trailing '*', and then appends the real digit. strTotal grows on every pass,
            // so tempSpaces is rebuilt from it each time.
            uiMgr.GetComponent<UIScript>().updateSumTotalText(StringCharArray(tempSpaces),0);

            yield return new WaitForSeconds(mirrorTime);
            
            //add the next char to the current temp string
            string temp = StringCharArray(tempSpaces);
            temp += '*';
            uiMgr.GetComponent<UIScript>().updateSumTotalText(temp,0);
            yield return new WaitForSeconds(mirrorTime);
            
            //add actual char to real currSumTotal
            strTotal += allChars[i];
            uiMgr.GetComponent<UIScript>().updateSumTotalText(strTotal,0);
            yield return new WaitForSeconds(mirrorTime);
        }

        // The numeric total changes only here; until this point it kept its value from before the
        // press.
        currSumTotal = float.Parse(strTotal);
        checkIfTotalMet();
    }

    /// <summary>
    /// Replaces every occurrence of value1 in the total's text with value2, so with 1 =&gt; 5 the
    /// total 121 becomes 525. If nothing would change, it returns before spending a move or
    /// suspending buttons. Otherwise it spends the move that activateButton skipped for Convert.
    /// </summary>
    private IEnumerator ConvertAnim(string strTotal, string value1, string value2)
    {

        float convertSpeed = 0.2f;

        if (strTotal == strTotal.Replace(value1, value2))
        {
            yield break;
        }

        currNumOfTries--;
        uiMgr.GetComponent<UIScript>().updateNumOfTries(currNumOfTries);
        EnableAllButtons(false);

        string TempString = strTotal;
        //testing out showing selected char to replace 
        string TempValue2 = value2;
        // One '*' per character of value1 masks each matched piece. The display then alternates
        // between the masked text and the original text across five 0.2 s frames.
        string SpaceNum = string.Empty;

        for (int i=0; i < value1.ToCharArray().Length; i++)
        {
            SpaceNum += "*";
        }

        TempString = strTotal.Replace(value1, SpaceNum);
        uiMgr.GetComponent<UIScript>().updateSumTotalText(TempString,0);

        yield return new WaitForSeconds(convertSpeed);
        uiMgr.GetComponent<UIScript>().updateSumTotalText(strTotal,0);
        yield return new WaitForSeconds(convertSpeed);
        uiMgr.GetComponent<UIScript>().updateSumTotalText(TempString,0);
        yield return new WaitForSeconds(convertSpeed);
        uiMgr.GetComponent<UIScript>().updateSumTotalText(strTotal,0);
        yield return new WaitForSeconds(convertSpeed);
        uiMgr.GetComponent<UIScript>().updateSumTotalText(TempString,0);
        yield return new WaitForSeconds(convertSpeed);

        //expanding to show new char incrementally - (ex. show 8,81,814,8145)
        if ((SpaceNum.ToCharArray().Length - value2.ToCharArray().Length) > 0)
        {
            // When value2 is shorter than value1, one star is dropped per frame while value2 stays
            // at the end. For value1 "12" and value2 "4", the match shows "**", then "*4", then
            // "4".
            for (int i = 0;i < (SpaceNum.ToCharArray().Length - value2.ToCharArray().Length); i++)
            {
                
                string tempSpaceNum = SpaceNum.Remove(SpaceNum.ToCharArray().Length - (1 + i));
                TempValue2 = tempSpaceNum + value2;
                TempString = strTotal.Replace(value1, (TempValue2));
                uiMgr.GetComponent<UIScript>().updateSumTotalText(TempString,0);
                yield return new WaitForSeconds(convertSpeed);
            }
        }
     
        TempString = strTotal.Replace(value1, value2);
        uiMgr.GetComponent<UIScript>().updateSumTotalText(TempString,0);
        // The replaced text must parse as a float. The new total is then checked like any other
        // press.
        currSumTotal = float.Parse(TempString);
        checkIfTotalMet();
    }

    /// <summary>
    /// Merges pairs of digits through the level's portals until the number is too short to reach
    /// them. Positions are taken in a six-slot display with the number right-aligned. The digit
    /// under the bottom portal is removed, and the digit under the top portal is replaced by the
    /// sum of the two. For example, 1234 with portals 3 and 5 merges 2 and 4 into 136, which merges
    /// 1 and 6 into 37, and 37 is then checked.
    /// </summary>
    private IEnumerator PortalStuff (char[] digits)
    {
        EnableAllButtons(false);

        animateMgr.GetComponent<AnimateScript>().animateBottomPortals();
        yield return new WaitForSeconds(0.8f);
        animateMgr.GetComponent<AnimateScript>().animateTopPortals();

        float newBigNum = 0;
        string tempString = string.Empty;

        // For a six-digit number, the bottom digit's index equals portals[0]. A shorter number
        // shifts it left by the number of missing digits.
        int remainingDigits = digits.Length - (6 - currentLevel.portals[0]);
        int[] portalDigits = new int[currentLevel.portals.Length];

        //work out which digit from which the portal will take effect
        for (int i = 0; i < portalDigits.Length; i++)
        {
            int thisDigitEntrance = 0;
            if (i > 0)
            {
                // The top portal's index is offset from the bottom one by the difference between
                // the two portal positions.
                thisDigitEntrance = currentLevel.portals[i] - currentLevel.portals[i - 1];
            }

            portalDigits[i] = (remainingDigits + thisDigitEntrance);
        }

        // The sum lands one place left of the top digit's old index, because DeletePortalChar has
        // already removed the bottom digit that came before it.
        int remainderDigit = portalDigits[1] - 1 ; 

        char[] thisNum = (int.Parse(digits[portalDigits[0]].ToString()) + int.Parse(digits[portalDigits[1]].ToString())).ToString().ToCharArray();
        char[] newDigits = DeletePortalChar(digits, portalDigits[0]);


        // A two-digit sum writes its units digit and carries its tens digit leftward, one digit at
        // a time. A carry past the first digit adds a new leading digit, so 95 with portals 4 and
        // 5 becomes 14.
        if (thisNum.Length > 1)
        {
            newDigits[remainderDigit] = thisNum[1];

            while (thisNum.Length > 1 && remainderDigit>=1)
            {
               
                remainderDigit--;
                thisNum = (int.Parse(newDigits[remainderDigit].ToString()) + int.Parse(thisNum[0].ToString())).ToString().ToCharArray();
                if (thisNum.Length > 1)
                {
                    newDigits[remainderDigit] = thisNum[1];
                }
                else
                {
                    newDigits[remainderDigit] = thisNum[0];
                }


            }

            if (remainderDigit==0 && thisNum.Length > 1)
            {
                digits = newDigits;

                newDigits = new char[newDigits.Length + 1];

                for (int i = 0; i < newDigits.Length; i++)
                {
                    if (i == 0)
                    {
                        newDigits[i] = thisNum[0];
                    }
                    else
                    {
                        newDigits[i] = digits[i - 1];
                    }
                    
                }
                
            }
           

        }
        else
        {

            newDigits[(portalDigits[1]-1)] = thisNum[0];
        }
         
        if (newDigits.Length<=6)
        {

            // Enough digits remain to reach the bottom portal, so the merged number is shown and
            // merged again in a new coroutine. The buttons stay suspended throughout.
            if (newDigits.Length >= 6 - currentLevel.portals[0])
            {
                //show anim
                for (int i = 0; i < newDigits.Length; i++)
                {
                    tempString += newDigits[i];
                }

                newBigNum = int.Parse(tempString);
                uiMgr.GetComponent<UIScript>().updateSumTotalText(newBigNum);
                currSumTotal = newBigNum;
                StartCoroutine(PortalStuff(newDigits));
                //finish goal
                
            }
            else
            {
                // The number is too short for another merge, so it becomes the total and goes
                // through the normal check, which re-enables the buttons.
                for (int i = 0; i < newDigits.Length; i++)
                {
                    tempString += newDigits[i];
                }

                newBigNum = int.Parse(tempString);
                currSumTotal = newBigNum;
                uiMgr.GetComponent<UIScript>().updateSumTotalText(newBigNum);
                checkIfTotalMet();
                //finish goal

            }
        }
    

        

    }

    /// <summary>
    /// Concatenates the characters in order.
    /// </summary>
    private string StringCharArray(char[] array)
    {
        string resultString = string.Empty;

        for (int i = 0; i < array.Length; i++)
        {
            resultString += array[i];
        }

        return resultString;
    }

    /// <summary>
    /// Returns a copy one character shorter, without the character at numToDelete. That index is
    /// first copied, then overwritten as the later characters shift left, so "1234" with 1 gives
    /// "134".
    /// </summary>
    private char[] DeletePortalChar( char[] digitArray, int numToDelete)
    {
        char[] returnChar = new char[digitArray.Length - 1];
        for (int i = 0; i < digitArray.Length; i++)
        {
            if (i<=numToDelete)
            {
                returnChar[i] = digitArray[i];
            } else
            {
                returnChar[i-1] = digitArray[i];
            }
        }

        return returnChar;
    }

    /// <summary>
    /// Called by name through Invoke in checkIfTotalMet, so renaming it stops the delayed level
    /// end.
    /// </summary>
    void animateEndLevel()
    {
        gameMgr.GetComponent<ManagerScript>().levelEnded();
    }



    //----
    public void showDebug()
    {
        // Appends the current total to the debug trail and logs the whole trail.
        forDebug += "=" + currSumTotal;
        Debug.Log("DEBUG:" + forDebug);
    }
    

    //----
    //check for currSumTotal at every operation process
    void checkIfTotalMet()
    {
        //if it's not the final number, but is in the middle of the sum, portal effect occurs
        if (currentLevel.portals != null && currentLevel.portals.Length > 0 && currSumTotal.ToString().Length <= 6 && currSumTotal.ToString()!="ERROR" && (currSumTotal.ToString().ToCharArray().Length) >= 6 - currentLevel.portals[0] )
        {
            // On portal levels, a total of at most six characters that reaches the bottom portal
            // goes to PortalStuff. The target check then happens only after merging ends.
            StartCoroutine(PortalStuff(currSumTotal.ToString().ToCharArray()));
            return;
        }

        
        // Exact float comparison against the integer target. A match shows the total and ends the
        // level 0.2 s later through Invoke. Otherwise, running out of tries plays the lose sound
        // and shakes the panel.
        if (currSumTotal == currTarget)
        {


            uiMgr.GetComponent<UIScript>().updateSumTotalText(currSumTotal);
            Invoke("animateEndLevel", 0.2f);

        }else if (currNumOfTries == 0)
        {
            soundMgr.GetComponent<AudioScript>().playLoseSound();

            animateMgr.GetComponent<AnimateScript>().cameraShakeMainPanel();

        }

        // Checks the displayed text rather than the number, so a total that prints longer than six
        // characters is replaced by ERROR, which activateButton then treats as blocking.
        if (uiMgr.GetComponent<UIScript>().currentSumText.text.Length > 6)
        {
            if (localizeMgr == null)
            {
                localizeMgr = GameObject.FindGameObjectWithTag("TextManager");
            }

            if (localizeMgr != null)
            {
                uiMgr.GetComponent<UIScript>().updateSumTotalText(localizeMgr.GetComponent<LocalizeScript>().getLocalizedString("ERROR").ToUpper(), 0.2f);
            }
            else
            {
                uiMgr.GetComponent<UIScript>().updateSumTotalText("ERROR",0.2f);
            }

        }


        // Releases every active button, including those suspended by a coroutine or by the level 5
        // tutorial.
        EnableAllButtons(true);

    }

    /// <summary>
    /// Comparison for Array.Sort that orders levels by ascending levelID.
    /// </summary>
    private static int SortByLevelID(oneLevel l1, oneLevel l2)
    {
        return l1.levelID.CompareTo(l2.levelID);
    }
    
     

    /// <summary>
    /// Sorts allLevels in place by levelID, which highestAvailLevel relies on.
    /// </summary>
    public void sortThisList()
	{
            Debug.Log("list sorted!");
            System.Array.Sort(allLevels, SortByLevelID);
	}

   

    /// <summary>
    /// Trims surrounding whitespace from both values of every operation. Neither string may be
    /// null.
    /// </summary>
    public void trimStrings()
    {
        Debug.Log("all strings were trimmed. snip snip.");
        for (int i = 0;i < allLevels.Length; i++)
        {
            for (int k = 0; k < allLevels[i].allOperations.Length; k++)
            {
                allLevels[i].allOperations[k].thisString = allLevels[i].allOperations[k].thisString.Trim();
                allLevels[i].allOperations[k].anotherString = allLevels[i].allOperations[k].anotherString.Trim();
            }
            
        }
    }

    /// <summary>
    /// Overwrites every levelID with its array position plus one, so the array order decides each
    /// level's ID.
    /// </summary>
    public void LevelNumberPlusOne()
    {
        for (int i = 0;i < allLevels.Length; i++)
        {
            allLevels[i].levelID = (i + 1);
        }
    }

    //for hints v1.0 - don't use
    public void convertOldHintsToNew()
    {
        // Rewrites each level's stepsSequence from operation indices into display text, such as
        // "+5", "x<sup>2</sup>" or "3=>5" for a Convert; values that are not integers become 0
        // through TryParse. The result no longer parses as the integer indices that showHint and
        // getHint expect.
        for (int i = 0;i < allLevels.Length; i++)
        {
            string returnString = string.Empty;

            string[] stepNumberPart = allLevels[i].stepsSequence.Split(new char[] { ',' });
            string[] hintPart = new string[stepNumberPart.Length];

            for (int k = 0; k < stepNumberPart.Length; k++)
            {
                int thisNumber = int.Parse(stepNumberPart[k]);
                operatorType thisOperator = allLevels[i].allOperations[thisNumber].thisOperator;
                int.TryParse(allLevels[i].allOperations[thisNumber].thisString, out int thisValue);
                int.TryParse(allLevels[i].allOperations[thisNumber].anotherString, out int anotherValue);

                if (isSpecialOperator(thisOperator))
                {
                    if (thisOperator == operatorType.Convert)
                    {
                        hintPart[k] = thisValue + string.Empty + getOperatorString(thisOperator) + string.Empty + anotherValue;
                    }
                    else
                    {
                        hintPart[k] = getOperatorString(thisOperator);
                    }

                }
                else
                {
                    hintPart[k] = getOperatorString(thisOperator) + string.Empty + thisValue;
                }
            }

            for (int j = 0; j < hintPart.Length; j++)
            {
                returnString += hintPart[j] + ",";
            }

            returnString = returnString.TrimEnd(new char[] { ',' });

            allLevels[i].stepsSequence = returnString;
        }
    }
}
