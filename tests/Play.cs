using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// A fresh launch of the game through the host, with its own PlayerPrefs file, played by commands.
public sealed class Play
{
    /// <summary>
    /// Every launch gets its own PlayerPrefs file under a fresh GUID, so no test sees progress
    /// saved by another.
    /// </summary>
    public readonly string PrefsPath = Path.Combine(Path.GetTempPath(), "clicky-" + Guid.NewGuid().ToString("N") + ".json");

    /// Saved progress to start from (PlayerPrefs keys), or none for a new player.
    public Play(Dictionary<string, object> saved = null, SystemLanguage language = SystemLanguage.English, bool debug = false)
    {
        // Without saved progress no file is written, so the host starts from a path where no file
        // exists.
        if (saved != null) File.WriteAllText(PrefsPath, JsonConvert.SerializeObject(saved));
        // This flag is static and one test sets it to true, so it is reset before every launch,
        // ahead of Start.
        UnityEngine.Purchasing.StandInStore.PayForTests = false;
        // DebugBuild is static too and must be set before Start for the launch to pick it up.
        GameHost.DebugBuild = debug;
        GameHost.Start(PrefsPath, language, null);
    }

    /// A returning player's saved progress on level L (highest level L), the daily hint seen today, and more keys.
    public static Dictionary<string, object> Progress(int level, params (string, object)[] more)
    {
        var d = new Dictionary<string, object> { { "playerlevel", level }, { "playerhighestlevel", level }, { "playerhints", 3 },
            { "hintbuttonpressed", 1 }, { "dailyhint", DateTime.Today.ToShortDateString() } };
        // Extra keys override the defaults, so ("playerhints", 5) replaces the 3.
        foreach (var (k, v) in more) d[k] = v;
        return d;
    }

    public static Play OnLevel(int level, int hints = 3, SystemLanguage language = SystemLanguage.English, bool debug = false)
        => new Play(Progress(level, ("playerhints", hints)), language, debug);

    public Play Do(params string[] commands)
    {
        // A command that returns anything but null fails the test, and the commands after it are
        // not run.
        foreach (string c in commands) Assert.Null(GameHost.Do(c));
        return this;
    }

    /// The text a player sees on the object of that name.
    public string Text(string objectName) => GameObject.Find(objectName).GetComponent<TMP_Text>().text;

    public string Total => Text("currentSumText");
    public string Screen => GameHost.Screen();
    public T Find<T>(string objectName) => GameHost.Find<T>(objectName);
    public ButtonScript Button(int n) => GameHost.Manager.allButtons[n].GetComponent<ButtonScript>();
    public string Label(int n) => Button(n).myDisplayText.text;
    public int Pref(string key) => PlayerPrefs.GetInt(key);
    /// <summary>
    /// This matches a substring anywhere in the whole log, not just in the lines since the last
    /// command.
    /// </summary>
    public bool Reported(string line) => Engine.Log.Exists(l => l.Contains(line));
    public int Count(string line) => Engine.Log.FindAll(l => l.Contains(line)).Count;
}
