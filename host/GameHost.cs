// The host's input and screen: typed commands become the player's touches, keys and the scene's
// button events; after each, game time runs on and what a player would see is printed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Turns typed lines into input on the running scenes and prints a text snapshot of what is
/// visible. Start fixes the culture, PlayerPrefs path, output sink and phone language, then boots
/// scene 0 and lets launch time pass. Do splits a line into words, checks and dispatches the
/// command to pointer handlers, keys, touches, acceleration or reflected method calls, then runs
/// game time. Screen walks the active objects and lists visible texts, button labels, highlights,
/// portals, sprites, panels and finale objects. Both look up scene objects by name, so Start must
/// run first.
/// </summary>
public static class GameHost
{
    /// The scene's isDebug boxes (ManagerScript, PlayerScript), ticked for a debug build.
    public static bool DebugBuild;

    /// The game time each command runs on before the screen is printed (--step).
    public static float StepSeconds = 1.5f;

    /// What `send` takes: the calls the scenes' buttons and events make (the README's `send` table).
    static readonly HashSet<string> Sendable = new HashSet<string> {
        "SocialMgr rateMe", "SocialMgr rejectRateMe", "GameController yesToDailyHint", "GameController noToDailyHint",
        "IAPManager buyHints", "IAPManager triggerIAPPanel", "UIManager triggerRateMePanel", "UIManager triggerDailyHintPanel",
        "UIManager triggerGameCenter", "UIManager showPrevHints", "UIManager showNextHints", "UIManager updateHintsText",
        "UIManager initMe", "UIManager resetTextToZero", "UIManager updateStartButtonText",
        "AnimationController clickySpeak", "AnimationController clickyMoveSpeak", "AnimationController flashStartingNumber",
        "AnimationController flashButtonAsHint", "FinaleManager ReloadGame", "Player hardReset",
        "LevelManager sortThisList", "LevelManager trimStrings", "LevelManager LevelNumberPlusOne", "LevelManager convertOldHintsToNew",
        "TextManager FillLanguage", "TextManager BringClickTextOver", "TextManager SaveToJSONFile",
        "AnalyticsManager OnApplicationPause", "AnalyticsManager OnApplicationFocus" };

    /// Loads scene 0 as the phone does at launch, with the given PlayerPrefs file and phone language.
    public static void Start(string prefsPath, SystemLanguage language, Action<string> output)
    {
        // Set first so that numbers the game formats or parses do not depend on the host machine's
        // culture.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        PlayerPrefs.FilePath = prefsPath;
        Engine.Output = output;
        Engine.Reset();
        Application.systemLanguage = language;
        Scenes.Register();
        Engine.Boot();
        // Program prints the screen right after Start, so four seconds of game time pass first and
        // the launch's timed steps have played out.
        Engine.Run(4f);
    }

    /// <summary>
    /// Looked up on every use, so it is null while no active object is named GameController.
    /// </summary>
    public static ManagerScript Manager => Find<ManagerScript>("GameController");

    public static T Find<T>(string objectName)
    {
        GameObject go = GameObject.Find(objectName);
        // A missing object gives default(T), which is null for the component types used here.
        return go == null ? default(T) : go.GetComponent<T>();
    }

    /// Runs one command; returns an error to show, or null.
    public static string Do(string line)
    {
        // A word is either a quoted run or a run of non-spaces, with its quotes trimmed: `send
        // UIManager initMe "a b"` gives send, UIManager, initMe and "a b".
        string[] w = Regex.Matches(line, "\"[^\"]*\"|\\S+").Select(m => m.Value.Trim('"')).ToArray();
        if (w.Length == 0) return null;
        // Every command except show, wait and quit runs this much game time after its own effect.
        float seconds = StepSeconds;
        switch (w[0].ToLowerInvariant())
        {
            case "tap":
                if (w.Length < 2 || !int.TryParse(w[1], out int button)) return "tap takes a button number";
                // Down, one engine step, then up, so the button's handlers see the press for a
                // step before the release.
                Press(button, true);
                Engine.Step();
                Press(button, false);
                break;
            case "hold":
                // `hold 4 2` with the default step holds button 4 for 2 s, releases it, then runs
                // 1.5 s more, 3.5 s in all.
                if (w.Length < 3 || !int.TryParse(w[1], out button) || !Number(w[2], out float held)) return "hold takes a button number and seconds";
                Press(button, true);
                Engine.Run(held);
                Press(button, false);
                break;
            case "send":
                // The object and method pair is checked against Sendable before any lookup, so an
                // unlisted call is refused even if the object exists.
                if (w.Length < 3 || !Sendable.Contains(w[1] + " " + w[2])) return "send takes only a scene's buttons and events (the README's send table)";
                GameObject target = GameObject.Find(w[1]);
                if (target == null) return "no active object named " + w[1];
                string[] args = w.Skip(3).ToArray();
                // A method matched by reflection is called with typed arguments; with no match, or
                // with no arguments, SendMessage gets the joined words or null. A word that cannot
                // be converted throws a SystemException, which is reported as an error.
                try { if (!SendWithArguments(target, w[2], args)) target.SendMessage(w[2], args.Length > 0 ? string.Join(" ", args) : null); }
                catch (SystemException) { return "send " + w[1] + " " + w[2] + ": \"" + string.Join(" ", args) + "\" does not convert to what it takes"; }
                break;
            case "key":
                if (w.Length < 2) return "key takes a key name";
                // The match ignores case, so "space" and "Space" give the same key.
                if (!Enum.TryParse(w[1], true, out KeyCode key)) return "unknown key " + w[1];
                Input.PressKey(key);
                break;
            case "touches":
                if (w.Length < 2 || !int.TryParse(w[1], out int fingers)) return "touches takes a number of fingers";
                Input.Touch(fingers);
                break;
            case "tilt":
                if (w.Length < 2 || !Number(w[1], out float tilt)) return "tilt takes a number (acceleration x)";
                // Only the x axis is set; y and z go back to zero.
                Input.acceleration = new Vector3(tilt, 0f, 0f);
                break;
            case "cover":
            case "uncover":
                // Every active SolarScript gets the pointer event. The list is built before the
                // calls, so handlers that switch objects on or off do not disturb the loop.
                foreach (SolarScript solar in Components<SolarScript>())
                    Engine.Guard(() => { if (w[0].ToLowerInvariant() == "cover") solar.OnPointerEnter(new PointerEventData(null)); else solar.OnPointerExit(new PointerEventData(null)); });
                break;
            case "wait":
                // wait replaces the step time; a value of zero or below runs no time because of
                // the check at the end.
                if (w.Length < 2 || !Number(w[1], out seconds)) return "wait takes seconds";
                break;
            case "show":
                seconds = 0f;
                break;
            case "quit":
                // Returns before any time runs.
                Application.Quit();
                return null;
            default:
                return "unknown command: " + w[0];
        }
        // show leaves seconds at zero, so the screen is printed without time passing.
        if (seconds > 0f) Engine.Run(seconds);
        return null;
    }

    /// <summary>
    /// `NumberStyles.Float` accepts a sign, a decimal point and an exponent; the invariant culture
    /// makes the point the decimal separator.
    /// </summary>
    static bool Number(string word, out float value) => float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

    /// What a scene event does with its arguments: the method that takes that many (the rest optional),
    /// objects given by name; else SendMessage with the words as one string.
    static bool SendWithArguments(GameObject target, string method, string[] args)
    {
        foreach (MonoBehaviour mb in target.GetComponents<MonoBehaviour>())
            foreach (MethodInfo m in mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                ParameterInfo[] ps = m.GetParameters();
                // A method matches when its name is equal, there is at least one word, and it has
                // at least as many parameters as words, with the first extra one optional. `f(int
                // a, bool b = false)` given one word is called with that word as an int and b
                // false.
                if (m.Name != method || args.Length == 0 || ps.Length < args.Length || (ps.Length > args.Length && !ps[args.Length].IsOptional)) continue;
                object[] values = new object[ps.Length];
                for (int i = 0; i < ps.Length; i++)
                {
                    if (i >= args.Length) { values[i] = ps[i].DefaultValue; continue; }
                    Type t = ps[i].ParameterType;
                    // A GameObject parameter gets the object named by the word, a Component
                    // parameter the first component of that type on it, or null; any other
                    // parameter is converted from the word, so "1.5" becomes a float.
                    GameObject named = GameObject.Find(args[i]);
                    values[i] = t == typeof(GameObject) ? named
                        : typeof(Component).IsAssignableFrom(t) ? (named == null ? null : Array.Find(named.GetComponents<Component>(), t.IsInstanceOfType))
                        : Convert.ChangeType(args[i], t, CultureInfo.InvariantCulture);
                }
                // The first matching method over all components is the only one called; later
                // overloads are not tried.
                Engine.Guard(() => m.Invoke(mb, values));
                return true;
            }
        return false;
    }

    /// A finger on calculator button N: pointer down, or up.
    static void Press(int n, bool down)
    {
        ManagerScript mgr = Manager;
        // A missing manager or a number outside allButtons is ignored without an error. The number
        // indexes allButtons directly.
        if (mgr == null || n < 0 || n >= mgr.allButtons.Length) return;
        // Each component on the button that handles the event gets it, with event data built
        // without an EventSystem.
        foreach (Component c in mgr.allButtons[n].GetComponents<Component>())
        {
            if (down && c is IPointerDownHandler d) Engine.Guard(() => d.OnPointerDown(new PointerEventData(null)));
            if (!down && c is IPointerUpHandler u) Engine.Guard(() => u.OnPointerUp(new PointerEventData(null)));
        }
    }

    /// <summary>
    /// Only active objects count. The result is copied into a list so callers can change the scene
    /// while they walk it.
    /// </summary>
    static IEnumerable<T> Components<T>() => Engine.AllObjects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>()).ToList();

    static bool Under(GameObject go, string name)
    {
        // The object itself counts, so an object named buttonsPanel is under buttonsPanel.
        for (Transform t = go.transform; t != null; t = t.parent) if (t.gameObject.name == name) return true;
        return false;
    }

    /// Hidden when faded out, inactive, or inside a panel that has slid off the screen.
    static bool Visible(Graphic g)
    {
        if (!g.gameObject.activeInHierarchy || !g.enabled || g.color.a < 0.01f) return false;
        for (Transform t = g.transform; t != null; t = t.parent)
            if (t is RectTransform rt && t.localPosition.y <= -rt.rect.height / 2) return false;
        return true;
    }

    /// <summary>
    /// The same slide test as Visible, applied only to the panel itself.
    /// </summary>
    static bool OnScreen(GameObject panel) => panel != null && panel.activeInHierarchy && panel.transform.localPosition.y > -((RectTransform)panel.transform).rect.height / 2;

    /// What a player sees: every visible text by object name, the sprites shown, the panels, the buttons.
    public static string Screen()
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("---- " + Time.time.ToString("0.0", CultureInfo.InvariantCulture) + " s ----");
        // Texts inside buttonsPanel are left out here because the buttons line shows them through
        // Label.
        foreach (TMP_Text t in Components<TMP_Text>())
            if (!Under(t.gameObject, "buttonsPanel") && t.text.Length > 0 && Visible(t))
                sb.AppendLine("  " + t.gameObject.name + ": " + t.text);

        ManagerScript mgr = Manager;
        if (mgr != null && mgr.gameObject.activeInHierarchy && GameObject.Find("buttonsPanel") != null)
        {
            sb.Append("buttons:");
            // Scenes.Cells lists allButtons indices in display order, and each printed number is
            // the one tap takes. A bar separates each row of three.
            for (int c = 0; c < Scenes.Cells.Length; c++)
                sb.Append((c % 3 == 0 && c > 0 ? " |" : "") + " " + Scenes.Cells[c] + "[" + Label(mgr.allButtons[Scenes.Cells[c]].GetComponent<ButtonScript>()) + "]");
            sb.AppendLine();
            List<string> lit = new List<string>();
            // Highlight images come in pairs, and the first image of pair c stands for cell c: 18
            // images give 9 cells, and image 4 is checked for cell 2.
            Image[] cells = Find<HighlightButton>("HighlightButton")?.childImages ?? new Image[0];
            for (int c = 0; c * 2 < cells.Length; c++)
                if (cells[c * 2].color.a > 0.01f) lit.Add("button " + Scenes.Cells[c]);
            if (lit.Count > 0) sb.AppendLine("highlight: " + string.Join(", ", lit));
        }

        UIScript ui = Find<UIScript>("UIManager");
        if (ui != null)
        {
            // Each arrow index is that of the first visible arrow, or -1 when none is visible; the
            // line appears when either side has one.
            int bottom = Array.FindIndex(ui.bottomPortalArrows, p => Visible(p.GetComponent<Image>()));
            int top = Array.FindIndex(ui.topPortalArrows, p => Visible(p.GetComponent<Image>()));
            if (bottom >= 0 || top >= 0) sb.AppendLine("portals: bottom " + bottom + ", top " + top);
        }

        GameObject glint = GameObject.Find("Glint");
        // Printed only when the glint has moved off x 0, rounded to a whole number.
        if (glint != null && glint.transform.position.x != 0f) sb.AppendLine("glint: x " + glint.transform.position.x.ToString("0", CultureInfo.InvariantCulture));

        List<string> images = new List<string>();
        foreach (Image img in Components<Image>())
            if (img.sprite != null && Visible(img) && !Under(img.gameObject, "buttonsPanel")) images.Add(img.gameObject.name + "=" + img.sprite.name);
        if (images.Count > 0) sb.AppendLine("images: " + string.Join(", ", images));

        List<string> panels = new List<string>();
        if (mgr != null && mgr.isSettingsShowing) panels.Add("settings");
        foreach (string p in new[] { "ratemePanel", "dailyhintPanel", "iapPanel", "tutorialPanel" })
        {
            GameObject panel = GameObject.Find(p);
            // The tutorial panel counts whenever it is active; the others must also be on screen.
            if (p == "tutorialPanel" ? panel != null : OnScreen(panel)) panels.Add(p);
        }
        if (panels.Count > 0) sb.AppendLine("panels: " + string.Join(", ", panels));

        GameObject finale = GameObject.Find("FinaleManager");
        // Listed only while both FinaleManager and controlRoom are active. Objects scaled to 0.01
        // or less are left out.
        if (finale != null && GameObject.Find("controlRoom") != null)
        {
            List<string> shown = new List<string>();
            foreach (GameObject go in Scenes.FinaleObjects)
                if (go != finale && go.activeInHierarchy && go.transform.localScale.x > 0.01f)
                {
                    // A slider value is truncated to a percent, so 0.456 gives 45%; a light shows
                    // its intensity to one decimal, and a sprite renderer shows its sprite's name.
                    string extra = go.GetComponent<Slider>() is Slider s ? " " + (int)(s.value * 100) + "%"
                        : go.GetComponent<Light>() is Light l ? " " + l.intensity.ToString("0.0", CultureInfo.InvariantCulture)
                        : go.GetComponent<SpriteRenderer>() is SpriteRenderer r && r.sprite != null ? " (" + r.sprite.name + ")" : "";
                    shown.Add(go.name + extra);
                }
            sb.AppendLine("finale: " + string.Join(", ", shown));
        }
        return sb.ToString();
    }

    static string Label(ButtonScript b)
    {
        // A button pushed down more than half its depress value shows blank: with a default y of
        // 10 and a depress value of 4, any y below 8 prints " ".
        if (b.topImage.transform.localPosition.y < b.defaultTopImageY - b.depressValue / 2) return " ";
        List<string> parts = new List<string>();
        // Superscript tags become ² and ³ so the line stays plain text.
        if (b.myDisplayText.color.a > 0.01f && b.myDisplayText.text.Length > 0) parts.Add(b.myDisplayText.text.Replace("<sup>2</sup>", "²").Replace("<sup>3</sup>", "³"));
        if (b.settingsImage.color.a > 0.01f) parts.Add("SETTINGS");
        if (b.myHintTitle.color.a > 0.01f) parts.Add(b.myHintTitle.text);
        if (b.myHintText.color.a > 0.01f) parts.Add(b.myHintText.text);
        if (b.myLangImage.color.a > 0.01f && b.myLangImage.sprite != null) parts.Add(b.myLangImage.sprite.name);
        if (b.myHint.text.Length > 0) parts.Add("hint " + b.myHint.text);
        if (b.isSuspended) parts.Add("(off)");
        return string.Join(" ", parts);
    }
}
