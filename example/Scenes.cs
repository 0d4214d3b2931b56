/*
 * Builds the contents of the four scenes in code. Register pairs each scene name with the builder
 * method that creates that scene's objects, tags, layers and wired component fields. Game is the
 * largest: it sets one layer collision rule, then builds shared prefabs first and passes them into
 * Hero, Enemy and Building, so one prefab object can fill fields on several components. The
 * helpers below it make small GameObjects. Prefabs come from Host.MakePrefab, while objects that
 * belong to the scene itself are made with new GameObject. One static GUISkin is shared by every
 * GUI script in every scene.
 */
using UnityEngine;

/// <summary>
/// What the Unity player would load from the game's four scene files, built in code: the objects,
/// their names, tags and layers, their components with the inspector fields wired, and prefab
/// templates for all that the scripts instantiate. The art is blank placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Layer numbers given to the objects below. Game stops hero and hero-shot layers from
    /// colliding, and ShooterGameCamera leaves the player's layer out of its aim ray.
    /// </summary>
    public const int HeroLayer = 8, HeroShotLayer = 9, EnemyLayer = 10, IgnoreRaycastLayer = 2;
    /// <summary>
    /// One skin object assigned to the GUI components of all four scenes.
    /// </summary>
    static readonly GUISkin skin = new GUISkin();

    /// <summary>Build indexes 0 to 3.</summary>
    public static void Register()
    {
        // The registration order gives the build indexes; Scene1 is the one Program loads first.
        Host.RegisterScene("Scene1", StartMenu);
        Host.RegisterScene("Scene2", Game);
        Host.RegisterScene("Scene3", StartingStory);
        Host.RegisterScene("Scene4", Ending);
    }

    static void StartMenu()
    {
        MakeCamera("Main Camera", null);
        StartMenuGui menu = new GameObject("start menu").AddComponent<StartMenuGui>();
        menu.gSkin = skin;
        menu.backGround = new Texture("background", 800, 600);
        // Named "kong" because KongregatePage sends OnKongregateAPILoaded to
        // GameObject.Find("kong"), and tagged "kong" because DataManager.KongReport looks it up
        // with FindWithTag.
        GameObject kong = new GameObject("kong") { tag = "kong" };
        kong.AddComponent<kongregate>();
    }

    static void StartingStory()
    {
        StartingStory story = new GameObject("story").AddComponent<StartingStory>();
        story.cameras = new Camera[4];
        // MakeCamera with no parent tags every one of these four cameras MainCamera.
        for (int i = 0; i < 4; i++)
            story.cameras[i] = MakeCamera("story camera " + i, null);
        story.cameras[0].tag = "MainCamera";
        story.blackBack = new Texture("black", 800, 600);
        story.guiSkin = skin;
    }

    static void Ending()
    {
        MakeCamera("Main Camera", null);
        EndingStory ending = new GameObject("ending").AddComponent<EndingStory>();
        ending.blackBack = new Texture("black", 800, 600);
        ending.guiSkin = skin;
    }

    static void Game()
    {
        // The hero sits on HeroLayer and its rockets, grenades and explosion on HeroShotLayer, so
        // the hero's own shots pass through its body.
        Physics.IgnoreLayerCollision(HeroLayer, HeroShotLayer, true);
        // ShooterGameCamera moves this target every LateUpdate; the weapons, GrenadeThrow and
        // GunAimer all aim at it.
        Transform aim = new GameObject("aim target") { tag = "AimTarget" }.transform;
        // Centred at y -10 with height 20, so its top is at y 0, just under the hero placed at y
        // 1. It is also handed to EnemySpawning so PreSpawnTest ignores it.
        GameObject floor = Box("floor", null, new Vector3(0, -10, 0), new Vector3(4000, 20, 4000), Color.grey, true);

        GameObject particles = Particles("particles");
        GameObject explosion = Explosion("explosion", HeroShotLayer, particles);
        GameObject hero = Hero(aim, particles, explosion);

        // player and aimTarget are set here, before the camera's Start reads player.eulerAngles
        // and player's layer.
        ShooterGameCamera shooter = MakeCamera("Main Camera", null).gameObject.AddComponent<ShooterGameCamera>();
        shooter.player = hero.transform;
        shooter.aimTarget = aim;

        GameObject controller = new GameObject("controller") { tag = "controller" };
        MenuController menu = controller.AddComponent<MenuController>();
        menu.skin = skin;
        menu.cam = shooter;
        controller.AddComponent<GameHud>().guiSkin = skin;

        // PreSpawnTest finds this object by the "game area" tag and sends it SpawnGood or
        // SpawnBad, which EnemySpawning receives.
        GameObject area = new GameObject("game area") { tag = "game area" };
        EnemySpawning spawning = area.AddComponent<EnemySpawning>();
        GameObject laser = Laser("enemy laser", Color.red);
        // The bomb and its explosion stay on layer 0, which still collides with HeroLayer, unlike
        // the hero's own HeroShotLayer shots.
        GameObject bomb = Shot("bomb", 0, 3, true);
        bomb.AddComponent<DropBomb>().explosion = Explosion("bomb explosion", 0, particles);
        spawning.civilianPrefab = Enemy("civilian", 0, laser, bomb);
        spawning.policePrefabs = new GameObject[7];
        // Police levels 1 to 7 fill indexes 0 to 6.
        for (int level = 1; level <= 7; level++)
            spawning.policePrefabs[level - 1] = Enemy("police " + level, level, laser, bomb);
        // A trigger on the Ignore Raycast layer, so the camera's aim ray passes through it.
        GameObject tester = Host.MakePrefab("spawn tester");
        tester.layer = IgnoreRaycastLayer;
        tester.AddComponent<BoxCollider>().isTrigger = true;
        tester.AddComponent<Renderer>();
        tester.AddComponent<PreSpawnTest>();
        spawning.preSpawnTest = tester;
        GameObject enlarge = Host.MakePrefab("enlarge test");
        enlarge.layer = IgnoreRaycastLayer;
        enlarge.AddComponent<BoxCollider>().isTrigger = true;
        enlarge.AddComponent<EnlargeBugFix>();
        spawning.enlargeTest = enlarge;
        spawning.floor = floor;

        // On the same object as EnemySpawning, so the SpawnStart message it sends after placing
        // the buildings reaches EnemySpawning.
        BuildingSpawning buildings = area.AddComponent<BuildingSpawning>();
        // BuildingSpawning picks one of these at random for each grid spot.
        buildings.buildings = new GameObject[]
        {
            Building("tower", 4, new Vector3(40, 30, 40), new Color(0.6f, 0.6f, 0.7f), particles),
            Building("house", 2, new Vector3(50, 20, 30), new Color(0.7f, 0.5f, 0.4f), particles),
        };
    }

    static GameObject Hero(Transform aim, GameObject particles, GameObject explosion)
    {
        // Boxes made under the hero copy its layer, so its parts are on HeroLayer as well.
        GameObject hero = new GameObject("bad robot") { tag = "Player", layer = HeroLayer };
        hero.transform.position = new Vector3(0, 1, 0);
        CharacterController body = hero.AddComponent<CharacterController>();
        // Height 30 with centre at 15 puts the capsule's bottom at the hero's origin.
        body.height = 30;
        body.radius = 8;
        body.center = new Vector3(0, 15, 0);
        Animation animation = hero.AddComponent<Animation>();
        animation.AddClip(new AnimationClip("slap", 0.5f), "slap");
        animation.AddClip(new AnimationClip("rifleHold", 1), "rifleHold");
        animation.AddClip(new AnimationClip("slapHold", 1), "slapHold");
        hero.AddComponent<HeroMoveController>();

        GameObject torso = Box("torso", hero.transform, new Vector3(0, 14, 0), new Vector3(14, 16, 10), Color.grey, true);
        GameObject head = Box("head", hero.transform, new Vector3(0, 26, 0), new Vector3(8, 8, 8), Color.grey, true);
        // Made directly rather than through Box, so its layer is set by hand; the guns hang from
        // it and GunAimer turns it.
        Transform spine = new GameObject("spine") { layer = HeroLayer }.transform;
        spine.parent = hero.transform;
        spine.localPosition = new Vector3(0, 20, 0);

        HeroHealthController health = hero.AddComponent<HeroHealthController>();
        // Has no collider, and its renderer starts hidden.
        health.energyShield = Box("energy shield", hero.transform, new Vector3(0, 15, 0), new Vector3(40, 40, 40), Color.blue, false);
        health.energyShield.renderer.enabled = false;
        health.hitParticles = particles;
        health.hitSound = Sound("robot hit");

        GameObject laser = Laser("laser", Color.yellow);
        GameObject slap = Host.MakePrefab("slap effect");
        slap.AddComponent<SlapEffects>().follow = ParticleChild(slap.transform, false);
        OneShotParticles(slap, 1);
        GameObject rocket = Shot("rocket", HeroShotLayer, 2, false);
        rocket.AddComponent<RocketShot>().explosion = explosion;
        // Indexed by weapon: slap for weapon 1, one shared laser prefab for weapons 2 to 4, and
        // the rocket for weapon 5.
        GameObject[] flashes = { slap, laser, laser, laser, rocket };
        WeaponStateController[] weapons = new WeaponStateController[5];
        for (int i = 0; i < 5; i++)
        {
            WeaponStateController weapon = weapons[i] = hero.AddComponent<WeaponStateController>();
            weapon.weaponNumber = i + 1;
            weapon.weaponType = (WeaponType)i;
            weapon.spine = spine;
            // Each weapon gets its own gun box, all at the same spot under the spine.
            weapon.rightGun = Box("gun " + (i + 1), spine, new Vector3(8, 0, 6), new Vector3(2, 2, 12), Color.black, false).transform;
            weapon.aimTarget = aim;
            weapon.muzzleFlash = flashes[i];
            weapon.accuracy = 0;
            weapon.attackSound = Sound("shot " + (i + 1));
        }
        // Per-weapon values are set after the loop; accuracy was set to 0 inside it, so weapons 1
        // and 5 keep 0.
        weapons[0].energyCost = 5;
        weapons[0].firingSpeed = 0.5f;
        weapons[1].firingSpeed = 0.3f;
        weapons[1].accuracy = 0.05f;
        weapons[2].firingSpeed = 0.8f;
        weapons[2].numShots = 6;
        weapons[2].accuracy = 0.2f;
        weapons[3].firingSpeed = 0.1f;
        weapons[3].accuracy = 0.1f;
        weapons[4].firingSpeed = 1;

        GrenadeThrow grenades = hero.AddComponent<GrenadeThrow>();
        grenades.aimTarget = aim;
        grenades.grenadePrefab = Shot("grenade", HeroShotLayer, 3, true);
        grenades.grenadePrefab.AddComponent<GrenadeShot>().explosion = explosion;

        HeroExploder exploder = hero.AddComponent<HeroExploder>();
        exploder.ExplodeParts = new[] { torso, head };
        exploder.hitParticles = particles;
        GunAimer aimer = hero.AddComponent<GunAimer>();
        aimer.aimPivot = new[] { spine };
        aimer.aimTarget = aim;
        // Two bars: i = 0 is the health bar and i = 1 the energy bar.
        for (int i = 0; i < 2; i++)
        {
            ProgressBar bar = hero.AddComponent<ProgressBar>();
            bar.healthController = health;
            bar.healthBar = i == 0;
            bar.foregroundTexture = new Texture(i == 0 ? "health" : "energy", 256, 16);
            bar.backgroundTexture = new Texture("bar", 256, 16);
            bar.shieldImage = new Texture("shield", 60, 60);
        }
        hero.AddComponent<CharacterShadow>();
        // Parented to the hero, so MakeCamera tags it Untagged and Camera.main still finds the
        // main camera. CharacterShadowHelper passes this camera's render events to
        // CharacterShadow.
        MakeCamera("shadow camera", hero.transform).gameObject.AddComponent<CharacterShadowHelper>();
        return hero;
    }

    /// <summary>A civilian (level 0) or police of a level; level 7 is the boss.</summary>
    static GameObject Enemy(string name, int level, GameObject laser, GameObject bomb)
    {
        GameObject enemy = Host.MakePrefab(name);
        enemy.layer = EnemyLayer;
        // The boss's size of 2 doubles its body and boxes; for example the body height becomes 44
        // and the radius 12.
        float size = level == 7 ? 2 : 1;
        CharacterController body = enemy.AddComponent<CharacterController>();
        body.height = 22 * size;
        body.radius = 6 * size;
        body.center = new Vector3(0, 11 * size, 0);
        Animation animation = enemy.AddComponent<Animation>();
        animation.AddClip(new AnimationClip("rolling", 1), "rolling");
        GameObject torso = Box("torso", enemy.transform, new Vector3(0, 10, 0) * size, new Vector3(10, 12, 8) * size, Color.grey, true);
        GameObject head = Box("head", enemy.transform, new Vector3(0, 19, 0) * size, new Vector3(6, 5, 6) * size, Color.grey, true);
        HealthController health = enemy.AddComponent<HealthController>();
        // Civilians and level 1 police get 20; the others get 20 per level, so the level 7 boss
        // gets 140.
        health.health = health.maxHealth = level == 0 ? 20 : 20 * level;
        enemy.AddComponent<CivilianDeathController>();
        enemy.AddComponent<RobotGlowing>().GlowingObjects = new[] { head };
        if (level == 0)
        {
            enemy.AddComponent<CivilianAI>();
            RobotColoring coloring = enemy.AddComponent<RobotColoring>();
            coloring.coloredObjects = new[] { torso };
            coloring.newColor = new Color(0.3f, 0.5f, 0.8f);	// civilians' paint
        }
        else
        {
            CivilianPoliceAI police = enemy.AddComponent<CivilianPoliceAI>();
            police.policeLevel = level;
            police.weapon = new GameObject("weapon") { layer = EnemyLayer }.transform;
            police.weapon.parent = enemy.transform;
            police.weapon.localPosition = new Vector3(7, 14, 4) * size;
            // Four parts under the weapon: the gun boxes are 2 units wide, while the sword boxes
            // start at zero scale.
            foreach (string part in new[] { "military gun R", "military gun L", "sword scaling R", "sword scaling L" })
                Box(part, police.weapon, Vector3.zero, part.StartsWith("sword") ? Vector3.zero : Vector3.one * 2, Color.black, false);
            police.muzzleFlash = laser;
            police.bombDrop = bomb;
            animation.AddClip(new AnimationClip("enemyAim", 1), "enemyAim");
            animation.AddClip(new AnimationClip("enemyAimFinished", 1), "enemyAimFinished");
        }
        return enemy;
    }

    static GameObject Building(string name, int floors, Vector3 floorSize, Color color, GameObject particles)
    {
        GameObject building = Host.MakePrefab(name);
        BuildingExploder exploder = building.AddComponent<BuildingExploder>();
        // A plate 10 units wider than a floor in x and z, with its centre half a unit up.
        exploder.houseFloor = new[] { Box("house floor", building.transform, new Vector3(0, 0.5f, 0), new Vector3(floorSize.x + 10, 1, floorSize.z + 10), Color.black, false) };
        exploder.destructibles = new GameObject[floors];
        for (int i = 0; i < floors; i++)
            exploder.destructibles[i] = Box("part " + i, building.transform, new Vector3(0, 1 + floorSize.y * (i + 0.5f), 0), floorSize, color, true);
        exploder.settleParticles = exploder.hitParticles = exploder.houseDeadParticles = particles;
        exploder.hitSound = Sound("building hit");
        exploder.houseDeadSound = Sound("building falls");
        return building;
    }

    static GameObject Laser(string name, Color color)
    {
        GameObject laser = Host.MakePrefab(name);
        LaserShotCylinder shot = laser.AddComponent<LaserShotCylinder>();
        shot.laserColors = new[] { color, Color.black };
        shot.laserTime = 0.3f;
        Box("beam", laser.transform, Vector3.zero, new Vector3(2, 1, 1), color, false);
        return laser;
    }

    /// <summary>A small projectile with a collider and a rigidbody.</summary>
    static GameObject Shot(string name, int layer, float mass, bool gravity)
    {
        GameObject shot = Host.MakePrefab(name);
        shot.layer = layer;
        // A 3-unit box collider; the rigidbody's mass and gravity come from the caller.
        shot.AddComponent<BoxCollider>().size = Vector3.one * 3;
        shot.AddComponent<Renderer>();
        Rigidbody body = shot.AddComponent<Rigidbody>();
        body.mass = mass;
        body.useGravity = gravity;
        return shot;
    }

    static GameObject Explosion(string name, int layer, GameObject particles)
    {
        GameObject explosion = Host.MakePrefab(name);
        explosion.layer = layer;
        explosion.AddComponent<BoxCollider>().size = Vector3.one * 40;
        // Kinematic, so physics does not move the 40-unit explosion box.
        explosion.AddComponent<Rigidbody>().isKinematic = true;
        explosion.AddComponent<RocketExplosion>().explosionSound = Sound("explosion");
        // A one-shot particle child whose animator has autodestruct set.
        ParticleChild(explosion.transform, true).AddComponent<ParticleAnimator>().autodestruct = true;
        return explosion;
    }

    /// <summary>An effect that leaves its particles standing and removes itself.</summary>
    static GameObject Particles(string name)
    {
        GameObject effect = Host.MakePrefab(name);
        effect.AddComponent<DetachChildrenAndDestroy>();
        ParticleChild(effect.transform, true).AddComponent<ParticleAnimator>().autodestruct = true;
        return effect;
    }

    static GameObject ParticleChild(Transform parent, bool oneShot)
    {
        GameObject child = new GameObject("particles");
        child.transform.parent = parent;
        EllipsoidParticleEmitter emitter = child.AddComponent<EllipsoidParticleEmitter>();
        // A one-shot child emits at once. Otherwise emit starts off and gets a plain animator
        // without autodestruct; SlapEffects.follow uses that kind.
        emitter.oneShot = oneShot;
        emitter.emit = oneShot;
        if (!oneShot) child.AddComponent<ParticleAnimator>();
        return child;
    }

    static void OneShotParticles(GameObject go, float energy)
    {
        EllipsoidParticleEmitter emitter = go.AddComponent<EllipsoidParticleEmitter>();
        // Unlike ParticleChild, this puts the emitter on the object itself, with maxEnergy taken
        // from the caller.
        emitter.oneShot = emitter.emit = true;
        emitter.maxEnergy = energy;
        go.AddComponent<ParticleAnimator>().autodestruct = true;
    }

    /// <summary>A blank placeholder sound, one second long.</summary>
    static AudioClip Sound(string name) { return new AudioClip(name, 1); }

    static Camera MakeCamera(string name, Transform parent)
    {
        // Root cameras are tagged MainCamera and child cameras Untagged.
        GameObject go = new GameObject(name) { tag = parent == null ? "MainCamera" : "Untagged" };
        go.transform.parent = parent;
        return go.AddComponent<Camera>();
    }

    /// <summary>A box of the given size with a renderer of that colour, and a collider if asked.</summary>
    static GameObject Box(string name, Transform parent, Vector3 localPosition, Vector3 size, Color color, bool solid)
    {
        GameObject box = new GameObject(name);
        if (parent != null)
        {
            // A child takes its parent's layer, so root boxes such as the floor stay on layer 0,
            // which is the camera's obstacles mask.
            box.layer = parent.gameObject.layer;
            box.transform.parent = parent;
        }
        box.transform.localPosition = localPosition;
        // The scale is the box's size in world units when it has no parent; under a parent it is
        // relative to the parent's scale.
        box.transform.localScale = size;
        if (solid) box.AddComponent<BoxCollider>();
        box.AddComponent<Renderer>().material.color = color;
        return box;
    }
}
