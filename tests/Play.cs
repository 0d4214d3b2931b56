using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example program's player on a fresh preferences file and drives it through the
/// engine stand-in's host side, as a person at the example's prompt would.
/// </summary>
public abstract class Play : IDisposable
{
    protected readonly string prefs = Path.GetTempFileName();

    protected Play(KongregatePage page = null)
    {
        UnityEngine.Random.seed = 7;
        DataManager.CurrentSave = -1;
        Program.Start(prefs, page);
    }

    public void Dispose() { File.Delete(prefs); }

    protected static void Do(string command) { Program.Run(command); }

    protected static bool Shows(string text) { return Host.Controls.Exists(c => c.text == text); }

    protected static string Scene { get { return Application.loadedLevelName; } }

    /// <summary>Makes slot 0 from the start menu and plays the story into the game scene.</summary>
    protected static void NewGame()
    {
        Do("click Play");
        Do("click New Save 0");
        for (int i = 0; i < 4; i++) Do("click Next");
        Do("click Play");
        Do("wait 10");
    }

    protected static int Saved(string key)
    {
        int value;
        DataManager.get(key, out value);
        return value;
    }
}
