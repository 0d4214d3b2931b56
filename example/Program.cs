using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Plays the Unity player's part: registers the four scenes, loads Scene1, then reads commands from
/// standard input, one a line, runs their frames and prints the loaded scene and the controls the
/// GUI drew in the last frame.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string prefs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".robot-city.prefs");
        string kongregate = null;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--prefs") prefs = args[i + 1];
            else if (args[i] == "--kongregate") kongregate = args[i + 1];
        }
        Start(prefs, kongregate == null ? null : new KongregatePage(kongregate, Console.Out));
        Show();
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            try { Run(line.Trim()); }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("? " + e.Message);
            }
            Show();
        }
        return 0;
    }

    static KongregatePage page;

    /// <summary>The player's start: a fresh engine, the scenes, the page if any, Scene1 and its first frame.</summary>
    public static void Start(string prefsFile, KongregatePage kongregatePage)
    {
        Host.Reset(prefsFile);
        page = kongregatePage;
        if (page != null) Host.Page = page.Receive;
        Scenes.Register();
        Host.LoadLevel("Scene1");
        Host.Step();
    }

    /// <summary>One command: click, drag, hold, type, mouse, wait, escape. The page answers first, as a browser does between frames.</summary>
    public static void Run(string line)
    {
        page?.Answer();
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        string rest = line.Substring(words[0].Length).Trim();
        switch (words[0])
        {
            case "click":
                if (words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
                    && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
                    Host.Click(x, y);
                else Host.Click(rest);
                Host.Step(2);
                break;
            case "drag":
                Host.Drag(Number(words[1]), Number(words[2]), Number(words[3]), Number(words[4]));
                Host.Step(2);
                break;
            case "hold":
                Host.Hold(rest.Substring(words[1].Length).Trim(), (int)Number(words[1]));
                Host.Step();
                break;
            case "type":
                Host.Type(rest.Length > 0 ? rest[0] : ' ');
                Host.Step();
                break;
            case "mouse":
                Host.MoveMouse(Number(words[1]), Number(words[2]), (int)Number(words[3]));
                break;
            case "wait":
                Host.Step((int)Number(words[1]));
                break;
            case "escape":
                Host.Hold("escape", 1);
                Host.Step(7);
                break;
            default:
                throw new ArgumentException("unknown command " + words[0] + " (click, drag, hold, type, mouse, wait, escape, quit)");
        }
    }

    static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

    static void Show()
    {
        Console.WriteLine("scene " + Application.loadedLevelName);
        Console.Write(Host.Describe());
        Console.WriteLine();
    }
}
