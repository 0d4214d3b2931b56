/*
 * Tests gameplay in Scene2: building destruction, enemy movement, despawning and damage, police
 * kinds per threat, the threat goal chain up to the boss, upgrade locks, DeathManager's restart
 * and small effect components. Game prepares each fact by storing save-slot values, loading the
 * scene, passing the threat picker when it shows, and taking the rifle. Objects are found through
 * All and Child. A destroyed object is detected by comparing it with null, because the engine's
 * equality makes it equal null once destroyed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 11 to 13, 18 and 19: buildings, enemies, threat levels, DeathManager and the small parts.</summary>
public class WorldJobs : Play
{
    /// <summary>
    /// Returns a snapshot array of the live objects of type T. Entries destroyed later compare
    /// equal to null.
    /// </summary>
    static T[] All<T>() where T : Object { return Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

    /// <summary>
    /// Searches t and its descendants and returns the first one with that name. First throws if
    /// none matches.
    /// </summary>
    static Transform Child(Transform t, string name) { return t.GetComponentsInChildren<Transform>().First(c => c.name == name); }

    static Transform Hero { get { return GameObject.FindWithTag("Player").transform; } }

    /// <summary>Scene2 on save 0 with that highest threat (PLAY on the picker) and rifle level; the rifle in hand.</summary>
    static void Game(int threat = 0, int rifle = 0)
    {
        // The rifle level is stored under the key "ROCKET". With threat above 0 the picker shows,
        // so PLAY is clicked.
        UseSave0();
        DataManager.save(DataManager.HighestThreat, threat);
        DataManager.save("ROCKET", rifle);
        Host.LoadLevel("Scene2");
        Host.Step(5);
        if (threat > 0) Do("click PLAY");
        Do("hold 1 2");
        Do("wait 8");
    }

    /// <summary>
    /// Returns null when no boss is present.
    /// </summary>
    static CivilianPoliceAI Boss { get { return All<CivilianPoliceAI>().FirstOrDefault(p => p.enemyType == EnemyType.Boss); } }

    static void KillBoss()
    {
        // Tries up to eight rounds: each round moves the boss to (0, 0, 60) and fires. The loop
        // stops as soon as the boss compares equal to null.
        CivilianPoliceAI boss = Boss;
        for (int i = 0; i < 8 && boss != null; i++)
        {
            boss.transform.position = new Vector3(0, 0, 60);
            Do("hold 1 mouse 0");
            if (boss != null) Do("wait 8");
        }
    }

    [Fact]
    public void Job11_DestroyingBuildings()
    {
        Game();
        // Targets the house at (0, 0, 150). Part 1 is shot, and part 0 must remain afterwards.
        BuildingExploder house = All<BuildingExploder>().First(b => b.transform.position == new Vector3(0, 0, 150));
        GameObject part = house.destructibles[1], rest = house.destructibles[0];
        Color color = part.renderer.material.color;
        Vector3 scale = part.transform.lossyScale;
        int standing = BuildingSpawning.BuildingCount;
        // One step of fire neither breaks the part nor scores. Nine more steps break it.
        Do("hold 1 mouse 0");
        Assert.True(part != null);
        Assert.Equal(0, GameHud.destructionValue);
        Do("hold 9 mouse 0");
        Assert.True(part == null);
        GameObject[] fragments = All<DestroyUsedPart>().Select(d => d.gameObject).Where(g => g != rest).ToArray();
        // The part splits into four fragments. Each has a fifth of the colour with alpha kept, a
        // quarter of the part's world volume, and its own body.
        Assert.Equal(4, fragments.Length);
        foreach (GameObject f in fragments)
        {
            Assert.Equal(new Color(color.r / 5, color.g / 5, color.b / 5, color.a), f.renderer.material.color);
            Assert.Equal(scale.x * scale.y * scale.z / 4, f.transform.localScale.x * f.transform.localScale.y * f.transform.localScale.z);
            Assert.NotNull(f.rigidbody);
        }
        // One broken part is worth 25 to 39 points, shown as "+points". The building counts change
        // by one.
        Assert.InRange(GameHud.destructionValue, 25, 39);
        Assert.True(Shows("+" + GameHud.destructionValue));
        Assert.Equal(1, GameHud.buildingCount);
        Assert.Equal(standing - 1, BuildingSpawning.BuildingCount);
        Assert.NotNull(rest.rigidbody);
        // After this wait the fragments are gone but part 0 remains.
        Do("wait 240");
        Assert.True(fragments.All(f => f == null));
        Assert.True(rest != null);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Job12_Enemies()
    {
        Game();
        HeroHealthController health = Hero.GetComponent<HeroHealthController>();
        CivilianAIBase[] enemies = All<CivilianAIBase>();
        // Twenty enemies start, ten civilians and ten police (the counts checked after the
        // despawn).
        Assert.Equal(20, enemies.Length);
        Assert.Empty(All<PreSpawnTest>());
        Vector3[] start = enemies.Select(e => e.transform.position).ToArray();
        Do("wait 60");
        // Over 60 steps at least one civilian and one police unit move more than 1.
        Assert.Contains(enemies, e => e is CivilianAI && (e.transform.position - start[System.Array.IndexOf(enemies, e)]).magnitude > 1);
        Assert.Contains(enemies, e => e is CivilianPoliceAI && (e.transform.position - start[System.Array.IndexOf(enemies, e)]).magnitude > 1);
        Assert.Equal(100, health.health);

        Do("mouse 18 -1 1");	// face -z, looking down
        CivilianAI civilian = All<CivilianAI>()[0];
        civilian.transform.position = new Vector3(0, 0, -40);
        Child(civilian.transform, "head").gameObject.AddComponent<Rigidbody>().isKinematic = true;	// a part with a body of its own
        Do("wait 1");
        Do("hold 1 mouse 0");
        // The first shot pushes the civilian more than 10 further from the hero.
        float distance = (civilian.transform.position - Hero.position).magnitude;
        Do("wait 30");
        Assert.True((civilian.transform.position - Hero.position).magnitude > distance + 10);
        float energy = HeroHealthController.energy;
        // The second shot kills it: one kill, 20 to 29 points, and an energy drop of under 6.
        Do("hold 1 mouse 0");
        Assert.True(civilian == null);
        Assert.Equal(1, GameHud.killCount);
        Assert.InRange(GameHud.destructionValue, 20, 29);
        Assert.True(HeroHealthController.energy > energy - 6);
        Assert.Equal(2, All<DestroyUsedPart>().Count(d => d.transform.parent == null && d.rigidbody != null));
        // Each piece gets nearly all of the rifle's 10 damage times adjustedForce 6 as its push.
        Assert.All(All<DestroyUsedPart>(), d => Assert.True(d.rigidbody.velocity.magnitude > 0.8f * 10 * 6 / d.rigidbody.mass));
        CivilianPoliceAI far = All<CivilianPoliceAI>()[0];
        // A police unit 500 away is despawned and replaced, so the counts stay at 10 and 10.
        far.transform.position = Hero.position + new Vector3(500, 0, 0);
        Do("wait 10");
        Assert.True(far == null);
        Assert.Equal(10, All<CivilianAI>().Length);
        Assert.Equal(10, All<CivilianPoliceAI>().Length);

        Do("mouse 0 1 1");
        Do("hold 1 mouse 0");
        // The first hit meets threat 0's "Hit: 0/1" goal and raises the threat to 1.
        Assert.Equal(1, EnemySpawning.threatLevel);
        // Waits up to ten rounds of 15 steps for police to hurt the hero.
        for (int i = 0; i < 10 && health.health == 100; i++) Do("wait 15");
        Assert.True(health.health < 100);
        CivilianPoliceAI away = All<CivilianPoliceAI>().First(p => p.enemyType == EnemyType.Normal);
        away.transform.position = Hero.position + new Vector3(-30, 0, -10);
        away.transform.rotation = Quaternion.Euler(0, 180, 0);	// the hero behind it on its left
        away.lastAttackTime = -10;
        Do("wait 1");
        // A Normal police unit with the hero behind it does not attack, so lastAttackTime keeps
        // its set value of -10.
        Assert.Equal(-10, away.lastAttackTime);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void PoliceKindsFollowTheLevelTable()
    {
        Game(4);
        CivilianPoliceAI[] police = All<CivilianPoliceAI>();
        // At threat 4 the police include Normal, Dodger, Jumper and Melee. Melee hides the gun
        // with a zero scale and shows the sword at 0.625, and Jumper has gravity 20.
        Assert.Equal(new[] { EnemyType.Normal, EnemyType.Dodger, EnemyType.Jumper, EnemyType.Melee }, police.Select(p => p.enemyType).Distinct().OrderBy(t => t));
        CivilianPoliceAI melee = police.First(p => p.enemyType == EnemyType.Melee);
        Assert.Equal(Vector3.zero, Child(melee.weapon, "military gun R").localScale);
        Assert.Equal(Vector3.one * 0.625f, Child(melee.weapon, "sword scaling L").localScale);
        Assert.Equal(20, police.First(p => p.enemyType == EnemyType.Jumper).gravity);

        Game(6);
        police = All<CivilianPoliceAI>();
        // At threat 6 only Dodgers and Flyers spawn. Up to 300 steps are allowed for a bomb to
        // drop.
        Assert.Equal(new[] { EnemyType.Dodger, EnemyType.Flyer }, police.Select(p => p.enemyType).Distinct().OrderBy(t => t));
        for (int i = 0; i < 30 && All<DropBomb>().Length == 0; i++) Do("wait 10");
        Assert.NotEmpty(All<DropBomb>());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Job13_ThreatLevels()
    {
        // Rifle level 4 is used here. One hit takes threat 0 to 1, whose goal is 500 destruction.
        Game(0, 4);
        Assert.True(Shows("THREAT: 0"));
        Assert.True(Shows("Hit: 0/1"));
        Do("hold 1 mouse 0");
        Assert.True(Shows("THREAT: 1"));
        Assert.True(Shows("Destruction: 0/500"));
        EnemySpawning.CurrentGoalAmountEarned = 499;	// one broken part short of the goal
        Do("mouse 0 -1 1");	// down to the part still standing
        Do("hold 9 mouse 0");
        // Breaking a part lifts the 499 past the goal, so the threat becomes 2 with goal "Kills:
        // 0/50". From then on, police carry DestroyUsedPart.
        Assert.True(Shows("THREAT: 2"));
        Assert.True(Shows("Kills: 0/50"));
        Assert.All(All<CivilianPoliceAI>(), p => Assert.NotNull(p.GetComponent<DestroyUsedPart>()));

        Game(7, 4);
        // At threat 7 the only police unit is the boss. Killing it saves WonGame and counts a
        // life. The scene is still Scene2 after 86 steps and becomes Scene4 by 91.
        Assert.Single(All<CivilianPoliceAI>());
        KillBoss();
        Assert.Equal(1, Saved(DataManager.WonGame));
        Assert.Equal(1, Saved(DataManager.TotalLives));
        Do("wait 86");
        Assert.Equal("Scene2", Scene);
        Do("wait 5");
        Assert.Equal("Scene4", Scene);

        Game(7, 4);
        KillBoss();
        // On this second kill the scene is still Scene2 after 95 steps, and two bosses are found.
        Do("wait 95");
        Assert.Equal("Scene2", Scene);
        Assert.Equal(2, All<CivilianPoliceAI>().Count(p => p.enemyType == EnemyType.Boss));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ThreatGoalTableAdvancesToSevenAndCapsBuildings()
    {
        Game();
        // These are the goals for threats 1 to 7. The building goal equals the current building
        // count, which stays under 80.
        string[] goals = { "Destruction: 0/500", "Kills: 0/50", "Destruction: 0/4000", "Buildings: 0/" + BuildingSpawning.BuildingCount, "Destruction: 0/12000", "FlyerKills: 0/10", "BossKills: 0/1" };
        Assert.True(BuildingSpawning.BuildingCount < 80);
        for (int level = 1; level <= 8; level++)
        {
            // Filling each goal passes it. The eighth round checks that the threat stays at 7,
            // after which DeSpawnRange is 12000.
            EnemySpawning.CurrentGoalAmountEarned = EnemySpawning.CurrentGoalAmountTotal;
            Do("wait 1");
            Assert.True(Shows("THREAT: " + System.Math.Min(level, 7)));
            if (level < 8) Assert.True(Shows(goals[level - 1]));
        }
        Assert.Equal(12000, EnemySpawning.DeSpawnRange);
        // A fresh Game starts again at threat 0 with goal "Hit: 0/1".
        Game();
        Assert.True(Shows("THREAT: 0"));
        Assert.True(Shows("Hit: 0/1"));
    }

    [Fact]
    public void LockedOrUnaffordableUpgradeCannotBeBought()
    {
        UseSave0();
        DataManager.save(DataManager.HighestThreat, 3);
        // With threat 3 and 1499 points, Speed can be bought. Rocket is locked until threat 5, and
        // Minigun costs 1500, one more than available. The click at 100 260 changes neither the
        // points nor "ROCKET_HIT".
        DataManager.save(DataManager.CurrentDestruction, 1499);
        DataManager.save("ROCKET_HIT", 1);
        Host.LoadLevel("Scene1");
        Host.Step();
        Do("click Speed");
        Assert.True(Shows("Upgrade"));
        Do("click Rocket");
        Assert.True(Shows("Reach threat level 5 to unlock"));
        Assert.False(Shows("Upgrade"));
        Do("click Minigun");
        Assert.True(Shows("Cost: 1500   Available: 1499"));
        Assert.False(Shows("Upgrade"));
        Do("click 100 260");
        Assert.Equal(1499, Saved(DataManager.CurrentDestruction));
        Assert.Equal(1, Saved("ROCKET_HIT"));
    }

    /// <summary>
    /// Counts the Die messages its object receives.
    /// </summary>
    class DieCounter : MonoBehaviour
    {
        public int dies;
        void Die() { dies++; }
    }

    [Fact]
    public void Job18_DeathManagerRestartsTheLevel()
    {
        // For both tags, zero health sends Die exactly once. Scene4 then restarts into Scene1
        // within 150 steps for Player and 330 otherwise, checked 5 steps either side.
        foreach (string tag in new[] { "Untagged", "Player" })
        {
            Host.LoadLevel("Scene4");
            GameObject watched = new GameObject("watched") { tag = tag };
            HealthController health = watched.AddComponent<HealthController>();
            DieCounter counter = watched.AddComponent<DieCounter>();
            new GameObject("death manager").AddComponent<DeathManager>().entities = new[] { health };
            Do("wait 2");
            Assert.Equal(0, counter.dies);
            health.health = 0;
            int wait = tag == "Player" ? 150 : 330;
            Do("wait " + (wait - 5));
            Assert.Equal(1, counter.dies);
            Assert.Equal("Scene4", Scene);
            Do("wait 10");
            Assert.Equal("Scene1", Scene);
        }
    }

    [Fact]
    public void Job19_SmallParts()
    {
        Game(5);
        Transform hero = Hero;
        Renderer[] renderers = hero.GetComponentsInChildren<Renderer>();
        CharacterShadow shadow = hero.GetComponent<CharacterShadow>();
        Color[] colors = renderers.Select(r => r.material.color).ToArray();
        // OnPreCull paints every hero renderer in shadowColor, and OnPostRender restores the
        // colours, which differ from it.
        Assert.DoesNotContain(shadow.shadowColor, colors);
        shadow.OnPreCull();
        Assert.All(renderers, r => Assert.Equal(shadow.shadowColor, r.material.color));
        shadow.OnPostRender();
        Assert.Equal(colors, renderers.Select(r => r.material.color));

        CivilianAI civilian = All<CivilianAI>()[0];
        Renderer head = Child(civilian.transform, "head").renderer;
        Color glow = head.material.color;
        Do("wait 1");
        Assert.NotEqual(glow, head.material.color);
        // The head's colour starts as pure blue and changes within a step. The torso takes
        // RobotColoring's newColor.
        Assert.True(glow.r == 0 && glow.g == 0 && glow.b > 0);
        Assert.Equal(civilian.GetComponent<RobotColoring>().newColor, Child(civilian.transform, "torso").renderer.material.color);

        GameObject wide = new GameObject("runaway"), normal = new GameObject("normal");
        // Two colliders sit at height 600, one stretched 3000000 wide. By the end only the wide
        // one has lost its collider.
        wide.transform.localScale = new Vector3(3000000, 1, 1);
        wide.transform.position = normal.transform.position = new Vector3(0, 600, 0);
        wide.AddComponent<BoxCollider>();
        normal.AddComponent<BoxCollider>();

        Do("hold 1 mouse 0");
        LaserShotCylinder laser = All<LaserShotCylinder>().Single();
        Vector3 target = GameObject.FindWithTag("AimTarget").transform.position;
        // The laser's x scale matches its distance to the aim target within 1. No
        // DetachChildrenAndDestroy is left, the particles sit at the root, and the laser is gone
        // after 9 steps.
        Assert.Equal(laser.transform.localScale.x, Vector3.Distance(laser.transform.position, target), 1.0);
        Assert.Empty(All<DetachChildrenAndDestroy>());
        Assert.Contains(All<ParticleAnimator>(), p => p.name == "particles" && p.transform.parent == null);
        Do("wait 9");
        Assert.True(laser == null);

        // Gun 1 parents its slap effect to "gun 1". The rocket is then fired from gun 5, and once
        // it ends, the explosion frees the slap's follow object.
        Do("hold 1 1");
        Do("hold 1 mouse 0");
        SlapEffects slap = All<SlapEffects>().Single();
        GameObject follow = slap.follow;
        Assert.Equal("gun 1", slap.transform.parent.name);
        Do("hold 1 5");
        Do("hold 1 mouse 0");
        RocketShot rocket = All<RocketShot>().Single();
        for (int i = 0; i < 20 && rocket != null; i++) Do("wait 1");
        RocketExplosion explosion = All<RocketExplosion>().Single();
        Assert.Null(follow.transform.parent);
        Do("wait 5");
        Assert.True(explosion == null);
        Do("wait 45");
        // Fifty steps after the explosion, both the slap effect and its follow object are gone.
        Assert.True(slap == null && follow == null);
        Assert.Null(wide.collider);
        Assert.NotNull(normal.collider);
        Assert.Empty(Host.Errors);
    }
}
