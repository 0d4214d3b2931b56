/*
 * Tests the game scene's menus by driving the running program through Play's commands. Game and
 * Load put save slot 0 into Scene2 and wait ten steps. Die writes fixed numbers into the HUD and
 * spawning statics, then chooses SUICIDE from the pause menu, so the death screen and the saved
 * stats can be checked against known values. Each fact reads shown labels through Shows, stored
 * values through Saved and engine statics such as Time.timeScale. The second class gives its Play
 * base a KongregatePage that writes to one shared StringWriter, so the submitted stats can be
 * compared line by line.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 5 to 7, 16 and 17: the game scene's start, pause menu, options, death screen and Kongregate stats.</summary>
public class MenuControllerJobs : Play
{
    /// <summary>
    /// The highest threat is saved before the level loads because the threat picker seen on entry
    /// depends on it: with 0 it stays hidden, and with 3 it offers the cells 0 to 3 (Job5).
    /// </summary>
    internal static void Game(int highestThreat)
    {
        UseSave0();
        DataManager.save(DataManager.HighestThreat, highestThreat);
        Load();
    }

    internal static void Load()
    {
        // Setting the slot here lets Load be called on its own, as Job7 does after Program.Start
        // and the Kongregate test does after UseSave0.
        DataManager.CurrentSave = 0;
        Host.LoadLevel("Scene2");
        Do("wait 10");
    }

    /// <summary>
    /// Call this only once the level is running: the values go straight into the statics that the
    /// death screen and the stat saving read. Escape opens the pause menu, which holds the SUICIDE
    /// button.
    /// </summary>
    internal static void Die(int kills, int buildings, int destruction, int threat)
    {
        GameHud.killCount = kills;
        GameHud.buildingCount = buildings;
        GameHud.destructionValue = destruction;
        EnemySpawning.threatLevel = threat;
        Do("escape");
        Do("click SUICIDE");
    }

    static int[] PoliceLevels()
    {
        // Returns the distinct police levels of all police present, or an empty array when none
        // have spawned, as while the threat picker is still open.
        return Object.FindObjectsOfType(typeof(CivilianPoliceAI)).Select(p => ((CivilianPoliceAI)p).policeLevel).Distinct().ToArray();
    }

    [Fact]
    public void Job5_GameStartAndThreatPicker()
    {
        Game(0);
        Assert.False(Shows("Threat Level"));
        Assert.Equal(new[] { 1 }, PoliceLevels());
        Assert.Equal(0, EnemySpawning.threatLevel);

        Game(3);
        Assert.True(Shows("Threat Level"));
        Assert.Empty(PoliceLevels());
        // The picker's cells in the row at y 350, joined in order, read "0123": one cell for each
        // threat from 0 up to the saved highest, 3.
        Assert.Equal("0123", string.Concat(Host.Controls.Where(c => c.kind == "cell" && c.rect.y == 350).Select(c => c.text)));
        Do("click 2");
        Do("click PLAY");
        Do("wait 10");
        Assert.False(Shows("Threat Level"));
        // After PLAY, time runs at normal speed and police spawn at the picked level, 2.
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(new[] { 2 }, PoliceLevels());
        Assert.Equal(2, EnemySpawning.threatLevel);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Job6_PauseMenu()
    {
        Game(0);
        Animation hero = GameObject.Find("bad robot").animation;
        AudioSource.PlayClipAtPoint(new AudioClip("bang", 10), Vector3.zero);
        AudioSource bang = GameObject.Find("One shot audio").GetComponent<AudioSource>();
        AudioSource done = new GameObject("click sound").AddComponent<AudioSource>();
        done.clip = new AudioClip("click", 0.2f);
        done.Play();
        // The click clip lasts 0.2 and the bang 10, so after this wait only the bang should still
        // be playing. That is why, on resume, the bang plays again while the click stays stopped.
        Do("wait 8");
        Do("escape");
        // Escape pauses the game: time stops, the hero's animation is disabled and its sound is
        // paused.
        Assert.Equal(0f, Time.timeScale);
        Assert.False(hero.enabled);
        Assert.False(bang.isPlaying);
        Do("click PLAY");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(hero.enabled);
        Assert.True(bang.isPlaying);
        Assert.False(done.isPlaying);
        Do("wait 6");
        Assert.False(Shows("OPTIONS"));

        Do("escape");
        Do("click OPTIONS");
        Assert.True(Shows("Options"));
        Do("click BACK");
        Do("click SUICIDE");
        Assert.True(Shows("You Died"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Job7_OptionsKeptInTheSave()
    {
        Game(0);
        Do("escape");
        Do("click OPTIONS");
        // These clicks and the drag change options by screen position. Their effects are checked
        // after the restart: inverted y, aiming speeds of 525, volume 0.25 and Fastest quality.
        Do("click 215 305");
        Do("click 275 415");
        Do("click 200 255");
        Do("drag 190 170 190 190");
        // Clicking the binding that shows "g" waits for a key. Typing c stores it in slot 14, and
        // slot 9 keeps "1".
        Do("click g");
        Assert.True(Shows("Press the key on your keyboard or mouse to set the control."));
        Do("type c");
        Assert.Equal("c", DataManager.MoveStrings[14]);
        Assert.Equal("1", DataManager.MoveStrings[9]);

        // Restarts on the same prefs file and overwrites slot 14 in memory with "g" before
        // loading. Reading "c" afterwards proves the binding came back from the save.
        Program.Start(prefs, null);
        DataManager.MoveStrings[14] = "g";
        Load();
        ShooterGameCamera cam = (ShooterGameCamera)Object.FindObjectsOfType(typeof(ShooterGameCamera))[0];
        Assert.True(cam.yInvert);
        Assert.Equal(525f, cam.horizontalAimingSpeed);
        Assert.Equal(525f, cam.verticalAimingSpeed);
        Assert.Equal(0.25f, AudioListener.volume);
        Assert.Equal(QualityLevel.Fastest, QualitySettings.currentLevel);
        Assert.Equal("c", DataManager.MoveStrings[14]);

        Do("escape");
        Do("click OPTIONS");
        Assert.True(Shows("Fastest"));
        // Restore Defaults brings back speed 300, volume 1 and Good quality, and it writes the
        // default binding "g" to the prefs.
        Do("click Restore\\nDefaults");
        Assert.Equal(300f, cam.horizontalAimingSpeed);
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal(QualityLevel.Good, QualitySettings.currentLevel);
        Assert.Equal("g", PlayerPrefs.GetString("save0_Move14"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Job16_DeathScreenAndStats()
    {
        // A page that never loads the Kongregate API: nothing is submitted (job 17).
        var page = new System.Collections.Generic.List<string>();
        // Records each function the page is asked to call. The list stays empty because this page
        // never loads the API.
        Host.Page = (f, a) => page.Add(f);
        UseSave0();
        // The starting totals make Die(4, 2, 900, 1) easy to trace: kills 10+4=14, total
        // destruction 100+900=1000, current destruction 50+900=950, lives 2+1=3.
        DataManager.save(DataManager.TotalKills, 10);
        DataManager.save(DataManager.TotalDestruction, 100);
        DataManager.save(DataManager.CurrentDestruction, 50);
        DataManager.save(DataManager.TotalLives, 2);
        DataManager.save(DataManager.TimePlayed, 60f);
        Load();
        Die(4, 2, 900, 1);
        // "New Weapon" and "Shotgun" appear because this life reached threat 1, the Shotgun's
        // unlock level (Job2).
        foreach (string s in new[] { "You Died", "Kills: 4", "Buildings Destroyed: 2", "Destruction: 900", "Threat Reached: 1", "New Weapon", "Shotgun" })
            Assert.True(Shows(s), s);
        Assert.Equal(4, Saved(DataManager.RecordKills));
        Assert.Equal(14, Saved(DataManager.TotalKills));
        Assert.Equal(2, Saved(DataManager.RecordBuildings));
        Assert.Equal(2, Saved(DataManager.TotalBuildings));
        Assert.Equal(900, Saved(DataManager.RecordDestruction));
        Assert.Equal(1000, Saved(DataManager.TotalDestruction));
        Assert.Equal(950, Saved(DataManager.CurrentDestruction));
        Assert.Equal(3, Saved(DataManager.TotalLives));
        Assert.Equal(1, Saved(DataManager.HighestThreat));
        float time = 0;
        DataManager.get(DataManager.TimePlayed, ref time);
        // Time played grows by the time spent in the level, so it ends just above the saved 60.
        Assert.InRange(time, 60.3f, 61f);
        Do("wait 110");
        Assert.False(Shows("New Weapon"));
        Do("click Continue");
        Assert.Equal("Scene1", Scene);
        Assert.Empty(page);

        // The next life's screen counts only its own buildings and kills.
        Do("click Fight!");
        Do("wait 10");
        Do("click PLAY");
        Do("wait 10");
        Do("escape");
        Do("click SUICIDE");
        Assert.True(Shows("Buildings Destroyed: 0") && Shows("Kills: 0"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SaveStatsKeepsBeatenRecordsAndAnnouncesTheHighestUnlockCrossed()
    {
        // With highest threat 2 the picker shows, so PLAY is clicked first. RecordKills of 99
        // beats 5 and is kept, while RecordDestruction of 10 is replaced by 50. Of the unlocks
        // crossed between threat 2 and 5, only the highest, Rocket, is named.
        Game(2);
        DataManager.save(DataManager.RecordKills, 99);
        DataManager.save(DataManager.RecordDestruction, 10);
        Do("click PLAY");
        Do("wait 10");
        Die(5, 0, 50, 5);
        Assert.Equal(99, Saved(DataManager.RecordKills));
        Assert.Equal(50, Saved(DataManager.RecordDestruction));
        Assert.True(Shows("Rocket"));
        Assert.False(Shows("Minigun"));

        Load();
        Do("click PLAY");
        Do("wait 10");
        // Going from 5 to 6 crosses no unlock, so nothing is announced, yet HighestThreat still
        // rises to 6.
        Die(0, 0, 0, 6);
        Assert.False(Shows("New Weapon"));
        Assert.Equal(6, Saved(DataManager.HighestThreat));
    }
}

public class MenuControllerJobsKongregate : Play
{
    /// <summary>
    /// The field is static so the page built in the constructor and the assertions share one
    /// writer. It is never cleared.
    /// </summary>
    static readonly StringWriter sent = new StringWriter();

    /// <summary>
    /// Unlike Job16's page, this page has the API, so stats are submitted.
    /// </summary>
    public MenuControllerJobsKongregate() : base(new KongregatePage("1|name|token", sent)) { }

    [Fact]
    public void Job17_KongregateStatsSubmittedAfterALife()
    {
        UseSave0();
        DataManager.save(DataManager.TotalDestruction, 1000);
        DataManager.save(DataManager.TotalKills, 7);
        DataManager.save(DataManager.RecordBuildings, 3);
        DataManager.save(DataManager.TotalUpgrades, 2);
        DataManager.save(DataManager.WonGame, 1);
        Do("wait 1");
        // Nothing is submitted before a life ends.
        Assert.Equal("", sent.ToString());
        MenuControllerJobs.Load();
        MenuControllerJobs.Die(0, 0, 50, 0);
        // The expected values trace from the save: TotalDestruction is 1000+50=1050,
        // RecordDestruction is this life's 50, and TotalLives is 0+1. Each stat is sent on its own
        // line in this order.
        string stats = "TotalDestruction 1050,RecordDestruction 50,TotalKills 7,RecordKills 0,TotalBuildings 0,"
            + "RecordBuildings 3,TotalLives 1,TotalUpgrades 2,HighestThreat 0,WonGame 1";
        Assert.Equal(stats.Split(',').Select(s => "kongregate.stats.submit " + s), sent.ToString().Split('\n', System.StringSplitOptions.RemoveEmptyEntries));
    }
}
