/*
 * Checks single game rules and their edge cases. Most cases force a returning player's total to a
 * chosen start in both LevelsScript.currSumTotal and the display text. After one tap or a short
 * run of taps, they compare the display with the float total, so the view and the model must
 * agree. Further facts cover Store holds, hint numbering and cost, when the daily hint is due,
 * interstitial spacing, store grants, retry counting for a level chosen in settings, and language
 * fallback. Dispose fails any case that logged an exception.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RuleTests : IDisposable
{
    public void Dispose() => Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Exception"));

    /// A returning player on the level, its total set to start as a run of taps would have left it.
    static Play At(int level, float start)
    {
        Play p = Play.OnLevel(level);
        // Both the model total and the display are set, since the tests compare the two; the
        // half-second wait runs before the first tap.
        p.Find<LevelsScript>("LevelManager").currSumTotal = start;
        p.Find<UIScript>("UIManager").updateSumTotalText(start);
        return p.Do("wait 0.5");
    }

    static Play Saved(int level, SystemLanguage language = SystemLanguage.English, params (string, object)[] extra)
        => new Play(Play.Progress(level, extra), language);

    float Sum(Play p) => p.Find<LevelsScript>("LevelManager").currSumTotal;

    [Theory]
    [InlineData(1, -5, 0, "-3")]      // + 2
    [InlineData(3, -3, 0, "-7")]      // - 4
    [InlineData(2, -4, 1, "-12")]     // x 3
    [InlineData(3, -20, 1, "-10")]    // / 2
    [InlineData(5, -3, 3, "9")]       // x²
    [InlineData(5, -7, 4, "7")]       // +/-
    [InlineData(6, -2, 3, "-8")]      // x³
    [InlineData(4, -5, 3, "0")]       // << leaves no lone minus
    [InlineData(4, 7, 3, "0")]        // << of a single digit
    [InlineData(6, -12, 4, "-21")]    // Reverse
    [InlineData(4, -5, 1, "-53")]     // append 3
    [InlineData(7, -123, 4, "-6")]    // SUM
    [InlineData(8, -123, 3, "-312")]  // Shift >
    [InlineData(8, -123, 4, "-231")]  // < Shift
    [InlineData(10, -307, 4, "-703")] // Inv10
    [InlineData(12, -18, 4, "-29")]   // For 1
    public void OperatorAppliesToTheTotal(int level, float start, int button, string total)
    {
        // For example, level 1's + 2 from -5 gives -3.
        Play p = At(level, start);
        string moves = p.Text("numofTriesText");
        p.Do("tap " + button);
        Assert.Equal(total, p.Total);
        Assert.Equal(float.Parse(total), Sum(p));
        // A changed moves text shows that each of these operators spent a move.
        Assert.NotEqual(moves, p.Text("numofTriesText"));
    }

    [Theory]
    [InlineData(7, -121, "-727", "MOVES: 3")]  // 1 => 7, every 1
    [InlineData(7, 23, "23", "MOVES: 4")]      // nothing to convert: no move spent
    [InlineData(10, -12, "-1221", "MOVES: 2")] // Mirror copies the digits after the minus
    public void AnimatedOperatorsEndOnTheirTotal(int level, float start, string total, string moves)
    {
        // Button 3 is animated, so two seconds let it end; button 0 must no longer be suspended.
        // When nothing converts (23 has no 1), no move is spent.
        Play p = At(level, start).Do("tap 3", "wait 2");
        Assert.Equal(total, p.Total);
        Assert.Equal(float.Parse(total), Sum(p));
        Assert.Equal(moves, p.Text("numofTriesText"));
        Assert.False(p.Button(0).isSuspended);
    }

    [Fact]
    public void StoreTappedEmptyDoesNothingShortHoldAppends()
    {
        // A tap on an empty Store keeps the move. A one-second hold stores the total 1, and a
        // 0.3-second hold then acts as a tap, appending 1 → 11 for one move.
        Play p = Play.OnLevel(11).Do("tap 3");
        Assert.Equal("1", p.Total);
        Assert.Equal("MOVES: 3", p.Text("numofTriesText"));
        Assert.Equal("Store", p.Label(3));
        p.Do("hold 3 1", "hold 3 0.3");
        Assert.Equal("1", p.Label(3));
        Assert.Equal("11", p.Total);
        Assert.Equal("MOVES: 2", p.Text("numofTriesText"));
    }

    [Fact]
    public void ButtonEffectRaisesOnlyNumberedButtonsAndClrUndoesIt()
    {
        // Two taps on [+] 2 raise x 2 to x 6 but leave For 1 unchanged, and the total stays 2.
        // After restart, button 0 is x 2 again, so 2 → 4.
        Play p = Play.OnLevel(12).Do("tap 3", "tap 3");
        Assert.Equal("x 6|For 1", p.Label(0) + "|" + p.Label(4));
        Assert.Equal("2", p.Total);
        p.Do("tap 8", "tap 0");
        Assert.Equal("4", p.Total);
    }

    [Theory]
    [InlineData(10, "J")] // the tenth letter
    [InlineData(0, "0")]  // no letter for 0: left as it is
    public void ConvertToLettersShowsTheTotalsLetter(float start, string shown)
    {
        Play p = At(13, start).Do("tap 3");
        Assert.Equal(shown, p.Total);
    }

    [Theory]
    [InlineData(4, 99999, "999993", "999994")] // six characters: still a number
    [InlineData(4, -99999, "ERROR", "ERROR")]  // seven with the minus: ERROR
    [InlineData(3, 5, "2.5", "ERROR")]         // a fraction: the next tap shows ERROR
    public void ErrorOnOverflowAndFractionsFreezesTheTotal(int level, float start, string first, string second)
    {
        // Button 1 appends 3 on level 4 and halves on level 3; button 0 adds 1 or subtracts 4.
        Play p = At(level, start).Do("tap 1");
        Assert.Equal(first, p.Total);
        // Captured before the ERROR tap, so the asserts that follow show a frozen total and moves.
        float total = Sum(p);
        string moves = p.Text("numofTriesText");
        p.Do("tap 0");
        Assert.Equal(second, p.Total);
        if (second != "ERROR") return;
        p.Do("tap 1");
        Assert.Equal("ERROR", p.Total);
        Assert.Equal(total, Sum(p));
        Assert.Equal(moves, p.Text("numofTriesText"));
    }

    [Theory]
    [InlineData(9, 999, "1", "8")]    // 9998: the carry runs to the front, 1007 folds again
    [InlineData(14, 95, "01", "528")] // 957 x11 = 10527 folds to 1527, then to 528
    [InlineData(15, 19, "03", "444")] // 24 mirrored to 2442, folded when the mirror ends
    public void PortalsFoldTheDigits(int level, float start, string taps, string total)
    {
        Play p = At(level, start);
        foreach (char b in taps) p.Do("tap " + b);
        // Two seconds let the folds finish before the total is read.
        p.Do("wait 2");
        Assert.Equal(total, p.Total);
        Assert.Equal(float.Parse(total), Sum(p));
        Assert.False(p.Button(0).isSuspended);
    }

    [Fact]
    public void HintsNumberTheStepsUntilNoneAreLeft()
    {
        // Level 8's solution is 4, 0, 0, 3, so hint 1 marks button 4 and hints 2 and 3 mark button
        // 0. The fourth hint finds none left and adds nothing to button 3.
        Play p = Play.OnLevel(8).Do("tap 7");
        Assert.Equal("1", p.Button(4).myHint.text);
        p.Do("tap 7", "tap 7");
        Assert.Equal("2,3", p.Button(0).myHint.text);
        Assert.Equal(0, p.Pref("playerhints"));
        p.Do("tap 7");
        Assert.Equal("", p.Button(3).myHint.text);
        Assert.Equal("2,3", p.Button(0).myHint.text);
    }

    [Fact]
    public void HintsPastTheLastStepCostNothing()
    {
        // Level 10's solution has three steps, so only three of the four hints cost one: 5 → 2.
        Play p = Play.OnLevel(10, hints: 5).Do("tap 7", "tap 7", "tap 7", "tap 7");
        Assert.Equal(2, p.Pref("playerhints"));
    }

    [Theory]
    [InlineData(4, -1, false)] // highest level 4: never
    [InlineData(5, -1, true)]  // last seen yesterday: due
    [InlineData(5, 0, false)]  // seen today
    public void DailyHintIsDueOnceADayFromLevelFive(int highest, int days, bool due)
    {
        Play p = Saved(highest, extra: ("dailyhint", DateTime.Today.AddDays(days).ToShortDateString()));
        Assert.Equal(due, p.Screen.Contains("6[DAILY HINT]"));
    }

    [Fact]
    public void DailyHintFirstCheckOnlyLoadsTheAd()
    {
        // When the daily hint is due, the first check loads the rewarded ad and returns true, and
        // the next returns false.
        Play p = Play.OnLevel(6);
        PlayerScript player = p.Find<PlayerScript>("Player");
        player.dailyDate = DateTime.Today.AddDays(-1).ToShortDateString();
        Assert.True(player.checkIfDailyAdSeen());
        Assert.NotNull(p.Find<AdScript>("AdManager").myRewardAd);
        Assert.False(player.checkIfDailyAdSeen());
    }

    [Fact]
    public void InterstitialEveryFourthLoadFromLevelThreeThenEveryThirdFromEight()
    {
        // A level counts as showing an ad when the interstitial count rises during its key N load.
        Play p = Play.OnLevel(1, debug: true);
        List<int> shown = new List<int>();
        for (int level = 2; level <= 15; level++)
        {
            int before = p.Count("[ads] interstitial shown");
            p.Do("key N");
            if (p.Count("[ads] interstitial shown") > before) shown.Add(level);
        }
        // From level 4, every fourth level until 8, then every third.
        Assert.Equal("4,8,11,14", string.Join(",", shown));
    }

    [Theory]
    [InlineData(false, 1, 0, "BUY HINTS!")] // unpaid: no hints, and ads stay
    [InlineData(true, 0, 5, "")]            // paid: hints back on button 7; this pack keeps ads
    public void StoreGrantsOnlyWhatWasPaid(bool paid, int pack, int hints, string label)
    {
        // PayForTests decides whether the purchase goes through; pack 0 grants 5 hints and keeps
        // ads.
        Play p = Play.OnLevel(5, hints: 0);
        UnityEngine.Purchasing.StandInStore.PayForTests = paid;
        p.Do("send IAPManager buyHints " + pack);
        Assert.Equal(hints, p.Pref("playerhints"));
        Assert.Equal(label, p.Label(7));
        Assert.Equal(0, p.Pref("boughtenoughtocancelad"));
        Assert.False(p.Reported("[ads] banner removed"));
    }

    [Fact]
    public void LevelChosenInSettingsStartsWithNoRetries()
    {
        Play p = Play.OnLevel(3);
        // Level 3 is restarted (8). Then settings lowers the level to 2 (6), closes, and 0, 1, 0
        // win level 2. The restart is logged for level 3, but level 2 completes with retries=0.
        p.Do("tap 8", "tap 5", "tap 6", "tap 5", "tap 0", "tap 1", "tap 0");
        Assert.True(p.Reported("[analytics] Unity levelRestarted {\"level\":3}"));
        Assert.Contains("Level=2,retries=0,", Engine.Log.Find(l => l.StartsWith("[analytics] Unity levelCompleted")));
    }

    [Theory]
    [InlineData(SystemLanguage.German, 0)] // not supported
    [InlineData(SystemLanguage.French, 1)] // English chosen
    public void LanguageFallsBackToEnglish(SystemLanguage language, int showEnglish)
    {
        // German has no translation and French with showenglish 1 picks English, so both show
        // English; an unknown key comes back unchanged.
        Play p = Saved(2, language, extra: ("showenglish", showEnglish));
        Assert.Equal("LEVEL: 2", p.Text("levelText"));
        Assert.Equal("MOVES: 3", p.Text("numofTriesText"));
        Assert.Equal("no such words", p.Find<LocalizeScript>("TextManager").getLocalizedString("no such words"));
    }
}
