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
        WeaponStateController.unlocksChecked = false;
        WeaponStateController.activeWeapon = 2;
        Program.Start(prefs, page);
    }

    public void Dispose() { File.Delete(prefs); }

    protected static void Do(string command) { Program.Run(command); }

    protected static bool Shows(string text) { return Host.Controls.Exists(c => c.text == text); }

    protected static string Scene { get { return Application.loadedLevelName; } }

    /// <summary>Save slot 0 made and chosen, as the start menu does.</summary>
    protected static void UseSave0()
    {
        DataManager.makeSave(0);
        DataManager.CurrentSave = 0;
    }

    protected static int Saved(string key)
    {
        int value;
        DataManager.get(key, out value);
        return value;
    }
}
