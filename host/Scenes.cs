// The engine's part of the game: the four scenes built in code as their scene files would hold them,
// with the inspector data loaded from src/Data and blank placeholder art and sound named after their fields.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Folder of the JSON inspector data that Load and LoadSettings read, next to the running
    /// executable; as a public static field it can be pointed elsewhere before a scene is built.
    /// </summary>
    public static string DataDir = Path.Combine(AppContext.BaseDirectory, "Data");

    /// The finale scene's objects, wherever its script moves them.
    public static List<GameObject> FinaleObjects = new List<GameObject>();

    public static void Register()
    {
        Engine.RegisterScene("LocalizationScene", BuildLocalizationScene);
        Engine.RegisterScene("GameScene", BuildGameScene);
        Engine.RegisterScene("LevelsScene", BuildLevelsScene);
        Engine.RegisterScene("FinaleScene", BuildFinaleScene);
    }

    // ---- building blocks ----
    static GameObject Obj(string name, GameObject parent = null, string tag = null, bool active = true)
    {
        // Every object of the four scenes is created here, so tag, parent and active state are set
        // in one place.
        GameObject go = new GameObject(name, true);
        if (tag != null) go.tag = tag;
        if (parent != null) go.transform.parent = parent.transform;
        // Objects built with active=false, such as the finale's controlRoom and blackOut, start
        // hidden until a script activates them.
        go.SetActive(active);
        return go;
    }

    static T Add<T>(GameObject go) where T : Component
    {
        // Every component goes through Placeholders as soon as it is added, before Load or
        // LoadSettings run, so JSON data loaded later can still overwrite a placeholder.
        T c = go.AddComponent<T>();
        Placeholders(c);
        return c;
    }

    static Image Img(string name, GameObject parent, float alpha = 1f, string sprite = null)
    {
        Image img = Add<Image>(Obj(name, parent));
        // The colour is white, with only its alpha chosen: alpha 0 builds an image that is present
        // but invisible, for scripts to fade in later.
        img.color = new Color(1, 1, 1, alpha);
        // A sprite is set only when a name is given; otherwise the field is left to whatever
        // Placeholders or the scripts put there.
        if (sprite != null) img.sprite = new Sprite { name = sprite };
        return img;
    }

    static TextMeshProUGUI Text(string name, GameObject parent, string text = "", float alpha = 1f)
    {
        TextMeshProUGUI t = Add<TextMeshProUGUI>(Obj(name, parent));
        t.text = text;
        // As with Img, alpha 0 makes text that exists but cannot be seen until it is faded in.
        t.color = new Color(1, 1, 1, alpha);
        return t;
    }

    static GameObject Panel(string name, GameObject parent)
    {
        GameObject panel = Obj(name, parent);
        RectTransform rt = (RectTransform)panel.transform;
        // The panel is 800 high and sits at y -1600, which is height * -2: the same spot
        // IAPScript's triggerIAPPanel moves a closed panel to, so it starts out closed.
        rt.rect = new Rect(0, 0, 1080, 800);
        rt.localPosition = new Vector3(0, -1600);
        return panel;
    }

    static GameObject BackButton(string name, GameObject parent)
    {
        GameObject back = Obj(name, parent);
        Add<Button>(back);
        // The back button's image is fully transparent black; IAPScript fades it to alpha 0.4 when
        // the panel opens and back to 0 when it closes.
        Add<Image>(back).color = new Color(0, 0, 0, 0);
        return back;
    }

    /// Blank placeholder art and sound for the unset Sprite, AudioClip and Material fields, named after them.
    static void Placeholders(Component c)
    {
        // Components from the engine's own assembly, and every ButtonScript, are skipped, so their
        // null fields stay null; CalculatorButton sets the ButtonScript's images itself.
        if (c.GetType().Assembly == typeof(Engine).Assembly || c is ButtonScript) return;
        // Only public instance fields are looked at; private fields, even serialized ones, get no
        // placeholder.
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            // A field is filled when it holds plain null or a Unity object that compares equal to
            // null; any field that already has a live value is kept.
            if (f.GetValue(c) != null && !(f.GetValue(c) is UnityEngine.Object o && o == null)) continue;
            // The placeholder takes the field's own name, so its name shows which field it fills.
            if (f.FieldType == typeof(Sprite)) f.SetValue(c, new Sprite { name = f.Name });
            else if (f.FieldType == typeof(AudioClip)) f.SetValue(c, new AudioClip { name = f.Name });
            else if (f.FieldType == typeof(Material)) f.SetValue(c, new Material(null) { name = f.Name });
        }
    }

    /// <summary>
    /// FromJsonOverwrite changes only the fields named in the file and leaves the others, including
    /// placeholders and earlier assignments, as they are; a missing file throws from
    /// File.ReadAllText.
    /// </summary>
    static void Load(Component c, string file) => JsonUtility.FromJsonOverwrite(File.ReadAllText(Path.Combine(DataDir, file)), c);

    /// settings.json: the few numbers and ids a scene sets, keyed "Object/Component".
    static void LoadSettings()
    {
        // Each top-level key names one component and its value holds that component's fields.
        JObject all = JObject.Parse(File.ReadAllText(Path.Combine(DataDir, "settings.json")));
        foreach (var entry in all)
        {
            // A key must contain a slash: the part before it is the object's name and the part
            // after it is the component's type name.
            string[] parts = entry.Key.Split('/');
            // Objects are found by name, so this must run after the scene's objects have been
            // built; BuildGameScene calls it after all of its wiring.
            GameObject go = GameObject.Find(parts[0]);
            // The first component on the object whose simple type name matches is used; for
            // example, a key "GameController/ManagerScript" picks the ManagerScript on
            // GameController. A key whose object or component is missing is skipped without error.
            Component c = go == null ? null : Array.Find(go.GetComponents<Component>(), k => k.GetType().Name == parts[1]);
            // Because this runs last, values from settings.json override both earlier JSON loads
            // and the fields assigned in code.
            if (c != null) JsonUtility.FromJsonOverwrite(entry.Value.ToString(), c);
        }
    }

    // ---- 0: LocalizationScene ----
    static void BuildLocalizationScene()
    {
        // The object gets the TextManager tag and its LocalizeScript gets the translation data.
        LocalizeScript loc = Add<LocalizeScript>(Obj("TextManager", null, "TextManager"));
        Load(loc, "translations.json");
        // This runs after translations.json is loaded, so each entry's language name is known; an
        // entry for "English" gets fonts named "English LCD font", "English font" and "English
        // hints font".
        foreach (LocalizeScript.oneLocaleFont font in loc.allFonts)
        {
            font.thisLCDFontMat = new TMP_FontAsset { name = font.thisLanguage + " LCD font" };
            font.thisNormalFontMat = new TMP_FontAsset { name = font.thisLanguage + " font" };
            font.thisHintsFontMat = new TMP_FontAsset { name = font.thisLanguage + " hints font" };
        }
    }

    // ---- 2: LevelsScene ----
    static void BuildLevelsScene()
    {
        // The levels scene holds only the tagged LevelManager with its data from levels.json.
        Load(Add<LevelsScript>(Obj("LevelManager", null, "LevelManager")), "levels.json");
    }

    // ---- 1: GameScene ----
    /// Visual order of the calculator's cells (top-left first): the hint, settings and daily hint buttons on top.
    public static readonly int[] Cells = { 7, 5, 6, 0, 1, 2, 3, 4, 8 };

    /// <summary>
    /// Builds every object first, then wires the scripts to each other, and only then loads
    /// settings.json, because LoadSettings finds objects by name and overwrites fields.
    /// </summary>
    static void BuildGameScene()
    {
        // managers, in the order their Start runs
        GameObject game = Obj("GameController", null, "GameController");
        GameObject ui = Obj("UIManager", null, "UIManager");
        GameObject player = Obj("Player", null, "Player");
        GameObject sound = Obj("SoundController", null, "SoundController");
        GameObject animate = Obj("AnimationController", null, "AnimationController");
        GameObject tut = Obj("TutorialManager");
        GameObject ads = Obj("AdManager");
        GameObject analytics = Obj("AnalyticsManager");
        GameObject social = Obj("SocialMgr", null, "SocialMgr");
        GameObject iap = Obj("IAPManager", null, "IAPManager");
        GameObject cam = Obj("MainCamera", null, "MainCamera");
        Add<Camera>(cam);
        GameObject canvas = Obj("MainCanvas", null, "MainCanvas");

        // Components are added in the same order as their objects were made, matching the Start
        // order noted above.
        ManagerScript mgr = Add<ManagerScript>(game);
        UIScript uis = Add<UIScript>(ui);
        PlayerScript ps = Add<PlayerScript>(player);
        AudioScript audio = Add<AudioScript>(sound);
        AnimateScript anim = Add<AnimateScript>(animate);
        TutorialScript tuts = Add<TutorialScript>(tut);
        AdScript adScript = Add<AdScript>(ads);
        AnalyticsScript an = Add<AnalyticsScript>(analytics);
        SocialScript soc = Add<SocialScript>(social);
        IAPScript iaps = Add<IAPScript>(iap);

        // sound: four sources, eleven clips
        for (int i = 0; i < 4; i++) Add<AudioSource>(sound);
        // allClips follows this array's order: four click-down clips, then four click-up clips,
        // then win, start game and lose.
        string[] clips = { "click down 1", "click down 2", "click down 3", "click down 4", "click up 1", "click up 2", "click up 3", "click up 4", "win", "start game", "lose" };
        audio.allClips = Array.ConvertAll(clips, n => new AudioClip { name = n });
        audio.gameMgr = game;

        // the display
        GameObject mainPanel = Obj("MainGamePanel", canvas);
        // The title image alone is given a sprite name ("title"); the backdrops get only
        // placeholders.
        uis.titleObject = Img("titleObject", mainPanel, 1f, "title");
        uis.levelBackdrop = Img("levelBackdrop", mainPanel);
        uis.goalBackdrop = Img("goalBackdrop", mainPanel);
        uis.movesBackdrop = Img("movesBackdrop", mainPanel);
        uis.levelText = Text("levelText", mainPanel);
        uis.targetText = Text("targetText", mainPanel);
        uis.numofTriesText = Text("numofTriesText", mainPanel);
        uis.currentSumText = Text("currentSumText", mainPanel);
        uis.pausedText = Text("pausedText", mainPanel);
        uis.levelTitleText = Text("levelTitleText", mainPanel);
        // The level-select number starts as "1" until a script changes it.
        uis.levelSelectLevelText = Text("levelSelectLevelText", mainPanel, "1");
        uis.speechText = Obj("speechText", mainPanel);
        // speechText is kept as a GameObject carrying a fully transparent image.
        Add<Image>(uis.speechText).color = new Color(1, 1, 1, 0);
        GameObject startButton = Obj("startButton", mainPanel);
        // The start button's text is a child of the button, and both ManagerScript (the button)
        // and UIScript (its text) refer to it.
        uis.startButtonText = Text("startButtonText", startButton);
        mgr.startButton = startButton;
        uis.leaderboardImage = Img("leaderboardImage", mainPanel);
        uis.achievementImage = Img("achievementImage", mainPanel);
        uis.googleplayImage = Img("googleplayImage", mainPanel);
        uis.gamecenterImage = Img("gamecenterImage", mainPanel);
        // The sound icon starts invisible (alpha 0).
        uis.soundImage = Img("soundImage", mainPanel, 0f);
        uis.settingsBackdrop = Obj("settingsBackdrop", mainPanel);
        uis.hintButtons = new GameObject[5];
        // There are five hint strips, each with hidden text (alpha 0) for scripts to fill and fade
        // in.
        for (int i = 0; i < 5; i++) uis.hintButtons[i] = Strip("hintButton " + i, mainPanel, true).gameObject;
        uis.topPortalArrows = new GameObject[6];
        uis.bottomPortalArrows = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            // The six top and six bottom portal arrows are built like the hint strips but without
            // text.
            uis.topPortalArrows[i] = Strip("topPortal " + i, mainPanel, false).gameObject;
            uis.bottomPortalArrows[i] = Strip("bottomPortal " + i, mainPanel, false).gameObject;
        }

        // Clicky
        GameObject clicky = Obj("Clicky", mainPanel);
        ClickyScript cs = Add<ClickyScript>(clicky);
        // speeches.json is loaded before Clicky's parts are assigned, so the references set on the
        // following lines are not overwritten by that JSON.
        Load(cs, "speeches.json");
        cs.myBody = Img("Clicky body", clicky, 1f, "clicky body").gameObject;
        cs.myFace = Img("Clicky face", clicky).gameObject;
        cs.mySpeechText = Text("Clicky speech", clicky);
        cs.mySpeechBubble = Img("Clicky speech bubble", clicky, 0f);

        // the calculator's nine buttons
        GameObject buttonsPanel = Obj("buttonsPanel", canvas);
        ((RectTransform)buttonsPanel.transform).rect = new Rect(0, 0, 1080, 1080);
        GridLayoutGroup grid = Add<GridLayoutGroup>(buttonsPanel);
        uis.buttonsPanel = buttonsPanel;
        // allButtons is indexed by button number while the buttons are created in visual order.
        mgr.allButtons = new GameObject[9];
        // Iterating Cells makes the grid's children follow the screen order, while each button is
        // still stored under its own number; for example, the first child is Button 7 and it lands
        // in allButtons[7].
        foreach (int i in Cells) mgr.allButtons[i] = CalculatorButton(i, buttonsPanel);
        // Button 7 is the hint button, and its hint count and title texts are the ones UIScript
        // shows.
        ButtonScript hintButton = mgr.allButtons[7].GetComponent<ButtonScript>();
        uis.hintsNumText = hintButton.myHintText;
        uis.hintsbuttonTitleText = hintButton.myHintTitle;

        // the highlight over the calculator (two images a cell)
        GameObject highlight = Obj("HighlightButton", canvas);
        // The highlight is a second grid over the calculator. HighlightButton is given the
        // calculator's grid, and its nine cells are made in plain order 0 to 8, each with a frame
        // image and an arrow image.
        Add<GridLayoutGroup>(highlight);
        Add<HighlightButton>(highlight).otherGrid = grid;
        for (int c = 0; c < 9; c++)
        {
            GameObject cell = Obj("highlight cell " + c, highlight);
            Add<Image>(Obj("highlight frame " + c, cell));
            Add<Image>(Obj("highlight arrow " + c, cell));
        }

        // tutorial
        GameObject tutorialPanel = Obj("tutorialPanel", canvas);
        // ManagerScript and TutorialScript share the same tutorial panel object.
        tuts.tutorialPanel = tutorialPanel;
        mgr.tutorialPanel = tutorialPanel;
        tuts.step1Text = Text("step1Text", tutorialPanel); tuts.step1Arrow = Img("step1Arrow", tutorialPanel);
        tuts.step2Text = Text("step2Text", tutorialPanel); tuts.step2Arrow = Img("step2Arrow", tutorialPanel);
        // The arrows of steps 3 to 6 start invisible, while steps 1 and 2 start fully visible.
        tuts.step3Text = Text("step3Text", tutorialPanel); tuts.step3Arrow = Img("step3Arrow", tutorialPanel, 0f);
        tuts.step4Text = Text("step4Text", tutorialPanel); tuts.step4Arrow = Img("step4Arrow", tutorialPanel, 0f);
        tuts.step5Text = Text("step5Text", tutorialPanel); tuts.step5Arrow = Img("step5Arrow", tutorialPanel, 0f);
        tuts.step6Text = Text("step6Text", tutorialPanel); tuts.step6Arrow = Img("step6Arrow", tutorialPanel, 0f);

        // panels: rate me, daily hint, Google Play, buy hints
        uis.ratemePanel = Panel("ratemePanel", canvas);
        Text("ratemeText", uis.ratemePanel, "ENJOYING CLICKY? RATE ME!");
        // Each back button is a child of the canvas, not of its panel, so moving the panel does
        // not move the button.
        uis.ratemeBackButton = BackButton("ratemeBackButton", canvas);
        uis.dailyhintPanel = Panel("dailyhintPanel", canvas);
        Text("dailyhintText", uis.dailyhintPanel, "WATCH AN AD FOR A FREE HINT?");
        uis.dailyhintBackButton = BackButton("dailyhintBackButton", canvas);
        // The Google panel is a plain object, not made by Panel, so it has no size or offset; its
        // achievement and leaderboard images start invisible.
        uis.googlePanel = Obj("googlePanel", canvas);
        uis.googlePlaySwitch = Obj("googlePlaySwitch", uis.googlePanel);
        uis.googlePlayAchievements = Img("googlePlayAchievements", uis.googlePanel, 0f);
        uis.googlePlayLeaderboards = Img("googlePlayLeaderboards", uis.googlePanel, 0f);
        iaps.iapPanel = Panel("iapPanel", canvas);
        uis.hintsIAPTitleText = Text("hintsIAPTitleText", iaps.iapPanel, "HINTS");
        iaps.iapBackButton = BackButton("iapBackButton", canvas);
        // Three pack buttons are made; IAPScript.Start labels only as many as there are packs in
        // its data.
        iaps.iapButtons = new IAPButtonScript[3];
        for (int i = 0; i < 3; i++)
        {
            IAPButtonScript pack = Add<IAPButtonScript>(Obj("pack " + i, iaps.iapPanel));
            // Each pack has three texts: hint count, price and the remove-ads line, which
            // IAPScript clears for packs that do not remove ads.
            pack.numText = Text("pack " + i + " hints", pack.gameObject);
            pack.costText = Text("pack " + i + " price", pack.gameObject);
            pack.removeAdText = Text("pack " + i + " remove ads", pack.gameObject);
            iaps.iapButtons[i] = pack;
        }

        // solar cell and glint
        SolarScript solar = Add<SolarScript>(Obj("SolarCell", canvas));
        // The solar cell is given the UI manager, the current-sum text and Clicky.
        solar.uiMgr = ui; solar.currsumtext = uis.currentSumText; solar.clickyMgr = clicky;
        Add<GlintScript>(Obj("Glint", canvas));

        // wiring
        mgr.playerMgr = player; mgr.soundMgr = sound; mgr.animateMgr = animate; mgr.uiMgr = ui; mgr.tutMgr = tut;
        mgr.adMgr = ads; mgr.analyticsMgr = analytics; mgr.clickyMgr = clicky; mgr.iapMgr = iap;
        uis.gameMgr = game; uis.animateMgr = animate; uis.playerMgr = player; uis.socialMgr = social;
        ps.gameMgr = game; ps.uiMgr = ui; ps.socialMgr = social; ps.audioMgr = sound; ps.adMgr = ads;
        anim.mainGamePanel = mainPanel; anim.uiMgr = ui; anim.audioMgr = sound; anim.gameMgr = game; anim.clickyMgr = clicky;
        tuts.gameMgr = game; tuts.clickyMgr = clicky; tuts.animateMgr = animate; tuts.playerMgr = player;
        cs.playerMgr = player; cs.tutMgr = tut; cs.animateMgr = animate; cs.gameMgr = game; cs.uiMgr = ui;
        adScript.playerMgr = player; adScript.gameMgr = game;
        an.playerMgr = player;
        soc.uiMgr = ui; soc.analyticsMgr = analytics;
        iaps.playerMgr = player; iaps.analyticsMgr = analytics;
        // Settings are loaded after all wiring, so they can replace any number or id set above.
        LoadSettings();
        // isDebug is set after LoadSettings, so the host's --debug setting decides it whatever
        // settings.json holds.
        mgr.isDebug = ps.isDebug = GameHost.DebugBuild;
    }

    static HintButtonScript Strip(string name, GameObject parent, bool withText)
    {
        GameObject go = Obj(name, parent);
        // A strip is a transparent image carrying a HintButtonScript.
        Add<Image>(go).color = new Color(1, 1, 1, 0);
        HintButtonScript h = Add<HintButtonScript>(go);
        // The strip's text, when there is one, is a child of the strip and starts empty and
        // invisible.
        if (withText) h.myText = Text(name + " text", go, "", 0f);
        return h;
    }

    static GameObject CalculatorButton(int i, GameObject panel)
    {
        GameObject btn = Obj("Button " + i, panel);
        Add<Image>(btn);
        ButtonScript b = Add<ButtonScript>(btn);
        GameObject top = Obj("Button " + i + " top", btn);
        // The top part of the button is raised 10 units above the base, and depressValue is set to
        // the same 10 below.
        top.transform.localPosition = new Vector3(0, 10);
        Add<Image>(top);
        b.topImage = top;
        b.depressValue = 10f;
        b.myDisplayText = Text("Button " + i + " label", top);
        // The hint, settings and language images, and the hint count and title texts, all start
        // invisible (alpha 0).
        b.hintImage = Img("Button " + i + " hint image", top, 0f, "hintImage");
        b.settingsImage = Img("Button " + i + " settings image", top, 0f, "settingsImage");
        b.myHintText = Text("Button " + i + " hint count", top, "", 0f);
        b.myUnderLine = Img("Button " + i + " underline", top);
        // The underline exists but stays disabled until a script enables it.
        b.myUnderLine.enabled = false;
        b.myHintTitle = Text("Button " + i + " hint title", top, "HINTS", 0f);
        b.myHint = Text("Button " + i + " hint", top);
        // The hint text carries a VertexZoom, whose AnimateHint grows it to 1.5 times its first
        // scale in 0.2 seconds and back again, 0.4 seconds in all.
        Add<TMPro.Examples.VertexZoom>(b.myHint.gameObject);
        b.myLangImage = Img("Button " + i + " language image", top, 0f);
        // These are the green and dark grey colours used for the win and deactivated states.
        b.winButtonColor = new Color(0.3f, 0.8f, 0.3f);
        b.deactivatedColor = new Color(0.2f, 0.2f, 0.2f);
        return btn;
    }

    // ---- 3: FinaleScene ----
    static void BuildFinaleScene()
    {
        // The number of objects before building marks where this scene's objects begin in
        // Engine.AllObjects.
        int first = Engine.AllObjects.Count;
        GameObject root = Obj("FinaleManager", null, "FinaleManager");
        FinaleScript f = Add<FinaleScript>(root);
        string[] sounds = { "light hum", "whistle", "blackout", "broom sweep", "snapshot", "virus beep", "cough", "virus done" };
        f.sounds = new AudioSource[sounds.Length];
        // The eight sources all sit on the FinaleManager, each with one clip, and f.sounds keeps
        // the order of the names above.
        for (int i = 0; i < sounds.Length; i++)
        {
            f.sounds[i] = Add<AudioSource>(root);
            f.sounds[i].clip = new AudioClip { name = sounds[i] };
        }
        f.frontScreen = Obj("frontScreen (snapshot)", root);
        Add<MeshRenderer>(f.frontScreen);
        // The control room starts inactive; its three computer screens are inactive as well, while
        // its map dots, sparks, broom and light are active but hidden inside it.
        f.controlRoom = Obj("controlRoom", root, null, false);
        f.computerScreens = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject screen = Obj("computerScreen " + i, f.controlRoom, null, false);
            Add<AudioSource>(screen);
            f.computerScreens[i] = screen.transform;
        }
        f.mapDots = new Transform[4];
        for (int i = 0; i < 4; i++) f.mapDots[i] = Obj("mapDot " + i, f.controlRoom).transform;

        f.sparks = Obj("sparks", f.controlRoom).transform;
        f.broom = Obj("broom", f.controlRoom).transform;
        f.lights = new[] { Add<Light>(Obj("light", f.controlRoom)) };
        f.uploadingVirus = Obj("uploadingVirus", root);
        Add<Slider>(Obj("upload bar", f.uploadingVirus));
        // The "uploading virus" text starts inactive inside the visible upload panel with its
        // slider.
        f.virusText = Obj("virusText UPLOADING VIRUS", f.uploadingVirus, null, false);
        f.finalScreen = Obj("finalScreen", root, null, false);
        Add<AudioSource>(f.finalScreen);
        Add<SpriteRenderer>(Obj("finalScreen face", f.finalScreen)).sprite = new Sprite { name = "clicky smile" };
        f.finalClicky = Obj("finalClicky", root, null, false);
        f.blackOut = Obj("blackOut", root, null, false);
        Add<Canvas>(f.blackOut);
        f.blackFore = Img("blackFore", f.blackOut, 1f);
        // Img made the image opaque white; this makes it opaque black, so the blackout covers
        // everything once it is activated.
        f.blackFore.color = new Color(0, 0, 0, 1);
        // Everything created since the count above is kept: the finale's own objects, in creation
        // order, and nothing from earlier scenes.
        FinaleObjects = Engine.AllObjects.Skip(first).ToList();
    }
}
