/*
 * Drives a tutorial panel through a step counter. showTutorial sets the player to level 1, opens
 * the panel at step 0, cancels pending invokes on button 5 and calls loadClickyClicked(true). Each
 * nextStep then advances the counter and shows arrow 1 or arrow 2; any later step closes the panel
 * and sets tutorialPlayed.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;

public class TutorialScript : MonoBehaviour {

    [Header("Other Objects")]
    public GameObject gameMgr;
    public GameObject clickyMgr;
    public GameObject animateMgr;
    public GameObject playerMgr;

    [Header("UI Objects")]
    public GameObject tutorialPanel;
    public TextMeshProUGUI step1Text;
    public Image step1Arrow;

    public TextMeshProUGUI step2Text;
    public Image step2Arrow;

    public TextMeshProUGUI step3Text;
    public Image step3Arrow;

    public TextMeshProUGUI step4Text;
    public Image step4Arrow;

    public TextMeshProUGUI step5Text;
    public Image step5Arrow;

    public TextMeshProUGUI step6Text;
    public Image step6Arrow;

    public bool tutorialPlayed;

    /// <summary>
    /// -1 means no tutorial has started; showTutorial sets 0 so the first nextStep yields 1.
    /// </summary>
    public int tutorialStep = -1;

    // Use this for initialization
    void Awake () {
        tutorialPanel.SetActive(false);
        hideAll();
    }
	
	void Start () {
	
	}


    /// <summary>
    /// A DOFade duration of 0 sets alpha at once; only arrows 1 and 2 are touched.
    /// </summary>
    void hideAll()
    {
        step1Arrow.DOFade(0, 0);
        step2Arrow.DOFade(0, 0);
    }


	// Update is called once per frame
	void Update () {
	
	}

    public void showTutorial()
    {
        playerMgr.GetComponent<PlayerScript>().currLevel = 1;
        playerMgr.GetComponent<PlayerScript>().updatePlayerLevel();

        tutorialPanel.SetActive(true);
        tutorialStep = 0;
        // Stops any Invoke or InvokeRepeating pending on the ButtonScript at index 5 of
        // allButtons.
        gameMgr.GetComponent<ManagerScript>().allButtons[5].GetComponent<ButtonScript>().CancelInvoke();
        gameMgr.GetComponent<ManagerScript>().loadClickyClicked(true);
    }

    public void hideTutorial()
    {   
        tutorialPanel.SetActive(false);
        hideAll();
    }

    public void nextStep()
    {
        // For example, 0 becomes 1 and shows arrow 1, while 2 becomes 3 and falls through to
        // closing.
        tutorialStep++;
        hideAll();

        if (tutorialStep == 1)
        {
            tutorialPanel.SetActive(true);
            step1Arrow.DOFade(1, 0);
        }
        else if (tutorialStep == 2)
        {
            tutorialPanel.SetActive(true);
            step2Arrow.DOFade(1, 0);
        }
        else
        {
            hideTutorial();
            tutorialPlayed = true;
        }
    }
}
