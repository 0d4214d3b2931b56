/*
 * Runs the hero's rules end to end by driving a loaded level through Host. Each test writes its
 * saves through PlayerPrefs or DataManager, calls Load, then holds keys, moves the mouse and
 * steps. It asserts on positions, health, energy and the HUD controls Host has drawn. xUnit builds
 * a new instance for each test, so the constructor's UseSave0 runs before every one. The static
 * fields HeroHealthController.energy, GrenadeThrow.grenadeCount and
 * WeaponStateController.activeWeapon are read and set directly. Most tests end by requiring
 * Host.Errors to be empty.
 */
using UnityEngine;
using Xunit;

/// <summary>Jobs 8, 9, 10, 14 and 15: moving and aiming, weapons, grenades, health and shield, the HUD.</summary>
public class HeroJobs : Play
{
    public HeroJobs()
    {
        UseSave0();
    }

    /// <summary>
    /// After loading Scene2 it steps five times before looking up the hero by its object name.
    /// </summary>
    static GameObject Load() { Host.LoadLevel("Scene2"); Host.Step(5); return GameObject.Find("bad robot"); }

    /// <summary>A level 1 police unit (20 health) put on the camera's line ahead of the hero.</summary>
    static HealthController Police()
    {
        // Takes the first HealthController with maxHealth 20, moves it to (0, 18, 60) and steps
        // once before returning it; returns null when no unit matches.
        foreach (HealthController police in Object.FindObjectsOfType(typeof(HealthController)))
            if (police.maxHealth == 20)
            {
                police.transform.position = new Vector3(0, 18, 60);
                Host.Step();
                return police;
            }
        return null;
    }

    static void Hit(GameObject hero, int damage)
    {
        Vector3 at = hero.transform.position;
        // The ray starts 50 units in front of the hero (+z) and points back at it, and the hit
        // point is the hero's own position.
        hero.SendMessage("OnHit", new RayAndHit(new Ray(at + Vector3.forward * 50, Vector3.back), at, hero.collider, damage));
    }

    /// <summary>
    /// The Null assertions below rely on this giving null when no drawn control has exactly this
    /// text.
    /// </summary>
    static GuiControl Drawn(string text) { return Host.Controls.Find(c => c.text == text); }

    [Fact]
    public void Job8_MovingAndAiming()
    {
        // Rebinds the save0 forward move to "i", which is why forward is held as "i" below.
        PlayerPrefs.SetString("save0_Move1", "i");
        DataManager.save(DataManager.LookSensitivity, 150f);
        DataManager.save(DataManager.LookInvert, 1);
        Transform hero = Load().transform, cam = Camera.main.transform, aim = GameObject.FindWithTag("AimTarget").transform;
        Vector3[] ways = { Vector3.forward, Vector3.back, Vector3.right, Vector3.left };
        string[] keys = { "i", "s", "d", "a" };
        for (int i = 0; i < 4; i++)
        {
            Vector3 start = hero.position;
            Host.Hold(keys[i], 6);
            // Six steps on each direction key must move the hero 6 to 9 units along that
            // direction.
            Assert.InRange(Vector3.Dot(hero.position - start, ways[i]), 6f, 9f);
        }
        float z = hero.position.z;
        // With left shift held, the same 6 forward steps must cover 12 to 18 units, twice the
        // walking range.
        Host.KeyDown("left shift");
        Host.Hold("i", 6);
        Host.KeyUp("left shift");
        Assert.InRange(hero.position.z - z, 12f, 18f);
        Host.Hold("space", 3);
        Assert.True(hero.position.y > 3);

        // Expects both yaw and pitch to be 20 degrees. A positive x tips the view down, because
        // Euler turns forward (0, 0, 1) into (0, -sin x, cos x).
        Host.MoveMouse(1, 1, 4);
        Assert.InRange(cam.eulerAngles.y, 19.9f, 20.1f);
        Assert.InRange(cam.eulerAngles.x, 19.9f, 20.1f);
        Vector3 toAim = aim.position - cam.position;
        // A cross product of unit vectors under 0.01 keeps the aim target within about half a
        // degree of the camera's forward line; the dot product keeps it 1 to 500 units ahead
        // rather than behind.
        Assert.True(Vector3.Cross(toAim.normalized, cam.forward).magnitude < 0.01f);
        Assert.InRange(Vector3.Dot(toAim, cam.forward), 1f, 500f);
        // A long vertical sweep of 60 must still leave the camera above y = 0.
        Host.MoveMouse(0, -1, 60);
        Assert.True(cam.position.y > 0);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Job9_Weapons()
    {
        DataManager.save(DataManager.HighestThreat, 3);
        DataManager.save("ROCKET", 1);
        Load();
        Do("click 0");
        Do("click PLAY");
        // Key 4 selects weapon 4, and pressing 5 afterwards must leave weapon 4 active.
        Do("hold 1 4");
        Do("hold 1 5");
        Assert.Equal(4, WeaponStateController.activeWeapon);
        // Each q must step to the next weapon, wrapping from 4 back to 1 and then on to 2.
        Do("hold 3 q");
        Assert.Equal(1, WeaponStateController.activeWeapon);
        Do("hold 3 q");
        Assert.Equal(2, WeaponStateController.activeWeapon);

        HealthController police = Police();
        Host.Hold("mouse 0", 6);
        // Six steps of fire must take the 20-health unit down by 15.
        Assert.Equal(5, police.health);
        Assert.InRange(HeroHealthController.energy, 91.3f, 91.4f);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Job10_Grenades()
    {
        DataManager.save("ROCKET_GRENADE", 2);
        Transform hero = Load().transform, aim = GameObject.FindWithTag("AimTarget").transform;
        Host.MoveMouse(0, -1, 3);
        Host.Hold("g", 1);
        // Index 0 is taken as the grenade thrown while looking down; the test tracks it below as
        // low.
        Transform low = ((GrenadeShot)Object.FindObjectsOfType(typeof(GrenadeShot))[0]).transform;
        Host.Step(45);
        Host.MoveMouse(0, 1, 5);
        Host.Hold("g", 1);
        // Two throws at ROCKET_GRENADE level 2 must leave 3 grenades.
        Assert.Equal(3, GrenadeThrow.grenadeCount);
        Vector3 toAim = (aim.position - hero.position).normalized;
        Host.Step(2);
        foreach (GrenadeShot high in Object.FindObjectsOfType(typeof(GrenadeShot)))
            if (high.transform != low) Assert.True(Vector3.Dot((high.transform.position - hero.position).normalized, toAim) > 0.98f);

        Host.Step(34);
        HealthController police = Police();
        Assert.True(low != null && police.health == 20);
        police.transform.position = low.position;
        // At 150 health the unit survives three 40-point blasts, e.g. 150 to 110 or 70. The loss
        // must be a whole multiple of 40.
        police.health = 150;
        Host.Step(8);
        Assert.True(low == null);
        Assert.True(police.health < 150 && (150 - police.health) % 40 == 0);
        GrenadeThrow.grenadeCount = 0;
        // With no grenades left, g must neither throw nor drive the count below 0.
        Host.Hold("g", 2);
        Assert.Equal(0, GrenadeThrow.grenadeCount);

        GrenadeThrow.grenadeCount = 1;
        Host.MoveMouse(0, -1, 60);
        hero.position += Vector3.up * 80;	// on a roof, the aim target on the street below
        Host.Hold("g", 1);
        // The throw at a target 80 units below must still give every grenade a real height, not
        // NaN, two steps later.
        Assert.Equal(0, GrenadeThrow.grenadeCount);
        Host.Step(2);
        Assert.All(Object.FindObjectsOfType(typeof(GrenadeShot)), g => Assert.False(float.IsNaN(((GrenadeShot)g).transform.position.y)));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Job14_HeroHealthEnergyAndShield()
    {
        DataManager.save("HIT", 1);
        GameObject hero = Load();
        HeroHealthController life = hero.GetComponent<HeroHealthController>();
        // Fifteen steps must add about 1 energy, the same rate Rule_EnergyBelowCostDoesNotFire
        // expects.
        HeroHealthController.energy = 50;
        Host.Step(15);
        Assert.InRange(HeroHealthController.energy, 50.9f, 51.1f);
        // At HIT level 1 the shield takes the 2 damage as 20 energy (about 51 to 31), so health
        // stays 100. That is 10 energy per damage point.
        Hit(hero, 2);
        Assert.InRange(HeroHealthController.energy, 30.9f, 31.1f);
        Assert.Equal(100, life.health);
        // Key e must switch the shield off, so the 25 damage then goes to health, 100 to 75.
        Do("hold 1 e");
        Assert.False(life.energyShieldOn);
        Hit(hero, 25);
        Assert.Equal(75, life.health);
        Host.Step();
        // The health bar must be 75% of the full bar's width to 2 decimal places. Energy near 31
        // must fill 30% to 32%.
        Assert.Equal(0.75f * Drawn("bar").rect.width, Drawn("health").rect.width, 2);
        Assert.InRange(Drawn("energy").rect.width / Drawn("bar").rect.width, 0.30f, 0.32f);

        GameObject[] parts = hero.GetComponent<HeroExploder>().ExplodeParts;
        // A 100-damage hit at 75 health kills the hero. Ten steps later the death text, the
        // removed health bar and the flung, detached parts are checked.
        Hit(hero, 100);
        Host.Step(10);
        Assert.True(Shows("You Died"));
        Assert.Null(Drawn("health"));
        foreach (GameObject part in parts) Assert.True(part.transform.parent == null && part.rigidbody != null);
        Assert.True(parts[1].transform.position.y > 40);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Job15_Hud()
    {
        GameObject hero = Load();
        // The destruction count is padded to seven digits. The Rifle line is the selected weapon,
        // and Shotgun is not drawn at all.
        Assert.True(Shows("DESTRUCTION: 0000000") && Shows("THREAT: 0") && Shows("Hit: 0/1") && Shows("Grenades: 3"));
        Assert.Equal("selected", Drawn("2 Rifle").value);
        Assert.Null(Drawn("3 Shotgun"));
        Do("hold 1 1");
        Do("hold 1 g");
        Assert.Equal("selected", Drawn("1 Slap").value);
        Assert.Null(Drawn("2 Rifle").value);
        Assert.True(Shows("Grenades: 2"));

        int before = 0;
        for (int i = 0; i < 2; i++)
        {
            // Records the total before each building's hit, so after the loop before is the total
            // after the first building alone.
            before = GameHud.destructionValue;
            BuildingExploder building = (BuildingExploder)Object.FindObjectsOfType(typeof(BuildingExploder))[i];
            Collider part = building.destructibles[0].collider;
            building.SendMessage("OnHit", new RayAndHit(new Ray(hero.transform.position, Vector3.forward), part.transform.position, part, 1000));
            Host.Step();
        }
        // second is what the second building alone added.
        int all = GameHud.destructionValue, second = all - before;
        Assert.InRange(second, 25, 39);
        // The "00000" prefix assumes a two-digit total, e.g. all = 58 gives 0000058. The gain
        // shows both as a line out of 500 and as "+" followed by the gain.
        Assert.True(Shows("DESTRUCTION: 00000" + all) && Shows("THREAT: 1") && Shows("Destruction: " + second + "/500") && Shows("+" + second));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Rule_ShieldOverflowReachesHealthAndTurnsItOff_NoShieldAtLevel0()
    {
        DataManager.save("HIT", 1);
        GameObject hero = Load();
        HeroHealthController life = hero.GetComponent<HeroHealthController>();
        // Thirty energy covers 3 damage points at 10 each. Of the 5 damage, 2 reach health (98)
        // and the emptied shield turns off.
        HeroHealthController.energy = 30;
        Hit(hero, 5);
        Assert.False(life.energyShieldOn);
        Assert.Equal(98, life.health, 3);
        Host.Step();
        Assert.InRange(HeroHealthController.energy, 0f, 0.1f);

        // At HIT level 0 there is no shield: e cannot turn it on, all 5 damage reaches health and
        // energy stays at 100.
        DataManager.save("HIT", 0);
        life = Load().GetComponent<HeroHealthController>();
        Do("hold 1 e");
        Assert.False(life.energyShieldOn);
        HeroHealthController.energy = 100;
        Hit(life.gameObject, 5);
        Assert.Equal(95, life.health);
        Assert.Equal(100, HeroHealthController.energy);
    }

    [Fact]
    public void Rule_EnergyBelowCostDoesNotFire()
    {
        Load();
        HealthController police = Police();
        // At 5 energy the weapon must not fire. The unit keeps 20 health and energy only
        // regenerates, by about 0.4 over 6 steps.
        HeroHealthController.energy = 5;
        Host.Hold("mouse 0", 6);
        Assert.Equal(20, police.health);
        Assert.InRange(HeroHealthController.energy, 5.3f, 5.5f);
        // At exactly 10 energy one step must fire once, for 10 damage, leaving energy near 0. So a
        // shot costs 10 energy and needs at least that much.
        HeroHealthController.energy = 10;
        Host.Hold("mouse 0", 1);
        Assert.Equal(10, police.health);
        Assert.InRange(HeroHealthController.energy, 0f, 0.1f);
    }
}
