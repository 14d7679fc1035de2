/*
 * Builds the two runnable scenes in code and then hands them to Engine.Load. Menu and TestRoom
 * both go through BuildMain, which resets the engine and the static lists and adds Account ahead
 * of the other managers. BuildMain then fills the database and builds the player, HUD, menus and
 * prefabs. Each scene then adds its rooms and calls Engine.Load last. Small factories create plain
 * objects, UI nodes, screens, texts, images, sprites, sounds and box colliders. Screens and named
 * sprites are recorded in ScreenList and SpriteNames, which Commands.Show reads and Begin clears
 * for each new scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Builds the scenes the way the engine would load them: every object, component and reference
/// that the scripts expect, the layer names, and the game's data. Missing art is a blank
/// placeholder: plain sprites, textures and materials.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// These numbers are used both for names in Begin and as bit masks, such as 1 &lt;&lt;
    /// EnemyLayer, which is 512. Layer 2, named Ignore Raycast in Begin, is written as a bare 2 for
    /// detection circles and loot.
    /// </summary>
    public const int DefaultLayer = 0, CoverLayer = 8, EnemyLayer = 9, PlayerLayer = 10;

    /// <summary>The screens that `show` names when they are active.</summary>
    public static readonly List<GameObject> ScreenList = new List<GameObject>();

    /// <summary>The placeholder sprites, by the name `show` gives them.</summary>
    public static readonly Dictionary<Sprite, string> SpriteNames = new Dictionary<Sprite, string>();

    /// <summary>The main scene: the game started through Account.</summary>
    public static void Menu(string prefsPath)
    {
        World world = BuildMain(prefsPath);
        LevelManager levels = world.levels;
        // Level 1 has target time 90 and reward 500. Its one room gets enemies at P1 and Q, both
        // given weapon 0. Rooms sit 100 units apart along x, so they never overlap.
        levels.Campaign.Add(Level(90, 500, BuildRoom("Level 1 Room 1", new Vector3(0, 0, 0), world, false, 0, 0)));
        // Level 2 has two rooms: the first with weapon 0 at P1 only, the second with weapon 0 at
        // P1 and weapon 2 at Q.
        levels.Campaign.Add(Level(180, 1000, BuildRoom("Level 2 Room 1", new Vector3(100, 0, 0), world, false, 0),
            BuildRoom("Level 2 Room 2", new Vector3(200, 0, 0), world, false, 0, 2)));

        GameObject loading = new GameObject("Loading");
        LoadingScreen loadingScreen = loading.AddComponent<LoadingScreen>();
        // The loading screen is built hidden but registered, so show names it only while it is on.
        loadingScreen.LoadingScreenObject = Screen("LoadingScreen", world.canvas, false);

        // The tutorial's trigger stands in its room, past the start.
        Room tutorialRoom = BuildRoom("Tutorial Room", new Vector3(-100, 0, 0), world, true, 0);
        // Its 4 by 2 by 1 trigger, centred 3 units in from the room origin, spans z 2.5 to 3.5.
        // That lies between the spawn and the cover at z 5.
        GameObject tutorial = new GameObject("Tutorial");
        tutorial.AddComponent<Tutorial>().TutorialRoom = tutorialRoom;
        tutorial.transform.position = new Vector3(-100, 1, 3);
        Box(tutorial, new Vector3(4, 2, 1), true);

        Engine.Load();
    }

    /// <summary>
    /// The test-room scene: the managers of the main scene, whose account SoundManager.Init
    /// reads, with no campaign; TestRoom then plays its room on the first variation.
    /// </summary>
    public static void TestRoom(string prefsPath)
    {
        World world = BuildMain(prefsPath);
        // This scene shows the HUD from the start, while Menu leaves it hidden.
        world.hud.SetActive(true);
        TestRoom testRoom = new GameObject("TestRoom").AddComponent<TestRoom>();
        // Enemies stand at P1 with weapon 0 and at Q with weapon 1. BuildRoom returns rooms
        // inactive, so this one is switched on here.
        testRoom.roomToPlay = BuildRoom("Test Room", new Vector3(0, 0, 0), world, false, 0, 1);
        testRoom.roomToPlay.gameObject.SetActive(true);

        Engine.Load();
    }

    /// <summary>The managers, with the account first: its Awake starts them all.</summary>
    static World BuildMain(string prefsPath)
    {
        // Begin must run first: it starts a fresh engine scene and empties the static lists before
        // anything is created.
        Begin(prefsPath);
        GameObject managers = new GameObject("Managers");
        managers.AddComponent<Account>();
        World world = BuildWorld(managers);

        // Menu_Manager is added after BuildWorld because it needs the player's customization.
        // LevelManager is added last, and Menu fills its campaign afterwards.
        Menu_Manager mm = managers.AddComponent<Menu_Manager>();
        mm.PlayerCustomization = world.player.myCustomization;
        BuildMenus(mm, world.canvas);
        world.levels = managers.AddComponent<LevelManager>();
        return world;
    }

    static void Begin(string prefsPath)
    {
        Engine.NewScene();
        Engine.PrefsPath = prefsPath;
        // These lists are static, so without clearing, a second scene would keep the previous
        // scene's screens and sprites.
        ScreenList.Clear();
        SpriteNames.Clear();
        Engine.LayerNames[DefaultLayer] = "Default";
        Engine.LayerNames[2] = "Ignore Raycast";
        Engine.LayerNames[CoverLayer] = "CoverBoxes";
        Engine.LayerNames[EnemyLayer] = "Enemy";
        Engine.LayerNames[PlayerLayer] = "Player";
    }

    /// <summary>
    /// Holds the references passed between builders; levels is set only by BuildMain, after
    /// BuildWorld returns.
    /// </summary>
    class World
    {
        public Player player;
        public Transform canvas;
        public GameObject hud;
        public GameObject lootPrefab;
        public LevelManager levels;
    }

    /// <summary>What both scenes share: the data, the player, the HUD, sound, spawning and cover.</summary>
    static World BuildWorld(GameObject managers)
    {
        World world = new World();
        // Every manager is a component on the one Managers object, and all sounds become its
        // children.
        Database db = managers.AddComponent<Database>();
        GameManager gm = managers.AddComponent<GameManager>();
        UIManager ui = managers.AddComponent<UIManager>();
        SoundManager sound = managers.AddComponent<SoundManager>();
        SpawnManager spawn = managers.AddComponent<SpawnManager>();
        CoverManager cover = managers.AddComponent<CoverManager>();

        sound.MenuMusic = Audio("MenuMusic", managers);
        sound.ActionMusic = Audio("ActionMusic", managers);
        sound.SneakMusic = Audio("SneakMusic", managers);
        sound.lootPickup = Audio("LootPickup", managers);
        sound.death = Audio("Death", managers);
        sound.buySound = Audio("BuySound", managers);

        // The database must be filled before the fx list and the player are built, since both read
        // its weapon and item lists.
        FillDatabase(db, managers);
        List<AudioSource> fx = new List<AudioSource>();
        foreach (Database.Weapon weapon in db.Weapons) fx.Add(weapon.audio);
        // fx follows the database weapon order, so fx[i] is the shot sound of db.Weapons[i].
        sound.fx = fx.ToArray();

        world.player = BuildPlayer(db);
        gm.player = world.player;
        gm.mainCam = world.player.mainCam;

        world.canvas = new GameObject("Canvas", typeof(RectTransform)).transform;
        world.hud = BuildHud(ui, world.canvas);

        // Loot, enemy and cover-jump objects are each built once and turned into prefabs. The
        // enemy prefab is the only entry in the spawn pool.
        world.lootPrefab = Engine.Prefab(BuildLoot());
        spawn.EnemiesPool.Add(Engine.Prefab(BuildEnemy()).transform);
        cover.CoverJumpPrefab = Engine.Prefab(BuildCoverJump());
        return world;
    }

    static void FillDatabase(Database db, GameObject managers)
    {
        db.PlayerStats = new Database.CharacterStats { Name = "Player", Health = 100, MaxHealth = 100, MoveSpeed = 4 };
        db.Enemies.Add(new Database.CharacterStats { Name = "Guard", Health = 100, MaxHealth = 100, MoveSpeed = 2 });

        // Only the 10/9 mm pool starts with 50 rounds; the other two leave Amount and StartAmount
        // unset.
        db.ammoPool.Add(new Database.AmmoPool { Name = "10/9 mm", shopName = "10/9 mm rounds", ammoType = Database.AmmoType.mm10_9, Amount = 50, StartAmount = 50 });
        db.ammoPool.Add(new Database.AmmoPool { Name = "5.56 mm", shopName = "5.56 mm rounds", ammoType = Database.AmmoType.mm5_56 });
        db.ammoPool.Add(new Database.AmmoPool { Name = "10 gauge", shopName = "10 gauge shells", ammoType = Database.AmmoType.gauge10 });

        // After the ammo type the arguments are damage, speed, ammo per shot, clip, reload time,
        // hit chance, soft price, hard price, drop chance and DPS. List order sets each weapon's
        // index, from Pistol at 0 to Rifle at 3.
        db.Weapons.Add(Weapon(db, managers, "Pistol", Database.WeaponType.Pistol, Database.AmmoType.mm10_9, 20, 0.5f, 1, 10, 1.5f, 80, 0, 0, 50, 100));
        db.Weapons.Add(Weapon(db, managers, "Machinegun", Database.WeaponType.Machinegun, Database.AmmoType.mm5_56, 10, 0.125f, 1, 30, 2.5f, 60, 1200, 400, 30, 120));
        db.Weapons.Add(Weapon(db, managers, "Shotgun", Database.WeaponType.Machinegun, Database.AmmoType.gauge10, 60, 1f, 2, 6, 3f, 70, 2000, 700, 20, 150));
        db.Weapons.Add(Weapon(db, managers, "Rifle", Database.WeaponType.Rifle, Database.AmmoType.mm5_56, 50, 1f, 1, 5, 2f, 90, 3000, 1000, 10, 150));

        // Clothing, hats and glasses each get three items with a free one first, and BuildPlayer
        // pairs them by index.
        db.Clothing.Add(Item("Suit", 0, 0));
        db.Clothing.Add(Item("Camo", 500, 150));
        db.Clothing.Add(Item("Tuxedo", 2000, 600));
        db.Hats.Add(Item("No hat", 0, 0));
        db.Hats.Add(Item("Cap", 300, 100));
        db.Hats.Add(Item("Beret", 800, 250));
        db.Glasses.Add(Item("No glasses", 0, 0));
        db.Glasses.Add(Item("Shades", 200, 60));
        db.Glasses.Add(Item("Monocle", 1500, 500));
    }

    static Database.Weapon Weapon(Database db, GameObject managers, string name, Database.WeaponType type, Database.AmmoType ammo,
        float damage, float speed, int ammoPerShot, int clip, float reload, int hitChance, int soft, int hard, float dropChance, float dps)
    {
        // Made the way the engine's serializer makes it, without a constructor.
        Database.Weapon w = (Database.Weapon)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(Database.Weapon));
        // No constructor or field initializer runs, so every field not set below stays null or
        // zero.
        w.Name = name;
        w.WeaponType = type;
        w.ammoType = ammo;
        // myIndex is the count before this weapon is added. It equals the weapon's index only
        // because FillDatabase adds each weapon right after making it.
        w.myIndex = db.Weapons.Count;
        w.Icon = Sprite(name + " icon");
        w.DamageStart = w.Damage = damage;
        w.SpeedStart = w.Speed = speed;
        w.AmmoPerShot = ammoPerShot;
        w.ClipSizeStart = w.ClipSize = w.CurrentClip = clip;
        w.ReloadTimeStart = w.ReloadSpeed = reload;
        w.DPS = dps;
        w.hitChance = hitChance;
        // Every weapon starts with 200 rounds, which is also its limit.
        w.ammoLimit = w.Ammo = 200;
        w.SoftPrice = soft;
        w.HardPrice = hard;
        w.DropChance = dropChance;
        w.audio = Audio(name + " shot", managers);
        w.animation = new AnimationClip { length = 0.5f };
        return w;
    }

    static Database.CustomizeItem Item(string name, int soft, int hard)
    {
        return new Database.CustomizeItem { Name = name, SoftPrice = soft, HardPrice = hard };
    }

    static Player BuildPlayer(Database db)
    {
        GameObject go = new GameObject("Player");
        // The player is on layer 10, the layer that enemies lock onto through their mask.
        go.layer = PlayerLayer;
        Player player = go.AddComponent<Player>();
        FirstPersonController controller = go.AddComponent<FirstPersonController>();
        // The player's position is its eyes: the body reaches 1.6 units down to its feet.
        Box(go, new Vector3(0.8f, 2, 0.8f), false).center = new Vector3(0, -0.6f, 0);
        go.AddComponent<Rigidbody>();

        // The camera sits at the player's origin, which is eye height.
        GameObject cam = Child("Camera", go.transform, Vector3.zero);
        player.mainCam = cam.AddComponent<Camera>();
        cam.AddComponent<LayerDistance>();

        Character character = BuildCharacter(go.transform);
        // The character model is lowered 1.6 units so its feet meet the bottom of the body box,
        // which spans y -1.6 to 0.4 around the eyes.
        character.transform.localPosition = new Vector3(0, -1.6f, 0);
        PlayerCustomization custom = go.AddComponent<PlayerCustomization>();
        custom.playerMaterial = new Material();
        // Each step adds a skin, a hat and a pair of glasses, so Hats and Glasses need at least as
        // many items as Clothing; each has three. Hats and glasses start inactive.
        for (int i = 0; i < db.Clothing.Count; i++)
        {
            custom.Skins.Add(new Texture2D());
            custom.Hats.Add(Child(db.Hats[i].Name, character.HeadSocket, Vector3.zero, false));
            custom.Glasses.Add(Child(db.Glasses[i].Name, character.HeadSocket, Vector3.zero, false));
        }
        // One inactive model is made per database weapon, in the same order.
        foreach (Database.Weapon weapon in db.Weapons)
            custom.Weapons.Add(WeaponModel(weapon.Name, character.WeaponSocket));

        player.playerController = controller;
        player.animationCharacter = character;
        player.myCustomization = custom;
        player.myCharacter = new Database.CharacterStats();
        // The lock-on mask is layer 9 (512), and the ignore mask is layer 0 (1).
        player.LockOnLayers = 1 << EnemyLayer;
        player.IgnoreLayers = 1 << DefaultLayer;
        controller.player = player;
        controller.cameraTransform = cam.transform;
        return player;
    }

    static Character BuildCharacter(Transform parent)
    {
        GameObject go = Child("Character", parent, Vector3.zero);
        Character character = go.AddComponent<Character>();
        character.animator = go.AddComponent<Animator>();
        // The weapon socket sits at 1.3 up and 0.3 to the side and forward; the head socket sits
        // at 1.7.
        character.WeaponSocket = Child("WeaponSocket", go.transform, new Vector3(0.3f, 1.3f, 0.3f)).transform;
        character.HeadSocket = Child("HeadSocket", go.transform, new Vector3(0, 1.7f, 0)).transform;
        return character;
    }

    static WeaponModel WeaponModel(string name, Transform parent)
    {
        GameObject go = Child(name, parent, Vector3.zero, false);
        WeaponModel model = go.AddComponent<WeaponModel>();
        // The muzzle sits half a unit forward of the model, and both start inactive.
        model.Muzzle = Child("Muzzle", go.transform, new Vector3(0, 0, 0.5f), false).transform;
        return model;
    }

    static GameObject BuildEnemy()
    {
        GameObject go = new GameObject("Enemy");
        go.layer = EnemyLayer;
        Enemy enemy = go.AddComponent<Enemy>();
        enemy.myBox = Box(go, new Vector3(1, 2, 1), false);
        enemy.animationCharacter = BuildCharacter(go.transform);
        // Weapon meshes and sounds are indexed alike: 0 is the handgun and 1 is the long gun.
        enemy.WeaponMeshes.Add(WeaponModel("Handgun", enemy.animationCharacter.WeaponSocket).gameObject);
        enemy.WeaponMeshes.Add(WeaponModel("Longgun", enemy.animationCharacter.WeaponSocket).gameObject);
        enemy.WeaponSounds.Add(Audio("Handgun shot", go));
        enemy.WeaponSounds.Add(Audio("Longgun shot", go));
        // The health bar anchor is at 2.2, the lock-on point at 1.5, and the loot point one unit
        // in front at ground level.
        enemy.healthBarPoint = Child("HealthBarPoint", go.transform, new Vector3(0, 2.2f, 0)).transform;
        enemy.lockOnPoint = Child("LockOnPoint", go.transform, new Vector3(0, 1.5f, 0)).transform;
        enemy.lootPoint = Child("LootPoint", go.transform, new Vector3(0, 0, 1)).transform;
        enemy.mySkinnedRender = Child("Body", go.transform, Vector3.zero).AddComponent<SkinnedMeshRenderer>();
        enemy.mat = new Material();
        enemy.targettedMat = new Material();
        // mat and targettedMat are separate blank materials, and the body starts with mat.
        enemy.mySkinnedRender.material = enemy.mat;
        enemy.AlertCircle = Child("AlertCircle", go.transform, Vector3.zero);
        // The enemy locks onto the player layer, 10 (1024), and ignores layer 0.
        enemy.LockOnLayers = 1 << PlayerLayer;
        enemy.IgnoreLayers = 1 << DefaultLayer;

        // Detection circles: the outer one warns, the inner one alerts when the player is in front.
        Detection(go, false, 16);
        Detection(go, true, 8);
        return go;
    }

    static void Detection(GameObject enemy, bool inner, float size)
    {
        GameObject go = Child(inner ? "InnerCircle" : "OuterCircle", enemy.transform, Vector3.zero);
        go.layer = 2;
        go.AddComponent<Detection>().isInnerCircle = inner;
        // The trigger is size wide on x and z and 4 tall. Its centre is raised to 1, so it spans y
        // -1 to 3. The outer circle of 16 reaches 8 units each way, and the inner circle reaches
        // 4.
        Box(go, new Vector3(size, 4, size), true).center = new Vector3(0, 1, 0);
    }

    static GameObject BuildLoot()
    {
        GameObject go = new GameObject("Loot");
        go.layer = 2;
        Loot loot = go.AddComponent<Loot>();
        Box(go, new Vector3(1.5f, 2, 1.5f), true);
        // WeaponMeshes is written by index, so Loot must already hold at least two slots: 0 for
        // the handgun and 1 for the long gun, as on the enemy.
        loot.WeaponMeshes[0] = Child("Handgun", go.transform, Vector3.zero, false);
        loot.WeaponMeshes[1] = Child("Longgun", go.transform, Vector3.zero, false);
        return go;
    }

    /// <summary>A jump along cover: out to the side and back in, two units further.</summary>
    static GameObject BuildCoverJump()
    {
        GameObject go = new GameObject("CoverJump");
        CoverJump jump = go.AddComponent<CoverJump>();
        Transform start = Child("Node0", go.transform, Vector3.zero).transform;
        Transform middle = Child("Node1", go.transform, new Vector3(1, 0, -1)).transform;
        Transform end = Child("Node2", go.transform, new Vector3(2, 0, 0)).transform;
        // The nodes form a chain: start, then a step one unit to the side and back, then the end
        // at x 2.
        jump.Nodes.Add(new CoverJump.Node { thisNode = start, nextNode = middle });
        jump.Nodes.Add(new CoverJump.Node { thisNode = middle, nextNode = end });
        // The end node has no next node, which closes the chain.
        jump.Nodes.Add(new CoverJump.Node { thisNode = end });
        return go;
    }

    /// <summary>
    /// A room, all positions from its origin: the spawn at eye height facing +z, a cover 5 units
    /// ahead, a wall that hides P3 from the cover, a patrol chain P1 (0,0,20) - P2 (8,0,20) - P3 (8,0,28), a lone post Q
    /// (-6,0,24) on the second radar level, a height transition to the right and the exit at
    /// (0,0,40). Enemies stand at P1, then Q, with the weapons given.
    /// </summary>
    static Room BuildRoom(string name, Vector3 origin, World world, bool tutorial, params int[] weapons)
    {
        GameObject go = new GameObject(name);
        go.transform.position = origin;
        Room room = go.AddComponent<Room>();
        room.LootPrefab = world.lootPrefab;

        // The cover trigger is 3 wide and 1 deep, centred 5 units ahead at height 1, on layer 8.
        GameObject coverBox = Child("Cover", go.transform, new Vector3(0, 1, 5));
        coverBox.layer = CoverLayer;
        coverBox.AddComponent<Cover>();
        Box(coverBox, new Vector3(3, 2, 1), true);
        // As a solid box, the wall's centre is raised 1.5. It stands from y 0 to 3, x 3 to 5 and z
        // 15.5 to 16.5.
        Box(Child("Wall", go.transform, new Vector3(4, 0, 16)), new Vector3(2, 3, 1), false);
        GameObject height = Child("HeightTransition", go.transform, new Vector3(4, 1, 0));
        // toLevel is 1, the same radar level that post Q is given.
        height.AddComponent<HeightTransition>().toLevel = 1;
        Box(height, new Vector3(1, 2, 1), true);

        // Enemies start walking only from a post with no wait time.
        Waypoint p1 = Waypoint("P1", go.transform, new Vector3(0, 0, 20), 0f);
        Waypoint p2 = Waypoint("P2", go.transform, new Vector3(8, 0, 20), 0.5f);
        Waypoint p3 = Waypoint("P3", go.transform, new Vector3(8, 0, 28), 1f);
        Waypoint q = Waypoint("Q", go.transform, new Vector3(-6, 0, 24), 0f);
        q.radarLevel = 1;
        // Forward links run P1 to P2 to P3 and reverse links run back, so the chain can be walked
        // both ways. Q has no links.
        p1.WaypointConnections.Add(p2);
        p2.WaypointConnections.Add(p3);
        p2.ReverseWaypointConnections.Add(p1);
        p3.ReverseWaypointConnections.Add(p2);

        Room.Variation variation = new Room.Variation();
        // The spawn is at eye height 1.6, matching the player's origin.
        variation.Spawn = Child("Spawn", go.transform, new Vector3(0, 1.6f, 0)).transform;
        GameObject exit = Child("Exit", go.transform, new Vector3(0, 1, 40));
        // Only the tutorial room's exit is flagged as the tutorial exit.
        exit.AddComponent<Exit>().isTutorial = tutorial;
        Box(exit, new Vector3(3, 2, 1), true);
        variation.Exit = exit.transform;
        // Posts are filled in order, so at most two weapons can be given; a third would index past
        // this array.
        Waypoint[] posts = { p1, q };
        for (int i = 0; i < weapons.Length; i++)
            variation.EnemySpawns.Add(new Room.EnemySpawn { Waypoint = posts[i], Weapon = weapons[i] });
        room.Variations.Add(variation);

        // Rooms start inactive, and TestRoom switches its room on itself.
        go.SetActive(false);
        return room;
    }

    static Waypoint Waypoint(string name, Transform room, Vector3 position, float wait)
    {
        Waypoint waypoint = Child(name, room, position).AddComponent<Waypoint>();
        waypoint.WaitTime = wait;
        return waypoint;
    }

    static LevelManager.CampaignLevel Level(float targetTime, int reward, params Room[] rooms)
    {
        LevelManager.CampaignLevel level = new LevelManager.CampaignLevel { TargetCompletionTime = targetTime, Reward = reward };
        // Rooms are kept in the order given.
        level.Rooms.AddRange(rooms);
        return level;
    }

    static GameObject BuildHud(UIManager ui, Transform canvas)
    {
        // The HUD screen starts hidden.
        GameObject hud = Screen("HUD", canvas, false);
        ui.InterfaceScreen = hud;
        ui.crossHair = Ui("CrossHair", hud.transform).transform as RectTransform;
        ui.fireReload = Image("Reload", hud.transform);
        // The reload fill starts at 0, so show lists it as fill 0.00.
        ui.fireReload.fillAmount = 0;
        ui.fireAmmo = Text("Ammo", hud.transform);
        ui.maxAmmo = Text("MaxAmmo", hud.transform);
        ui.weaponName = Text("WeaponName", hud.transform);
        // All five weapon icons start hidden.
        ui.PistolIcon = Ui("PistolIcon", hud.transform, false);
        ui.RifleIcon = Ui("RifleIcon", hud.transform, false);
        ui.ShotgunIcon = Ui("ShotgunIcon", hud.transform, false);
        ui.MachinegunIcon = Ui("MachinegunIcon", hud.transform, false);
        ui.BazookaIcon = Ui("BazookaIcon", hud.transform, false);
        ui.PlayerHealth = Image("PlayerHealth", hud.transform);
        ui.EnemiesLeft = Text("EnemiesLeft", hud.transform);
        ui.EnemiesAlerted = Screen("EnemiesAlerted", hud.transform, false);
        ui.FireButton = Ui("FireButton", hud.transform);
        ui.joystick = Ui("Joystick", hud.transform).AddComponent<Joystick>();
        ui.AlertDangerImage = Image("AlertDanger", hud.transform);
        ui.AlertDangerImage.gameObject.SetActive(false);
        ui.damageDirectionHandler = Ui("DamageDirection", hud.transform).AddComponent<DamageDirectionHandler>();
        ui.damageDirectionHandler.Indicator = Screen("DamageIndicator", ui.damageDirectionHandler.transform, false).transform as RectTransform;
        ui.healthBar = Screen("EnemyHealthBar", hud.transform, false).transform as RectTransform;
        // hbStartSize is read after the bar is sized, so it records 100 by 12.
        ui.healthBar.sizeDelta = new Vector2(100, 12);
        ui.hbStartSize = ui.healthBar.sizeDelta;
        ui.healthBarFill = Image("EnemyHealth", ui.healthBar);
        // The first radar starts visible and is the current radar; the second starts hidden.
        ui.firstRadar = Radar("Radar1", hud.transform, true);
        ui.secondRadar = Radar("Radar2", hud.transform, false);
        ui.currentRadar = ui.firstRadar;
        ui.FPS = Text("FPS", hud.transform);

        GameObject end = Screen("EndScreen", canvas, false);
        Menu_EndScreen endScreen = end.AddComponent<Menu_EndScreen>();
        // The end-screen component sits on its own screen object, and EndScreen points back to
        // that object.
        endScreen.EndScreen = end;
        endScreen.RoomLength = Text("Rooms", end.transform);
        endScreen.Kills = Text("Kills", end.transform);
        endScreen.FavoriteWeapon = Text("FavoriteWeapon", end.transform);
        endScreen.CompletionTime = Text("CompletionTime", end.transform);
        endScreen.SpeedTargetAmount = Text("TargetTime", end.transform);
        endScreen.SpeedCompletedImage = Image("SpeedStar", end.transform);
        endScreen.StealthCompletedImage = Image("StealthStar", end.transform);
        endScreen.KillsCompletedImage = Image("GunsBlazingStar", end.transform);
        endScreen.Reward = Text("Reward", end.transform);
        ui.EndScreen = endScreen;

        ui.ContinueCampaignScreen = Screen("ContinueCampaign", canvas, false);
        ui.roomCount = Text("RoomCount", ui.ContinueCampaignScreen.transform);
        // The continue, death and pause screens start hidden and registered, so show names them
        // once shown.
        ui.DeathScreen = Screen("DeathScreen", canvas, false);
        ui.PauseScreen = Screen("PauseScreen", canvas, false);
        return hud;
    }

    static Radar Radar(string name, Transform parent, bool active)
    {
        GameObject go = Screen(name, parent, active);
        Radar radar = go.AddComponent<Radar>();
        radar.thisRadar = go.transform as RectTransform;
        // Each radar is a 200 by 200 screen, visible or hidden as asked.
        radar.thisRadar.sizeDelta = new Vector2(200, 200);
        radar.Exit = Image("ExitMarker", go.transform);
        radar.rotateWithPlayer = true;
        radar.Zoom = 1;
        // The distance curve is empty, with no keys.
        radar.radarDistance = new AnimationCurve();
        // Eight blips are made ahead of time. Each one is hidden, has a Cone child, and is kept in
        // blipPool.
        for (int i = 0; i < 8; i++)
        {
            Image blip = Image("Blip" + i, go.transform);
            Ui("Cone", blip.transform);
            blip.gameObject.SetActive(false);
            radar.blipPool.Add(blip);
        }
        return radar;
    }

    static void BuildMenus(Menu_Manager mm, Transform canvas)
    {
        // The main, settings, shop, level selection and customize menus are all built active; the
        // top bar starts hidden.
        mm.MainMenu = Screen("MainMenu", canvas, true);
        mm.MainMenu.AddComponent<Menu_MainMenu>().MM = mm;

        mm.TopBar = Screen("TopBar", canvas, false);
        mm.SoftCurrencyText = Text("SoftCurrency", mm.TopBar.transform);
        mm.HardCurrencyText = Text("HardCurrency", mm.TopBar.transform);

        mm.SettingsMenu = Screen("SettingsMenu", canvas, true);

        mm.ShopMainMenu = Screen("ShopMainMenu", canvas, true);
        Menu_Shop_MainMenu shop = mm.ShopMainMenu.AddComponent<Menu_Shop_MainMenu>();
        shop.MM = mm;
        shop.ShopAmmunition = Screen("ShopAmmunition", mm.ShopMainMenu.transform, false);
        // prices and types are parallel arrays: AmmoPacks[i] sells types[i] at prices[i] soft
        // currency, that is 150, 300 and 450.
        int[] prices = { 150, 300, 450 };
        Database.AmmoType[] types = { Database.AmmoType.mm10_9, Database.AmmoType.mm5_56, Database.AmmoType.gauge10 };
        for (int i = 0; i < types.Length; i++)
        {
            GameObject go = Ui("AmmoPack " + types[i], shop.ShopAmmunition.transform);
            AmmoPack pack = go.AddComponent<AmmoPack>();
            pack.myType = types[i];
            pack.Soft = Text("Soft", go.transform);
            pack.Hard = Text("Hard", go.transform);
            shop.AmmoPacks.Add(pack);
            shop.AmmoPackSoftPrices.Add(prices[i]);
        }

        mm.LevelSelectionMenu = Screen("LevelSelectionMenu", canvas, true);
        Menu_LevelSelectionMenu levels = mm.LevelSelectionMenu.AddComponent<Menu_LevelSelectionMenu>();
        // Both level buttons share these four sprites, which are named so show can print the one
        // an image uses.
        Sprite selected = Sprite("Selected"), played = Sprite("Played"), locked = Sprite("Locked"), unlocked = Sprite("Unlocked");
        // Two buttons are built, one per campaign level that Menu adds, with CampaignNumber
        // counting from 0.
        for (int i = 0; i < 2; i++)
        {
            Image image = Image("Level" + (i + 1), mm.LevelSelectionMenu.transform);
            Menu_LevelSelectionButton button = image.gameObject.AddComponent<Menu_LevelSelectionButton>();
            button.ML = levels;
            button.CampaignNumber = i;
            button.CampaignNumberText = Text("Number", image.transform);
            button.Selected = selected;
            button.Played = played;
            button.Locked = locked;
            button.Unlocked = unlocked;
            button.Star_1 = Image("Star1", image.transform).gameObject;
            button.Star_2 = Image("Star2", image.transform).gameObject;
            button.Star_3 = Image("Star3", image.transform).gameObject;
            levels.LevelButtons.Add(button);
        }

        mm.CustomizeMenu = Screen("CustomizeMenu", canvas, true);
        Menu_Customization custom = mm.CustomizeMenu.AddComponent<Menu_Customization>();
        custom.MM = mm;
        custom.Text_BuyEquipLabel = Text("BuyEquipLabel", mm.CustomizeMenu.transform);
        custom.Text_SC_PriceLabel = Text("SoftPrice", mm.CustomizeMenu.transform);
        custom.Text_HC_PriceLabel = Text("HardPrice", mm.CustomizeMenu.transform);
        // One Outline is made per tab, in the order clothing, hats, glasses, weapons.
        foreach (string tab in new[] { "ClothingTab", "HatsTab", "GlassesTab", "WeaponsTab" })
            custom.TabSelections.Add(Ui(tab, mm.CustomizeMenu.transform).AddComponent<Outline>());
        custom.BuyWithSoftOrHardCurrencyMenu = Screen("PaymentMenu", mm.CustomizeMenu.transform, false);
        custom.SoftCurrencyPrice = Text("SoftCurrencyPrice", custom.BuyWithSoftOrHardCurrencyMenu.transform);
        custom.HardCurrencyPrice = Text("HardCurrencyPrice", custom.BuyWithSoftOrHardCurrencyMenu.transform);
        custom.WeaponInformationMenu = Screen("WeaponInformationMenu", mm.CustomizeMenu.transform, false);
        Transform info = custom.WeaponInformationMenu.transform;
        custom.DamageSlider = Slider("Damage", info);
        custom.ClipSizeSlider = Slider("ClipSize", info);
        custom.SpeedSlider = Slider("Speed", info);
        custom.ReloadTimeSlider = Slider("ReloadTime", info);
        custom.AmmoAmount = Text("AmmoAmount", info);

        // PopUps is a plain UI node rather than a screen, so show never names it; the pop-up under
        // it is registered.
        GameObject popUps = Ui("PopUps", canvas);
        mm.PopUpSystem = popUps.AddComponent<Menu_PopUpSystem>();
        mm.PopUpSystem.NotEnoughMoney = Screen("NotEnoughMoneyPopUp", popUps.transform, false);
    }

    static Slider Slider(string name, Transform parent)
    {
        // The label text is a child, and the Slider component goes on the node itself.
        GameObject go = Ui(name + "Slider", parent);
        Text("Text_SliderInfo", go.transform);
        return go.AddComponent<Slider>();
    }

    static GameObject Child(string name, Transform parent, Vector3 localPosition, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = localPosition;
        // Every child gets identity local rotation and the requested active state. UI nodes from
        // Ui keep their default position.
        go.transform.localRotation = Quaternion.identity;
        go.SetActive(active);
        return go;
    }

    static GameObject Ui(string name, Transform parent, bool active = true)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.parent = parent;
        go.SetActive(active);
        return go;
    }

    static GameObject Screen(string name, Transform parent, bool active)
    {
        GameObject go = Ui(name, parent, active);
        // Registering here is what puts a screen into show's screen list.
        ScreenList.Add(go);
        return go;
    }

    static Text Text(string name, Transform parent)
    {
        return Ui(name, parent).AddComponent<Text>();
    }

    static Image Image(string name, Transform parent)
    {
        return Ui(name, parent).AddComponent<Image>();
    }

    static Sprite Sprite(string name)
    {
        Sprite sprite = new Sprite();
        // Names are keyed by the sprite object, so two sprites with the same name are both kept.
        SpriteNames[sprite] = name;
        return sprite;
    }

    static AudioSource Audio(string name, GameObject parent)
    {
        return Child(name, parent.transform, Vector3.zero).AddComponent<AudioSource>();
    }

    static BoxCollider Box(GameObject go, Vector3 size, bool trigger)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        // Solid boxes are raised by half their height so they rest on the object's origin, while
        // triggers stay centred on it. Callers that set center afterwards, such as the player and
        // the detection circles, override this.
        box.center = trigger ? Vector3.zero : new Vector3(0, size.y / 2, 0);
        box.isTrigger = trigger;
        return box;
    }
}
