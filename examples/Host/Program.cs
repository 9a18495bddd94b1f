// Host example: what the engine does for a game, on the engine stand-in. It loads the first scene, runs frames at
// the fixed step, and plays the game from typed commands, one a line on standard input.
// Save folder: --save DIR, or the GAME_SAVE_DIR variable, else a folder in the user's local data.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

static class Program
{
    const string HELP = "commands: frames N | wait SECONDS | tap WIDGET [N] | drag WIDGET DX DY | touch FINGERS [DY]"
        + " | key Space|Escape|BackQuote | axis Vertical VALUE | accel X Y Z | type TEXT | click CAPTION | screen | quit";

    static int Main(string[] args)
    {
        // The --save argument overrides the variable; a trailing --save with no folder after it is
        // ignored, and an empty result falls back to local application data.
        string save = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
        int flag = Array.IndexOf(args, "--save");
        if (flag >= 0 && flag + 1 < args.Length)
            save = args[flag + 1];
        if (string.IsNullOrEmpty(save))
            save = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "jetpack-runner");

        Engine.Reset();
        Engine.SaveFolder = save;
        Engine.LoadScene("Boot");
        // Runs two seconds of frames before the first screen description is printed.
        Engine.Seconds(2);
        System.Console.WriteLine("Save folder: " + save);
        System.Console.WriteLine(HELP);
        System.Console.WriteLine(Engine.DescribeScreen());

        string line;
        // Ends on the quit command or at end of input.
        while (!Engine.QuitRequested && (line = System.Console.ReadLine()) != null)
        {
            // At most two parts: the command word and the untouched remainder, so "type hello
            // world" keeps "hello world" whole; blank lines and lines starting with # are skipped.
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
                continue;
            string rest = words.Length > 1 ? words[1] : "";
            System.Console.WriteLine("> " + line.Trim());
            // Run returns false for an unknown command, which reprints the help.
            if (!Run(words[0], rest))
                System.Console.WriteLine(HELP);
        }
        return 0;
    }

    static bool Run(string command, string rest)
    {
        string[] a = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (command)
        {
            case "frames": Engine.Frames(int.Parse(rest)); return true;
            case "wait": Engine.Seconds(Number(rest)); return true;
            // An omitted count passes 0, so "tap BtnPlay" calls Tap("BtnPlay", 0); one frame
            // follows each action so its effect shows before the next command.
            case "tap": Report(Engine.Tap(a[0], a.Length > 1 ? int.Parse(a[1]) : 0), rest); Engine.Frame(); return true;
            case "drag": Report(Engine.Drag(a[0], Number(a[1]), Number(a[2])), a[0]); Engine.Frame(); return true;
            // "touch 2 -3" passes the vector (0, -3); with no DY it passes null.
            case "touch": Engine.Touch(int.Parse(a[0]), a.Length > 1 ? new Vector2(0, Number(a[1])) : null); Engine.Frame(); return true;
            // Enum.Parse matches the KeyCode name with case, such as "Space".
            case "key": Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest)); Engine.Frame(); return true;
            // Axis and acceleration only set state, so no frame runs until a later command.
            case "axis": CrossPlatformInputManager.SetAxis(a[0], Number(a[1])); return true;
            case "accel": Engine.Acceleration = new Vector3(Number(a[0]), Number(a[1]), Number(a[2])); return true;
            case "type": Engine.TypeText(rest); Engine.Frame(); return true;
            case "click": Engine.ClickCaption(rest); Engine.Frame(); return true;
            case "screen": System.Console.WriteLine(Engine.DescribeScreen()); return true;
            case "quit": Engine.QuitRequested = true; return true;
        }
        return false;
    }

    static float Number(string text)
    {
        // Invariant culture, so "0.5" parses the same in every locale.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    static void Report(bool reached, string widget)
    {
        if (!reached)
            System.Console.WriteLine("(nothing named " + widget + " can be touched)");
    }
}
