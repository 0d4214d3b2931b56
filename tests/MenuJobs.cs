/*
 * Drives the start menu, the upgrade screen and both story scenes by clicking labelled controls.
 * Each fact checks the scene reached, whether save slot 0 exists, and the labels shown.
 */
using UnityEngine;
using Xunit;

/// <summary>Jobs 1 to 4: the start menu, the upgrade screen and the two stories.</summary>
public class MenuJobs : Play
{
    [Fact]
    public void Job1_StartMenuAndSaveSlots()
    {
        Assert.True(Shows("Play"));
        Do("click Play");
        Do("click New Save 0");
        // A new save opens Scene3, the starting story that Job3 walks through.
        Assert.Equal("Scene3", Scene);
        Assert.True(DataManager.hasSave(0));

        DataManager.save(DataManager.TotalDestruction, 1234);
        // 3725 seconds is 1 hour, 2 minutes and 5 seconds, which the slot shows as "1:02:05".
        DataManager.save(DataManager.TimePlayed, 3725f);
        Host.LoadLevel("Scene1");
        // One step lets the menu build its controls before Shows reads them.
        Host.Step();
        Do("click Back");
        Assert.True(Shows("Total Destruction: 1234\nTime Played: 1:02:05"));
        Do("click X");
        // No keeps the slot. Later, Yes deletes it and the slot goes back to "New Save 0".
        Do("click No");
        Assert.True(DataManager.hasSave(0));
        // Clicking the slot's label opens the upgrade screen. It shows 0 points because
        // CurrentDestruction was never set.
        Do("click Total Destruction: 1234\nTime Played: 1:02:05");
        Assert.True(Shows("Destruction Points: 0"));
        Do("click Back");
        Do("click X");
        Assert.True(Shows("Are you sure you want to delete this game?"));
        Do("click Yes");
        Assert.False(DataManager.hasSave(0));
        Assert.True(Shows("New Save 0"));
    }

    [Fact]
    public void Job2_UpgradeScreenBuysWithDestructionPoints()
    {
        UseSave0();
        DataManager.save(DataManager.CurrentDestruction, 700);
        Host.LoadLevel("Scene1");
        Host.Step();
        Assert.True(Shows("Destruction Points: 700"));

        Do("click Energy Shield");
        Assert.True(Shows("NA -> 10"));
        Do("click Shotgun");
        // The Shotgun is locked until threat 1, so no Upgrade button is offered.
        Assert.True(Shows("Reach threat level 1 to unlock"));
        Assert.False(Shows("Upgrade"));

        Do("click Rifle");
        Assert.True(Shows("Damage: 10 -> 15"));
        // Buying at cost 500 from 700 leaves the 200 checked below. The rifle's value rises, the
        // purchase count becomes 1, and the Upgrade button is gone.
        Assert.True(Shows("Cost: 500   Available: 700"));
        float before = new Upgrade(UpgradeType.Rifle).GetCurrentValue();
        Do("click Upgrade");
        Assert.True(new Upgrade(UpgradeType.Rifle).GetCurrentValue() > before);
        Assert.Equal(200, Saved(DataManager.CurrentDestruction));
        Assert.True(Shows("Purchased Upgrades: 1"));
        Assert.False(Shows("Upgrade"));

        Do("click Fight!");
        Assert.Equal("Scene2", Scene);
    }

    [Fact]
    public void Job3_StartingStory()
    {
        Do("click Play");
        Do("click New Save 0");
        StartingStory story = Object.FindObjectsOfType(typeof(StartingStory))[0] as StartingStory;
        // A new save stores "g" as binding 14, the value Job7 restores.
        Assert.Equal("g", PlayerPrefs.GetString("save0_Move14"));
        // Holds the camera that should be the only one enabled on each of the five pages. Pages 1
        // and 2 share camera 1.
        int[] cameraOfPage = { 0, 1, 1, 2, 3 };
        for (int page = 0; page < 5; page++)
        {
            for (int i = 0; i < 4; i++) Assert.Equal(i == cameraOfPage[page], story.cameras[i].enabled);
            if (page < 4) Do("click Next");
        }
        Assert.True(Shows("Destruction only\nstrengthens you."));
        Do("click Play");
        Assert.Equal("Scene2", Scene);
    }

    [Fact]
    public void Job4_EndingStory()
    {
        Host.LoadLevel("Scene4");
        Host.Step();
        Assert.True(Shows("You win."));
        // The ending has two pages before Play, which returns to the upgrade scene.
        Do("click Next");
        Assert.True(Shows("So you can destroy them."));
        Do("click Next");
        Do("click Play");
        Assert.Equal("Scene1", Scene);
    }
}
