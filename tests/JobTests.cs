/*
 * End-to-end journeys through the game. Each fact launches a fresh Play, which gets a new
 * PlayerPrefs file and may be seeded with saved progress, a device language and a debug flag. It
 * drives the game with text commands such as "tap N", "hold N seconds", "wait seconds", "key K"
 * and "send Object method args". It then checks what the host exposes: TMP texts, sprite names,
 * the Screen dump, PlayerPrefs and lines in Engine.Log. xUnit disposes each test instance, so the
 * Dispose check runs after every fact. All facts share static engine state, which is why Play's
 * assembly attribute turns off parallel runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JobTests : IDisposable
{
    // a game exception or a lost scene event fails the job
    public void Dispose() => Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Exception") || l.StartsWith("SendMessage"));

    // what the display showed, frame by frame
    class Watch : MonoBehaviour
    {
        /// <summary>
        /// Holds each distinct run of the display text in the order seen, so J25 can compare
        /// positions with IndexOf.
        /// </summary>
        public readonly List<string> Seen = new List<string>();
        /// <summary>
        /// Runs every frame while the watch object lives and adds the text only when it differs
        /// from the last entry, so a text held for many frames is recorded once.
        /// </summary>
        void Update()
        {
            // The ?. yields null when no currentSumText object exists in that frame, and a null
            // text adds nothing.
            string t = GameObject.Find("currentSumText")?.GetComponent<TMP_Text>().text;
            if (t != null && Seen.LastOrDefault() != t) Seen.Add(t);
        }
        /// <summary>
        /// Returns the live list, so the caller sees entries added by frames that run after this
        /// call.
        /// </summary>
        public static List<string> Display() => new GameObject("watch").AddComponent<Watch>().Seen;
    }

    /// <summary>
    /// Reported matches by substring, so each line only has to appear inside some log entry; the
    /// message names the line that is missing.
    /// </summary>
    static void Saw(Play p, params string[] lines) { foreach (string l in lines) Assert.True(p.Reported(l), "not reported: " + l); }
    static string Sprite(Play p, string image) => p.Find<Image>(image).sprite.name;
    /// <summary>
    /// Both dates are formatted with ToShortDateString, the same format the tests expect the saved
    /// "dailyhint" key to hold.
    /// </summary>
    static readonly string Today = DateTime.Today.ToShortDateString(), Yesterday = DateTime.Today.AddDays(-1).ToShortDateString();
    /// <summary>
    /// Reads back the prefs file this Play's game wrote, so a later Play can launch from exactly
    /// that progress; Json.NET boxes whole numbers as long.
    /// </summary>
    static Dictionary<string, object> Saved(Play p) => JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(p.PrefsPath));

    [Fact]
    public void J1_Launch()
    {
        // A new player with no prefs file hears the start sound, sees no title object, and is
        // offered Clicky's tour with NO on button 0 and YES on button 1.
        Play p = new Play();
        Saw(p, "[sound] start game");
        Assert.NotNull(p.Find<LevelsScript>("LevelManager"));
        Assert.DoesNotContain("titleObject=", p.Screen);
        Assert.Equal("HI, I AM CLICKY. WANT A QUICK TOUR?", p.Text("Clicky speech"));
        Assert.Contains("0[NO] 1[YES]", p.Screen);
    }

    [Fact]
    public void J2_FirstMeetingAndTutorial()
    {
        Play p = new Play();
        // A tutorial arrow is shown when its alpha is 1 and hidden when it is 0.
        float Arrow(int n) => p.Find<Image>("step" + n + "Arrow").color.a;
        // Each "tap 1" answers yes and moves the tour on by one speech line.
        p.Do("tap 1");
        Assert.Equal("EVERY LEVEL HAS A GOAL AND A FEW MOVES.", p.Text("Clicky speech"));
        p.Do("tap 1");
        Assert.Equal("THE GOAL IS THE NUMBER YOU MUST REACH.", p.Text("Clicky speech"));
        Assert.Contains("tutorialPanel", p.Screen);
        Assert.Equal((1f, 0f), (Arrow(1), Arrow(2)));
        p.Do("tap 1");
        Assert.Equal("TAP MY BUTTONS TO GET THERE BEFORE YOUR MOVES RUN OUT.", p.Text("Clicky speech"));
        Assert.Equal((0f, 1f), (Arrow(1), Arrow(2)));
        p.Do("tap 1");
        // After the last line the panel closes and level 1 is set up with goal 4, and button 0
        // shows + 2.
        Assert.DoesNotContain("tutorialPanel", p.Screen);
        Assert.Equal("LEVEL: 1", p.Text("levelText"));
        Assert.Equal("GOAL: 4", p.Text("targetText"));
        Assert.Equal("+ 2", p.Label(0));

        // Declining the tour with "tap 0" still shows the goal explanation with arrow 1, so it
        // does not skip the tutorial.
        p = new Play();
        p.Do("tap 0");
        Assert.Equal("THE GOAL IS THE NUMBER YOU MUST REACH.", p.Text("Clicky speech"));
        Assert.Equal(1f, Arrow(1));
    }

    [Fact]
    public void J3_ReturningPlayer()
    {
        Play first = Play.OnLevel(4, hints: 7, language: SystemLanguage.French);
        // In settings, 5 then 7 sign in to Google Play and 4 flips the English toggle. 5 closes
        // the panel, and 3, 0, 1 solve level 4 as in J4, so the save holds level 5, the sign-in
        // and 7 hints.
        first.Do("tap 5", "tap 7", "tap 4", "tap 5", "tap 3", "tap 0", "tap 1");
        var saved = Saved(first);
        // Forcing mutesound on in the reused save lets the relaunch check that no tap makes a
        // sound line.
        saved["mutesound"] = 1;
        Play p = new Play(saved, SystemLanguage.French);
        Assert.Equal("NIVEAU: 5", p.Text("levelText"));
        Assert.Equal("7", p.Text("Button 7 hint count"));
        Assert.Equal("googleplayGreenSprite", Sprite(p, "googleplayImage"));
        p.Do("tap 1", "tap 0");
        Assert.Equal(0, p.Count("[sound]"));
    }

    [Fact]
    public void J4_PlayALevel()
    {
        // level; labels of buttons 0-4; taps (h: hold 3 to store); display/moves after each
        string[] rows = {
            "1;+ 2||||;00;2/1,WIN/0",
            "3;- 4|/ 2|||;101;10/2,6/1,WIN/0",
            "4;+ 1|3||<<|;301;4/2,5/1,WIN/0",
            "5;+ 1|x 2|- 2|x<sup>2</sup>|+/-;10342;2/4,3/3,9/2,-9/1,WIN/0",
            "6;+ 1|- 2||x<sup>3</sup>|Reverse;0314;3/3,27/2,25/1,WIN/0",
            "7;+ 3||| 1 => 7|SUM;3403;27/3,9/2,12/1,WIN/0",
            "8;+ 5|||Shift >|< Shift;4003;231/3,236/2,241/1,WIN/0",
            "10;x 2|||Mirror|Inv10;403;6/2,12/1,WIN/0",
            "11;+ 4|1||Store|;0h13;5/2,5/2,51/1,WIN/0",
            "12;x 2|||[+] 2|For 1;3040;2/3,8/2,9/1,WIN/0",
            "13;+ 5|x 2||1 > A|;1031;8/3,13/2,M/1,WIN/0",
        };
        // Each row splits into the level, the five labels joined by "|", the tap string, and the
        // expected total/moves after each tap. In row 1, the first tap on + 2 takes the total from
        // 0 to 2 with 1 move left, and the second reaches the goal 4, shown as WIN with 0 moves.
        foreach (string[] f in rows.Select(r => r.Split(';')))
        {
            Play p = Play.OnLevel(int.Parse(f[0]));
            Assert.Equal("LEVEL: " + f[0], p.Text("levelText"));
            // An empty label is a button with no operation on that level.
            Assert.Equal(f[1], string.Join("|", Enumerable.Range(0, 5).Select(p.Label)));
            string[] want = f[3].Split(',');
            for (int i = 0; i < f[2].Length; i++)
            {
                // An 'h' holds button 3 for one second, which stores the total on the Store button
                // instead of spending a move (5/2 twice in row 11).
                p.Do(f[2][i] == 'h' ? "hold 3 1" : "tap " + f[2][i]);
                // The level number is prefixed to both sides so a failing row names itself;
                // Substring(7) drops "MOVES: " and leaves the count.
                Assert.Equal(f[0] + ":" + want[i], f[0] + ":" + p.Total + "/" + p.Text("numofTriesText").Substring(7));
            }
        }
    }

    [Fact]
    public void J5_WinAndNextLevel()
    {
        Play p = Play.OnLevel(2);
        p.Do("tap 0", "tap 1", "tap 0");
        Assert.Equal("WIN", p.Total);
        Assert.True(p.Reported("[sound] win"));
        // The next level is saved as soon as the level is won, before the continue tap.
        Assert.Equal(3, p.Pref("playerlevel"));
        // After the win, button 8 moves on to the next level; in J6 the same button restarts a
        // lost level.
        p.Do("wait 1", "tap 8");
        Assert.Equal("LEVEL: 3", p.Text("levelText"));
    }

    [Fact]
    public void J6_LoseAndRestart()
    {
        Play p = Play.OnLevel(3);
        // Level 3 starts at 20 with 3 moves and goal 3, so three taps on - 4 go 20 → 16 → 12 → 8
        // and lose.
        p.Do("tap 0", "tap 0", "tap 0");
        Saw(p, "[sound] lose");
        // Any of the three lose faces passes.
        Assert.Contains(Sprite(p, "Clicky face"), new[] { "crySprite", "sadSprite", "sadtearSprite" });
        // Restart puts back the start total, the full moves and the happy face.
        p.Do("tap 8");
        Assert.Equal("20", p.Total);
        Assert.Equal("MOVES: 3", p.Text("numofTriesText"));
        Assert.Equal("happySprite", Sprite(p, "Clicky face"));

        p = Play.OnLevel(11);
        // +4 from 1 gives 5, and the hold stores it on button 3; restart returns the label to
        // "Store".
        p.Do("tap 0", "hold 3 1");
        Assert.Equal("5", p.Label(3));
        p.Do("tap 8");
        Assert.Equal("Store", p.Label(3));

        p = Play.OnLevel(12);
        // [+] 2 raises button 0 from x 2 to x 4, and restart undoes it.
        p.Do("tap 3");
        Assert.Equal("x 4", p.Label(0));
        p.Do("tap 8");
        Assert.Equal("x 2", p.Label(0));
    }

    [Fact]
    public void J7_Error()
    {
        Play p = Play.OnLevel(6);
        // Level 6 starts at 2, so x³ three times goes 2 → 8 → 512 → 134217728, which is too long
        // for the display and shows ERROR.
        p.Do("tap 3", "tap 3", "tap 3");
        Assert.Equal("ERROR", p.Total);
        // While ERROR shows, a tap changes nothing and spends no move; restart brings back the
        // start total 2.
        p.Do("tap 0");
        Assert.Equal("ERROR", p.Total);
        Assert.Equal("MOVES: 1", p.Text("numofTriesText"));
        p.Do("tap 8");
        Assert.Equal("2", p.Total);

        p = Play.OnLevel(3);
        // / 2 from 20 goes 10, 5, 2.5, and the tap after the fraction shows ERROR.
        p.Do("tap 1", "tap 1", "tap 1", "tap 1");
        Assert.Equal("ERROR", p.Total);
    }

    [Fact]
    public void J8_Portals()
    {
        Play p = Play.OnLevel(9);
        // The Screen dump lists level 9's portal slots; each "wait 1" lets the fold finish before
        // the total or the saved level is read.
        Assert.Contains("portals: bottom 2, top 5", p.Screen);
        p.Do("tap 0");
        Assert.Equal("957", p.Total);
        p.Do("tap 1", "wait 1");
        Assert.Equal("587", p.Total);
        p.Do("tap 0", "wait 1");
        Assert.Equal(10, p.Pref("playerlevel"));
    }

    [Fact]
    public void J9_Hints()
    {
        // Removing hintbuttonpressed makes this a player who has never used hints, so button 7
        // starts highlighted.
        var firstTime = Play.Progress(5, ("playerhints", 2));
        firstTime.Remove("hintbuttonpressed");
        Play p = new Play(firstTime);
        Assert.Contains("highlight: button 7", p.Screen);
        Assert.Contains("(off)", p.Screen);
        // A hint spends one hint, numbers the next step of the solution on its button (button 1
        // gets "1") and moves the highlight there.
        p.Do("tap 7");
        Assert.Equal("1", p.Button(1).myHint.text);
        Assert.Contains("highlight: button 1", p.Screen);
        Assert.Equal("1", p.Text("Button 7 hint count"));
        // The second hint marks button 0 as step 2 and uses the last hint, so button 7 becomes BUY
        // HINTS! and then opens the store.
        p.Do("tap 1", "tap 7");
        Assert.Equal("2", p.Button(0).myHint.text);
        Assert.Equal(0, p.Pref("playerhints"));
        Assert.Equal("BUY HINTS!", p.Label(7));
        p.Do("tap 7");
        Assert.Contains("iapPanel", p.Screen);
    }

    [Fact]
    public void J10_DailyHint()
    {
        // A daily hint last taken yesterday makes button 6 offer DAILY HINT.
        var yesterday = Play.Progress(5, ("dailyhint", Yesterday));
        Play p = new Play(yesterday);
        Assert.Equal("DAILY HINT", p.Text("Button 6 hint title"));
        p.Do("tap 6");
        Assert.Contains("dailyhintPanel", p.Screen);
        // Accepting shows a rewarded ad, adds one hint (3 → 4), closes the panel and stamps today,
        // so a relaunch from the save shows button 6 blank.
        p.Do("send GameController yesToDailyHint");
        Saw(p, "[ads] rewarded ad shown");
        Assert.Equal(4, p.Pref("playerhints"));
        Assert.Equal("4", p.Text("Button 7 hint count"));
        Assert.DoesNotContain("dailyhintPanel", p.Screen);
        Assert.Equal(Today, PlayerPrefs.GetString("dailyhint"));
        p = new Play(Saved(p));
        Assert.Contains("6[ ]", p.Screen);

        p = new Play(yesterday);
        // Declining also stamps today and hides the offer, but hints stay at 3.
        p.Do("tap 6", "send GameController noToDailyHint");
        Assert.DoesNotContain("dailyhintPanel", p.Screen);
        Assert.Contains("6[ ]", p.Screen);
        Assert.Equal(3, p.Pref("playerhints"));
        Assert.Equal(Today, PlayerPrefs.GetString("dailyhint"));
    }

    [Fact]
    public void J11_SettingsPanel()
    {
        Play p = Play.OnLevel(4);
        // +1 takes 47 to 48, then 5 pauses; the settings panel reuses the keypad, with 3 as +, 6
        // as - and 2 as BUY HINTS!.
        p.Do("tap 0", "tap 5");
        Assert.Contains("pausedText: PAUSED", p.Screen);
        Assert.Equal("4", p.Text("levelSelectLevelText"));
        Assert.Equal("+|-|BUY HINTS!", p.Label(3) + "|" + p.Label(6) + "|" + p.Label(2));
        p.Do("tap 5");
        Assert.DoesNotContain("PAUSED", p.Screen);
        Assert.Equal("48", p.Total);
        // + stops at the highest level reached (4), holding - for a second goes down to 1, and
        // then + and closing the panel start level 2.
        p.Do("tap 5", "tap 3");
        Assert.Equal("4", p.Text("levelSelectLevelText"));
        p.Do("hold 6 1");
        Assert.Equal("1", p.Text("levelSelectLevelText"));
        p.Do("tap 3", "tap 5");
        Assert.Equal("LEVEL: 2", p.Text("levelText"));
    }

    [Fact]
    public void J12_BuyHints()
    {
        Play p = Play.OnLevel(5);
        p.Do("tap 5", "tap 2");
        Assert.Contains("iapPanel", p.Screen);
        // Reads the hints, price and remove-ads texts of store pack i, joined by "/"; pack 0 has
        // an empty remove-ads text.
        string Pack(int i) => string.Join("/", new[] { " hints", " price", " remove ads" }.Select(k => p.Text("pack " + i + k)));
        Assert.Equal("5 hints/$0.99/", Pack(0));
        Assert.Equal("15 hints/$2.99/+ remove ads", Pack(1));
        // With PayForTests off the purchase is declined and hints stay at 3.
        p.Do("send IAPManager buyHints 0");
        Saw(p, "[store] purchase hints_5: declined");
        Assert.Equal(3, p.Pref("playerhints"));
        // The Play constructor resets this static to false, so turning it on here affects only
        // this launch. Pack 1 then adds 15 hints (3 → 18) and sets boughtenoughtocancelad, which
        // removes the banner.
        UnityEngine.Purchasing.StandInStore.PayForTests = true;
        p.Do("send IAPManager buyHints 1");
        Assert.Equal(18, p.Pref("playerhints"));
        Assert.Equal(1, p.Pref("boughtenoughtocancelad"));
        Saw(p, "[ads] banner removed", "[analytics] Unity hintsBought");
        Assert.DoesNotContain("iapPanel", p.Screen);
    }

    [Fact]
    public void J13_Ads()
    {
        // In a debug build key N skips a level. Interstitial counts accumulate over the session:
        // none after two skips, one after six, two after nine.
        Play p = Play.OnLevel(3, debug: true);
        Saw(p, "[ads] banner shown");
        p.Do("key N", "key N");
        Assert.Equal(0, p.Count("[ads] interstitial shown"));
        p.Do("key N", "key N", "key N", "key N");
        Assert.Equal(1, p.Count("[ads] interstitial shown"));
        p.Do("key N", "key N", "key N");
        Assert.Equal(2, p.Count("[ads] interstitial shown"));

        p = Play.OnLevel(15);
        // Winning level 15 removes the banner.
        p.Do("tap 0", "tap 3", "tap 1", "wait 1");
        Saw(p, "[ads] banner removed");

        p = new Play(Play.Progress(3, ("boughtenoughtocancelad", 1)), debug: true);
        // A save with boughtenoughtocancelad set produces no ad line at all, even across seven
        // skips.
        p.Do("key N", "key N", "key N", "key N", "key N", "key N", "key N");
        Assert.Equal(0, p.Count("[ads] "));
    }

    [Fact]
    public void J14_RateMe()
    {
        Play p = Play.OnLevel(3);
        // Winning level 3 with 1, 0, 1 brings up the rate-me panel once the win finishes.
        p.Do("tap 1", "tap 0", "tap 1", "wait 1");
        Assert.Contains("ratemePanel", p.Screen);
        p.Do("send SocialMgr rateMe");
        Saw(p, "[app] open URL https://play.google.com/store/apps/details?id=com.clicky.calculator", "[analytics] Unity acceptedRateMe");
        Assert.Equal(1, p.Pref("hasrated"));
        Assert.DoesNotContain("ratemePanel", p.Screen);

        p = Play.OnLevel(3);
        // After a rejection, triggering the panel again from UIManager no longer shows it.
        p.Do("tap 1", "tap 0", "tap 1", "wait 1", "send SocialMgr rejectRateMe", "send UIManager triggerRateMePanel true");
        Saw(p, "[analytics] Unity rejectedRateMe");
        Assert.DoesNotContain("ratemePanel", p.Screen);

        // A saved hasrated keeps the panel from appearing after a win.
        p = new Play(Play.Progress(3, ("hasrated", 1)));
        p.Do("tap 1", "tap 0", "tap 1", "wait 1");
        Assert.DoesNotContain("ratemePanel", p.Screen);
    }

    [Fact]
    public void J15_GooglePlay()
    {
        Play p = Play.OnLevel(5);
        Assert.Equal("googleplayGraySprite", Sprite(p, "googleplayImage"));
        // Settings button 7 signs in; with the panel still open, button 0 opens the achievements
        // screen.
        p.Do("tap 5", "tap 7");
        Saw(p, "[social] signed in to Google Play");
        Assert.Equal("googleplayGreenSprite", Sprite(p, "googleplayImage"));
        Assert.Equal(1, p.Pref("googleplayloggedin"));
        p.Do("tap 0");
        Saw(p, "[social] achievements screen");
        // 5 closes settings, and 1, 0, 3, 4, 2 win level 5 as in J4, which unlocks an achievement
        // and posts a best score of 6.
        p.Do("tap 5", "tap 1", "tap 0", "tap 3", "tap 4", "tap 2");
        Saw(p, "[social] achievement unlocked: CgkI7b2W3rQZEAIQAQ", "[social] leaderboard CgkI7b2W3rQZEAIQBg: new best score 6");
        // After moving on and reopening settings, button 8 opens the leaderboard with that best; 7
        // then signs out.
        p.Do("wait 1", "tap 8", "tap 5", "tap 8");
        Saw(p, "[social] leaderboard screen: CgkI7b2W3rQZEAIQBg best 6");
        p.Do("tap 7");
        Saw(p, "[social] signed out of Google Play");
        Assert.Equal("googleplayGraySprite", Sprite(p, "googleplayImage"));
        Assert.Equal(0, p.Pref("googleplayloggedin"));
    }

    [Fact]
    public void J16_Analytics()
    {
        Play p = Play.OnLevel(1);
        // Level 1 is won with two taps. After next, one tap on level 2 is followed by a restart,
        // which logs levelRestarted for level 2.
        p.Do("tap 0", "tap 0", "wait 1", "tap 8", "tap 1", "tap 8");
        // The regex allows a one-digit secondsTaken and zero retries for level 1.
        Assert.Matches("Level=1,retries=0,secondsTaken=[0-9]\"", Engine.Log.Find(l => l.StartsWith("[analytics] Unity levelCompleted {\"Data\":\"Level=1")));
        Saw(p, "[analytics] Unity levelRestarted {\"level\":2}");
        // Winning level 2 carries retries=1 from the restart and also reports level events to
        // Facebook and Tune.
        p.Do("tap 0", "tap 1", "tap 0");
        Assert.Matches("Level=2,retries=1,secondsTaken=[0-9]\"", Engine.Log.Find(l => l.StartsWith("[analytics] Unity levelCompleted {\"Data\":\"Level=2")));
        Saw(p, "[analytics] Facebook fb_mobile_level_achieved", "[analytics] Tune level_achieved level=2");
        // Pause and focus loss each report gameQuitOrPaused, and the back key on the game screen
        // adds a third.
        p.Do("send AnalyticsManager OnApplicationPause true", "send AnalyticsManager OnApplicationFocus false");
        Assert.Equal(2, p.Count("[analytics] Unity gameQuitOrPaused"));
        p.Do("key Escape");
        Assert.Equal(3, p.Count("[analytics] Unity gameQuitOrPaused"));
    }

    [Fact]
    public void J17_Languages()
    {
        // On a French device, settings button 4 flips the English toggle to gray and saves
        // showenglish 0, and the texts show in French.
        Play p = Play.OnLevel(6, language: SystemLanguage.French);
        p.Do("tap 5");
        Assert.Equal("englangGreenSprite", p.Button(4).myLangImage.sprite.name);
        p.Do("tap 4");
        Assert.Equal("NIVEAU: 6", p.Text("levelText"));
        Assert.Equal("englangGraySprite", p.Button(4).myLangImage.sprite.name);
        Assert.Equal(0, p.Pref("showenglish"));

        // A saved showenglish 0 launches in French, with the French font and the moves count on
        // its own line.
        p = new Play(Play.Progress(6, ("showenglish", 0)), SystemLanguage.French);
        Assert.Equal("NIVEAU: 6", p.Text("levelText"));
        Assert.Equal("COUPS:\n4", p.Text("numofTriesText"));
        Assert.Equal("French font", p.Find<TMP_Text>("levelText").font.name);

        // On an English device the settings panel has no language toggle.
        p = Play.OnLevel(6);
        p.Do("tap 5");
        Assert.DoesNotContain("englang", p.Screen);
    }

    [Fact]
    public void J18_Finale()
    {
        Play p = Play.OnLevel(15);
        // Winning level 15 and continuing starts the finale; two yes taps take a snapshot, remove
        // MainCanvas and show the control room.
        p.Do("tap 0", "tap 3", "tap 1", "wait 1", "tap 8");
        Assert.Equal("YOU DID IT. EVERY NUMBER IS IN PLACE.", p.Text("Clicky speech"));
        p.Do("tap 1", "tap 1");
        Saw(p, "[sound] snapshot");
        Assert.Null(GameObject.Find("MainCanvas"));
        Assert.Contains("controlRoom", p.Screen);
        // The waits move the finale on: the final screen appears after 14 seconds, and the cough,
        // blackout and whistle sounds play within the next 22.
        p.Do("wait 14");
        Assert.Contains("finalScreen", p.Screen);
        p.Do("wait 22");
        Saw(p, "[sound] cough", "[sound] blackout", "[sound] whistle");
        // ReloadGame relaunches, giving a second start sound, and the player lands on level 15
        // again.
        p.Do("send FinaleManager ReloadGame", "wait 3");
        Assert.Equal(2, p.Count("[sound] start game"));
        Assert.Equal("LEVEL: 15", p.Text("levelText"));
    }

    [Fact]
    public void J19_Sound()
    {
        Play p = Play.OnLevel(2);
        p.Do("tap 0");
        Saw(p, "[sound] click down");
        p.Do("tap 1", "tap 0");
        Saw(p, "[sound] win");

        p = new Play(Play.Progress(2, ("mutesound", 1)));
        // A saved mutesound 1 silences every sound line, the win included.
        p.Do("tap 0", "tap 1", "tap 0");
        Assert.Equal(0, p.Count("[sound]"));
    }

    [Fact]
    public void J20_SolarPanel()
    {
        Play p = Play.OnLevel(2);
        // Covering dims the display below full alpha and shows sparkle eyes; uncovering and one
        // second restore full alpha and the happy face.
        p.Do("cover");
        Assert.True(p.Find<TMP_Text>("currentSumText").color.a < 1f);
        Assert.Equal("sparkleeyesSprite", Sprite(p, "Clicky face"));
        p.Do("uncover", "wait 1");
        Assert.Equal(1f, p.Find<TMP_Text>("currentSumText").color.a);
        Assert.Equal("happySprite", Sprite(p, "Clicky face"));
    }

    [Fact]
    public void J21_Glint()
    {
        Play p = Play.OnLevel(2);
        // The sign of the tilt sets the glint's direction; after each wait it sits at the opposite
        // edge, x -484 or x 484.
        p.Do("tilt 1", "wait 60");
        Assert.Contains("glint: x -484", p.Screen);
        p.Do("tilt -1", "wait 120");
        Assert.Contains("glint: x 484", p.Screen);
    }

    [Fact]
    public void J22_BackKey()
    {
        Play p = Play.OnLevel(5, hints: 0);
        // With 0 hints, button 7 opens the store.
        p.Do("tap 7");
        Assert.Contains("iapPanel", p.Screen);
        // Escape closes the top panel first (the store, then settings) and quits only from the
        // bare game screen.
        p.Do("key Escape");
        Assert.DoesNotContain("iapPanel", p.Screen);
        p.Do("tap 5", "key Escape");
        Assert.DoesNotContain("settings", p.Screen);
        Assert.False(p.Reported("[app] quit"));
        p.Do("key Escape");
        Saw(p, "[app] quit");
    }

    [Fact]
    public void J23_DebugKeysAndReset()
    {
        Play p = new Play(Play.Progress(2, ("dailyhint", Yesterday)), debug: true);
        // In a debug build key N skips a level, and touches 3 then 0 skip another.
        p.Do("key N");
        Assert.Equal("LEVEL: 3", p.Text("levelText"));
        p.Do("touches 3", "touches 0");
        Assert.Equal("LEVEL: 4", p.Text("levelText"));
        // After key R the saved dailyhint date is today.
        p.Do("key R");
        Assert.Equal(Today, PlayerPrefs.GetString("dailyhint"));
        // hardReset sets playerlevel to 1 and relaunches within three seconds, giving a second
        // start sound.
        p.Do("send Player hardReset");
        Assert.Equal(1, p.Pref("playerlevel"));
        p.Do("wait 3");
        Assert.Equal(2, p.Count("[sound] start game"));

        // A launch from the file written after the reset opens level 15, where button 0 takes the
        // total to 24.
        p = new Play(Saved(p));
        Assert.Equal("LEVEL: 15", p.Text("levelText"));
        p.Do("tap 0");
        Assert.Equal("24", p.Total);
    }

    [Fact]
    public void J24_LevelDataTools()
    {
        Play p = Play.OnLevel(2);
        // LevelManager messages: sortThisList orders levels by levelID, trimStrings trims
        // operation strings, and LevelNumberPlusOne renumbers each level as its index + 1 (index 3
        // → 4).
        var levels = p.Find<LevelsScript>("LevelManager");
        (levels.allLevels[0], levels.allLevels[1]) = (levels.allLevels[1], levels.allLevels[0]);
        p.Do("send LevelManager sortThisList");
        Assert.Equal(Enumerable.Range(1, 15), levels.allLevels.Select(l => l.levelID));
        levels.allLevels[0].allOperations[0].thisString = " 2 ";
        p.Do("send LevelManager trimStrings");
        Assert.Equal("2", levels.allLevels[0].allOperations[0].thisString);
        levels.allLevels[3].levelID = 40;
        p.Do("send LevelManager LevelNumberPlusOne");
        Assert.Equal(4, levels.allLevels[3].levelID);
        var loc = p.Find<LocalizeScript>("TextManager");
        // The line "2: DOEL" in inputTexts[1] lands in allNewSentances[1].allTranslations[1].
        loc.inputTexts = new[] { null, new TextAsset { text = "1: NIVO\n2: DOEL" } };
        p.Do("send TextManager FillLanguage");
        Assert.Equal("DOEL", loc.allNewSentances[1].allTranslations[1].thisText);
    }

    [Fact]
    public void J25_DisplayCallsFromSceneEvents()
    {
        // initMe flashes 888888 on the display, then shows total 0 and goal 0.
        Play p = Play.OnLevel(6);
        var seen = Watch.Display();
        p.Do("send UIManager initMe");
        Assert.Contains("888888", seen);
        Assert.Equal("0", p.Total);
        Assert.Equal("GOAL: 0", p.Text("targetText"));
        // clickySpeak shows the words one after another, after other texts. clickyMoveSpeak
        // scrolls the text with "_" as a space through a six-character window ("ELLO T"). Both
        // leave the total at 0.
        p.Do("send AnimationController clickySpeak HELLO THERE", "wait 2");
        Assert.True(seen.IndexOf("HELLO") < seen.IndexOf("THERE") && seen.IndexOf("HELLO") > 0);
        Assert.Equal("0", p.Total);
        p.Do("send AnimationController clickyMoveSpeak HELLO_THERE", "wait 2");
        Assert.True(seen.IndexOf("ELLO T") < seen.IndexOf(" THERE") && seen.Contains("ELLO T"));
        p.Do("send AnimationController clickyMoveSpeak HI", "wait 1");
        Assert.Equal("0", p.Total);
        p.Do("send UIManager updateStartButtonText GO");
        Assert.Equal("GO", p.Text("startButtonText"));

        // Reads the three visible hint-strip buttons. updateHintsText sets entry 0, and
        // showNextHints and showPrevHints page the strip one entry at a time.
        string Strip() => string.Join(",", Enumerable.Range(1, 3).Select(i => p.Text("hintButton " + i + " text")));
        p.Do("send UIManager updateHintsText 0 \"+ 2\"");
        Assert.Equal("+ 2", p.Text("hintButton 1 text"));
        p.Do("send UIManager showNextHints", "send UIManager showNextHints", "send UIManager showNextHints");
        Assert.Equal("x<sup>3</sup>,-2,Reverse", Strip());
        p.Do("send UIManager showPrevHints");
        Assert.Equal("+1,x<sup>3</sup>,-2", Strip());
    }
}
