// The start: loads scene 0 as the phone does, then plays the commands typed on standard input.
// Settings: --prefs FILE (PlayerPrefs), --language NAME (the phone's language), --verbose (Debug.Log),
// --debug (the scene's isDebug boxes ticked: debug keys and all levels open), --step SECONDS (game time each command runs on).
using System;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        string prefs = "player.prefs";
        SystemLanguage language = SystemLanguage.English;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--prefs") prefs = args[++i];
            else if (args[i] == "--language") language = Enum.Parse<SystemLanguage>(args[++i], true);
            else if (args[i] == "--verbose") Engine.Verbose = true;
            else if (args[i] == "--debug") GameHost.DebugBuild = true;
            else if (args[i] == "--step") GameHost.StepSeconds = float.Parse(args[++i], System.Globalization.CultureInfo.InvariantCulture);
        }

        GameHost.Start(prefs, language, Console.WriteLine);
        Console.Write(GameHost.Screen());
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
            Console.WriteLine("> " + line.Trim());
            string error = GameHost.Do(line);
            if (error != null) Console.WriteLine(error);
            else if (!Engine.QuitRequested) Console.Write(GameHost.Screen());
        }
        return 0;
    }
}
