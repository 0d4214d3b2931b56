using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class HeroJobs : Play
{
    readonly ITestOutputHelper o;
    public HeroJobs(ITestOutputHelper o) { this.o = o; }

    [Fact]
    public void Explore()
    {
        DataManager.makeSave(0);
        DataManager.CurrentSave = 0;
        WeaponStateController.unlocksChecked = false;
        Host.LoadLevel("Scene2");
        Host.Step(5);
        GameObject hero = GameObject.Find("bad robot");
        Transform cam = Camera.main.transform;
        Transform aim = GameObject.FindWithTag("AimTarget").transform;
        o.WriteLine("hero " + hero.transform.position + " cam " + cam.position + " " + cam.eulerAngles + " aim " + aim.position);
        o.WriteLine(Host.Describe());
        Host.Hold("w", 30);
        o.WriteLine("hero " + hero.transform.position);
        Host.Hold("space", 10);
        o.WriteLine("hero " + hero.transform.position);
        Host.Step(30);
        o.WriteLine("hero " + hero.transform.position + " lock " + Screen.lockCursor);
        Host.MoveMouse(1, 0, 10);
        o.WriteLine("cam " + cam.position + " " + cam.eulerAngles + " aim " + aim.position);
        foreach (HealthController h in Object.FindObjectsOfType(typeof(HealthController))) o.WriteLine(h.name + " " + h.transform.position + " " + h.health);
        o.WriteLine("energy " + HeroHealthController.energy + " w " + WeaponStateController.activeWeapon + "/" + WeaponStateController.totalWeapons);
        Host.Hold("mouse 0", 6);
        o.WriteLine("energy " + HeroHealthController.energy);
        Host.Hold("g", 1);
        o.WriteLine("gren " + GrenadeThrow.grenadeCount);
        foreach (string e in new[]{""}) {}
        foreach (var e in Host.Errors) o.WriteLine(e.ToString());
    }
}
