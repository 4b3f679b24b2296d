/*
 * Holds the game's text tables and per-language fonts, and picks the active language from the
 * device language, the supported list and a stored "showenglish" preference. Other scripts call
 * getLocalizedString and getFontAsset, which both read myLanguage, so setupMyLocale or setLanguage
 * must run before the lookups. In Start the editable list allNewSentances becomes the lookup
 * array. The list is filled by AddNew, BringClickTextOver and FillLanguage, and SaveToJSONFile
 * writes it out.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using System;

public class LocalizeScript : MonoBehaviour 
{
    /// <summary>
    /// One text for one language. Lookups find it by comparing thisLanguage with myLanguage.
    /// </summary>
    [System.Serializable]
    public class oneTranslation
	{
        public SystemLanguage thisLanguage;
        public string thisText;
    }

    /// <summary>
    /// One phrase, found either by sentanceID or by a case-insensitive match on thisEngText.
    /// </summary>
    [System.Serializable]
    public class oneSentance
    {
        public string thisEngText;
        public int sentanceID;
        public oneTranslation[] allTranslations;
    }

    /// <summary>
    /// Fonts for one language. getFontAsset picks among them with an index: 0 normal, 1 LCD, 2
    /// hints.
    /// </summary>
    [System.Serializable]
    public class oneLocaleFont
    {
        public SystemLanguage thisLanguage;
        public TMP_FontAsset thisLCDFontMat;
        public TMP_FontAsset thisNormalFontMat;
        public TMP_FontAsset thisHintsFontMat;
    }

    public enum languageType
    {
        chinesesimplifed = 0,
        chinesetraditional = 1,
        danish = 2,
        dutch = 3,
        french = 4,
        german = 5,
        italian = 6,
        japanese = 7,
		portuguese = 8,
		spanish = 9,
        korean = 10,
    }

    public SystemLanguage myLanguage;

    public SystemLanguage[] supportedLanguages;

    public oneSentance[] allSentances;

    public oneLocaleFont[] allFonts;


    public List<oneSentance> allNewSentances;

    public TextAsset[] inputTexts;


    public GameObject uiMgr;

	void Awake() 
	{
		// Awake runs before any Start, so myLanguage is set before other scripts' Start methods
		// can ask for text.
		setupMyLocale (Application.systemLanguage);
	}

    // Use this for initialization
    void Start()
    {        
		// The game scene is loaded on top of this one, so this object stays loaded for later
		// lookups.
		SceneManager.LoadScene("GameScene", LoadSceneMode.Additive);

        // From here on, every lookup reads the contents of allNewSentances and no longer reads the
        // array set in the inspector.
        allSentances = allNewSentances.ToArray();
	}

    public void setLanguage(bool bEng, bool showBuyHint = true)
    {
        if (bEng)
        {
            myLanguage = SystemLanguage.English;
        }
        else
        {
            // The locale is worked out again, so the stored "showenglish" preference can still
            // force English here.
            setupMyLocale(Application.systemLanguage);
        }

        if (uiMgr == null)
            uiMgr = GameObject.FindGameObjectWithTag("UIManager");

        if (uiMgr != null)
        {
            uiMgr.GetComponent<UIScript>().updateAllTextFontMats();
            uiMgr.GetComponent<UIScript>().updatelocalizedText();
            // After a language change, button 2 is set up again as the buy-hint button so its text
            // matches the new language.
            if (showBuyHint)
				uiMgr.GetComponent<UIScript>().gameMgr.GetComponent<ManagerScript>().allButtons[2].GetComponent<ButtonScript>().initMeAsBuyHint();
        }
    }

    void onEnable()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void onDisable()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // Whenever the localization scene is loaded, the game scene is loaded additively on top of
        // it.
        if (scene.name == "LocalizationScene")
        {
            SceneManager.LoadScene("GameScene", LoadSceneMode.Additive);
        }
    }

    void setupMyLocale(SystemLanguage thisLocale)
    {
        bool gotit = false;
        for (int s = 0; s < supportedLanguages.Length; s++)
        {
            if (supportedLanguages[s] == thisLocale)
            {
                myLanguage = thisLocale;
                gotit = true;
                break;
            }
        }

        // A stored value of 1 forces English even for a supported locale. For example, a French
        // device with French supported still gets English.
        if (PlayerPrefs.HasKey("showenglish") && PlayerPrefs.GetInt("showenglish") == 1)
        {
            gotit = false;
        }

        if (!gotit)
        {
            myLanguage = SystemLanguage.English;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

	/// <summary>
	/// Only the first phrase with a matching ID is used. The result is an empty string when the ID
	/// or the translation for myLanguage is missing.
	/// </summary>
	public string getLocalizedString(int thisID)
	{
		string thisReturnString = string.Empty;
		for (int n = 0; n < allSentances.Length; n++)
		{
			if (allSentances[n].sentanceID == thisID)
			{
				oneSentance os = allSentances[n];
		
				for (int i = 0; i < os.allTranslations.Length; i++)
				{
					if (os.allTranslations[i].thisLanguage == myLanguage)
					{
						thisReturnString = os.allTranslations[i].thisText;
						break;
					}
				}

				break;
			}
		}

		return thisReturnString;
	}

	/// <summary>
	/// The English text matches without regard to case, so "yes" finds "YES". On any miss the input
	/// string comes back unchanged.
	/// </summary>
	public string getLocalizedString(string thisString)
	{
		string thisReturnString = thisString;

		for (int n = 0; n < allSentances.Length; n++)
		{
			if (allSentances[n].thisEngText.ToUpper() == thisString.ToUpper())
			{
				oneSentance os = allSentances[n];
		
				for (int i = 0; i < os.allTranslations.Length; i++)
				{
					if (os.allTranslations[i].thisLanguage == myLanguage)
					{
						thisReturnString = os.allTranslations[i].thisText;
						break;
					}
				}

				break;
			}
		}

		return thisReturnString;
	}

	public TMP_FontAsset getFontAsset(int iType)
	{
		oneLocaleFont thisMat = null;
		TMP_FontAsset returnMat = null;
		// The loop has no break, so when several entries share a language, the last one wins.
		for (int i = 0; i < allFonts.Length; i++)
		{
			if (allFonts[i].thisLanguage == myLanguage)
			{
				thisMat = allFonts[i];
			}
		}

		// An iType other than 0, 1 or 2 returns null.
		if (iType == 0)
			returnMat = thisMat.thisNormalFontMat;
		else if (iType == 1)
			returnMat = thisMat.thisLCDFontMat;
		else if (iType == 2)
			returnMat = thisMat.thisHintsFontMat;

		return returnMat;
	}

    private oneSentance AddNew(string eng)
    {        
        oneSentance thisSentance = new oneSentance();

        thisSentance.thisEngText = eng;

        // Thirteen slots in a fixed language order. FillLanguage writes text file i into slot i,
        // so the order of inputTexts must match this order.
        thisSentance.allTranslations = new oneTranslation[13];
        for (int n = 0; n < thisSentance.allTranslations.Length; n++)
            thisSentance.allTranslations[n] = new oneTranslation();       
        
        //0
        thisSentance.allTranslations[0].thisLanguage = SystemLanguage.English;
        
        //1
        thisSentance.allTranslations[1].thisLanguage = SystemLanguage.ChineseSimplified;
        //2
        thisSentance.allTranslations[2].thisLanguage = SystemLanguage.ChineseTraditional;
        
        //3
        thisSentance.allTranslations[3].thisLanguage = SystemLanguage.Danish;
        
        //4
        thisSentance.allTranslations[4].thisLanguage = SystemLanguage.Dutch;
        
        //5
        thisSentance.allTranslations[5].thisLanguage = SystemLanguage.French;
        
        //6
        thisSentance.allTranslations[6].thisLanguage = SystemLanguage.German;
        
        //7
        thisSentance.allTranslations[7].thisLanguage = SystemLanguage.Italian;
        
        //8
        thisSentance.allTranslations[8].thisLanguage = SystemLanguage.Japanese;
        
        //9
        thisSentance.allTranslations[9].thisLanguage = SystemLanguage.Portuguese;
        
        //10
        thisSentance.allTranslations[10].thisLanguage = SystemLanguage.Russian;

        //11
		thisSentance.allTranslations[11].thisLanguage = SystemLanguage.Spanish;

		//12
		thisSentance.allTranslations[12].thisLanguage = SystemLanguage.Korean;

		// Each slot starts with the English text, so an untranslated language shows English.
		for (int n = 0; n < thisSentance.allTranslations.Length; n++)
        {
            thisSentance.allTranslations[n].thisText = eng;
        }
        
        return thisSentance;        
    }

	public void BringClickTextOver()
	{
		// Copies the entries at indices 122 and 123, so allSentances must have at least 124
		// entries.
		for (int n = 122; n < 124; n++)
	    {
			allNewSentances.Add(allSentances[n]);
		}
	}

	public void SaveToJSONFile()
	{
		string stringToWrite = string.Empty;
		foreach(oneSentance os in allNewSentances)
		{
			// The JSON objects are joined with no separator between them.
			stringToWrite += JsonUtility.ToJson(os);
		}

		string sourcePath = @"C:\Users\devuser\Desktop\jsonTest.txt";

		// WriteAllText replaces the whole file on every call.
		System.IO.File.WriteAllText(sourcePath, stringToWrite);
    }

    public void FillLanguage()
    {
        for (int i = 0; i < inputTexts.Length; i++)
        {
            if (inputTexts[i] != null)
            {

                string input = inputTexts[i].text;

                //Split by line separators
                string[] arrayToFill = input.Split(new[] { "\n", "\r\n", "\n ", " \n", "\r\n ", " \r\n" }, StringSplitOptions.RemoveEmptyEntries);

                for (int j = 0; j < arrayToFill.Length; j++)
                {
                    // Keeps the text after the first colon; "12: Hola" becomes "Hola". A line with
                    // no colon gives IndexOf -1, plus 1 is 0, so the whole line is kept.
                    arrayToFill[j] = arrayToFill[j].Substring(arrayToFill[j].IndexOf(':') + 1);
                    arrayToFill[j] = arrayToFill[j].Trim();
                }

                for (int j = 0; j < arrayToFill.Length; j++)
                {
                    // allNewSentances must hold at least as many entries as the file has lines.
                    allNewSentances[j].allTranslations[i].thisText = arrayToFill[j];
                }

				print(inputTexts[i].name + arrayToFill.Length);
                
            }
        }
    }
}
