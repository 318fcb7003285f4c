// The "GamePlay" scene, built in code as the scene file would hold it: the game's scripts on their
// objects with their references. Art and plain UI objects are blank placeholders (Host.Placeholders).
// Shared by the example host and the tests.
using System.Collections.Generic;
using CnControls;
using SWS;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using UnityStandardAssets.Effects;

public static class GamePlayScene
{
    /// <summary>
    /// The name by which the scene is known; it is shown here only as a constant and is not used by
    /// the builders below.
    /// </summary>
    public const string Name = "GamePlay";
    /// <summary>The numbered levels 0 to 16, then the two robot battle levels.</summary>
    public const int Levels = GameConstants.TotalLevels + 3;

    /// <summary>Level kinds: S shooting, R rescue, D both, P spying (neither), B robot battle.</summary>
    public const string LevelKinds = "SRRSRPRRPRSRRRDDDBB";

    /// <summary>
    /// One objective per level, indexed by level number in the same order as LevelKinds, 19 entries
    /// in all. The nulls at 11 to 13 make Objective fall back to its generic bike rescue text. The
    /// counts named in the shooting texts match Criminals: level 10 says 5, level 14 says 6 and
    /// level 16 says 7.
    /// </summary>
    static readonly string[] Missions =
    {
        "learn to walk, look and fly, then shoot the 3 criminals.",
        "the ambulance broke down. Pick up its patient and carry them to the hospital.",
        "a petrol pump blew up. Fly to the hurt driver and carry them to the hospital.",
        "robbers are leaving the bank. Shoot all 3 of them.",
        "a roof is on fire. Fly to the man trapped there and carry him to the hospital.",
        "spy on the bank: take its picture, then return to the office.",
        "a truck crashed. Fly to its driver and carry him to the hospital.",
        "a car hit a man. Pick him up and carry him to the hospital.",
        "find the criminals' hideout, spy on it, then plant the bomb there.",
        "a car crashed. Fly to the hurt woman and carry her to the hospital.",
        "stop the criminals. Shoot all 5 of them.",
        null, null, null,
        "stop the 6 criminals and carry both hostages to the drop zone.",
        "stop the 6 criminals and hand both hostages over at the hospital.",
        "criminals attacked the police station. Shoot all 7 and carry the wounded to the hospital.",
        "robots attack in waves. Destroy each wave: each one cleared gives health back.",
        "robots attack in waves. Destroy each wave: each one cleared gives health back.",
    };

    /// <summary>Which PersonSwitchingHandler slot holds each rescue level's persons (0: none).</summary>
    static readonly int[] PersonSlots = { 0, 2, 5, 0, 3, 0, 4, 6, 0, 1, 0, 8, 9, 13, 14, 15, 16 };

    /// <summary>
    /// Reset by Build and appended to only through Add, so it holds just the components made with
    /// Add. Components added straight through AddComponent, such as Button, Animation or Rigidbody,
    /// are never listed here.
    /// </summary>
    static List<Component> scripts;
    /// <summary>
    /// Shared between the builders and filled as Build runs, so the order of the Build steps
    /// matters. BuildUi must set ui and secondaryPanel before BuildLevel reads them. BuildRobot
    /// must set gp.myPlayer and hands before BuildEnvironment and the rescue levels use them.
    /// BuildEnvironment must set liveEnvironment and traffic before the battle levels take them.
    /// </summary>
    static GameObject mainCam, npcManager, environment, liveEnvironment, traffic, secondaryPanel;
    static GamePlayManager gp;
    static GpUiManager ui;
    static PersonSwitchingHandler hands;

    /// <summary>The game's scripts of the scene last built, in the order it made them.</summary>
    public static IReadOnlyList<Component> Scripts => scripts;

    /// <summary>
    /// Indexes Missions directly, so a level outside 0 to 18 throws. Level 12, for example, finds
    /// null and yields "Level 12: someone is hurt. Reach them on the bike, ...".
    /// </summary>
    public static string Objective(int level) => "Level " + level + ": "
        + (Missions[level] ?? "someone is hurt. Reach them on the bike, pick them up and carry them to the hospital.");

    /// <summary>
    /// Integer division adds one criminal for every four levels. Levels 0 to 3 give 3, level 10
    /// gives 3 + 2 = 5, level 14 gives 6 and level 16 gives 7.
    /// </summary>
    public static int Criminals(int level) => 3 + level / 4;

    /// <summary>
    /// Spreads the levels 10 units apart along x so that their objects never overlap. Level 5, for
    /// example, starts at (50, 0, 0).
    /// </summary>
    public static Vector3 StartPoint(int level) => new Vector3(10 * level, 0, 0);

    /// <summary>
    /// Passes false to SetParent so that the new child keeps its identity local transform under the
    /// parent. Objects start inactive unless asked otherwise, so every part meant to be live at
    /// load passes active true.
    /// </summary>
    public static GameObject New(string name, GameObject parent = null, bool active = false)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Besides adding the component, records it in scripts, so that Build can later pass every game
    /// script to Host.Placeholders and Scripts can list them in creation order.
    /// </summary>
    static T Add<T>(GameObject go) where T : Component, new()
    {
        T c = go.AddComponent<T>();
        scripts.Add(c);
        return c;
    }

    /// <summary>
    /// Unlike New, a button is active by default. Passing animated true also gives it an Animation
    /// component.
    /// </summary>
    static GameObject Button(string name, GameObject parent, bool active = true, bool animated = false)
    {
        GameObject go = New(name, parent, active);
        go.AddComponent<Button>();
        if (animated) go.AddComponent<Animation>();
        return go;
    }

    /// <summary>
    /// The holder object is inactive by default, but its single child, named with "Model" appended,
    /// is always active and carries the T component.
    /// </summary>
    static GameObject WithChild<T>(string name, GameObject parent, bool active = false) where T : Component, new()
    {
        GameObject go = New(name, parent, active);
        New(name + "Model", go, true).AddComponent<T>();
        return go;
    }

    /// <summary>That many blank children, so that a script's fixed child path reaches the last.</summary>
    static GameObject Kids(GameObject parent, int count)
    {
        GameObject last = null;
        for (int i = 0; i < count; i++) last = New(parent.name + "Part" + i, parent, true);
        return last;
    }

    /// <summary>
    /// A person is an object with a SkinnedMeshRenderer, active unless the caller says otherwise.
    /// </summary>
    static GameObject Person(string name, GameObject parent, bool active = true)
    {
        GameObject go = New(name, parent, active);
        go.AddComponent<SkinnedMeshRenderer>();
        return go;
    }

    /// <summary>Something moving along its path as the level opens, wheels turning.</summary>
    static splineMove Mover(string name, GameObject parent, int wheels = 0)
    {
        // The mover is always active and starts moving along its path as soon as it is built. Each
        // wheel is an active child whose Animation is already playing.
        GameObject go = New(name, parent, true);
        var move = go.AddComponent<splineMove>();
        move.StartMove();
        for (int i = 0; i < wheels; i++) New("Wheel" + i, go, true).AddComponent<Animation>().Play();
        return move;
    }

    /// <summary>
    /// Collects the Animations of the car and its active children. Mover gives the car's root no
    /// Animation, so the result holds just its wheels.
    /// </summary>
    static Animation[] Wheels(splineMove car) => car.GetComponentsInChildren<Animation>();

    /// <summary>
    /// Always an active child named "CutsceneCamera" under the given level object.
    /// </summary>
    static GameObject Camera(GameObject level) => New("CutsceneCamera", level, true);

    public static void Build()
    {
        // A new list on every call, so Scripts only ever describes the scene built last.
        scripts = new List<Component>();
        Add<SoundManager>(New("SoundManager", null, true));
        Add<DailyRewardManager>(New("DailyRewardManager", null, true));
        var loading = Add<LoadingHandler>(New("Loading", null, true));
        loading.LoadingLayer = New("LoadingLayer", loading.gameObject, true).AddComponent<Image>();
        // Sets how much the loading layer's alpha drops at each step; 0.05 means twenty steps from
        // fully opaque to clear.
        loading.alphaDecreaseAmount = 0.05f;
        GameObject dummyEnvironment = New("DummyEnvironment", null, true);
        mainCam = New("MainCamera");
        npcManager = New("NpcManager");

        // The robot selection is built first because the level selection takes it as a reference.
        // The back reference from the robot selection to the level selection can only be set once
        // both exist.
        GameObject robotSelection = BuildRobotSelection();
        GameObject levelSelection = BuildLevelSelection(robotSelection);
        robotSelection.GetComponent<RobotSelectionHandler>().levelSelection = levelSelection;
        GameObject mainMenu = BuildMainMenu(levelSelection, dummyEnvironment);
        // BuildUi has to run before BuildLevel, which hands ui to the game play manager, the guns'
        // controls and the mission scripts.
        BuildUi();
        BuildLevel(dummyEnvironment);

        // GameManager is made last because every field it takes comes from gp and ui, which only
        // exist once the level has been built.
        var game = Add<GameManager>(New("GameManager", null, true));
        game.mainMenu = mainMenu;
        game.mainCam = mainCam;
        game.npcManager = npcManager;
        game.Environment = environment;
        game.ssDetails = new[] { levelSelection };
        game.levelHandler = gp.levelHandler.gameObject;
        game.gpManager = gp.gameObject;
        game.gpUiManager = ui.gameObject;
        game.robotControls = ui.robotControls;
        game.jetControls = ui.jetControls;
        game.convertToJetButton = gp.carButton;
        // The Character object, which is the parent that BuildLevel gives to JetParent.
        game.character = gp.jetParent.transform.parent.gameObject;
        game.robot = gp.myPlayer;
        game.bike = gp.groundBike;
        game.bikecam = gp.bikeCamera;

        // Runs only after every builder has finished, so each recorded script already has all its
        // references when placeholders fill in the rest.
        foreach (Component c in scripts) Host.Placeholders(c);
    }

    static GameObject BuildMainMenu(GameObject levelSelection, GameObject dummyEnvironment)
    {
        GameObject mainMenu = New("MainMenu");
        var menu = Add<MainMenuHandler>(mainMenu);
        var live = Add<MainMenuLive>(mainMenu);
        live.fadein = New("FadeIn", mainMenu, true);
        live.flyingcar = New("FlyingCar", mainMenu);
        live.flyingcarcam = New("FlyingCarCamera", mainMenu);
        // The main menu's live script and its handler share the one dummy environment that is also
        // given to the game play manager.
        live.env = menu.dummyEnvironment = dummyEnvironment;
        Add<Testing>(Button("ClickButton", mainMenu));
        menu.levelSelection = levelSelection;
        menu.aboutUsDialogue = New("AboutUs", mainMenu);
        menu.settingsDialogue = New("Settings", mainMenu);
        var settings = Add<settings>(menu.settingsDialogue);
        settings.removeAdsButton = Button("RemoveAds", menu.settingsDialogue);
        menu.rateUsDialogue = New("RateUs", mainMenu);
        Add<RateUsHandler>(menu.rateUsDialogue);
        return mainMenu;
    }

    static GameObject BuildLevelSelection(GameObject robotSelection)
    {
        GameObject levelSelection = New("LevelSelection");
        var script = Add<LevelSelectionScript>(levelSelection);
        GameObject cards = New("LevelCards", levelSelection, true);
        // Makes one card per level, including the two battle levels. Each card's children are
        // always Lock at index 0 and LockIcon at index 1.
        for (int i = 0; i < Levels; i++)
        {
            GameObject card = Button("Level" + i, cards);
            New("Lock", card, true);
            New("LockIcon", card, true);
        }
        // Holds the container's transform rather than a list of cards, so the cards are reached as
        // its children in level order.
        script.levelCards = cards.transform;
        script.unlockAllButton = Button("UnlockAll", levelSelection);
        script.simpleLevels = New("SimpleLevels", levelSelection, true);
        script.robotSelection = robotSelection;
        return levelSelection;
    }

    static GameObject BuildRobotSelection()
    {
        GameObject robotSelection = New("RobotSelection");
        var shop = Add<RobotSelectionHandler>(robotSelection);
        // Each details array holds one value per robot, in the same order as robotSprites, so
        // index 0 is the first robot, which costs 0.
        shop.staminaDetails = new[] { 0.4f, 0.6f, 0.9f };
        shop.healthDetails = new[] { 0.5f, 0.7f, 0.9f };
        shop.energyDetails = new[] { 0.3f, 0.6f, 0.8f };
        shop.powerDetails = new[] { 0.4f, 0.7f, 1f };
        shop.costDetails = new[] { 0, 500, 1000 };
        shop.robotSprites = new[] { New("Robot0", robotSelection), New("Robot1", robotSelection), New("Robot2", robotSelection) };
        shop.selectButton = Button("Select", robotSelection);
        // The buy button is animated, as are the Yes and Ok buttons below; the other buttons are
        // not.
        shop.buyButton = Button("Buy", robotSelection, true, true);
        shop.unloackAllButton = Button("UnlockAllRobots", robotSelection);
        shop.rightArrow = Button("RightArrow", robotSelection);
        shop.leftArrow = Button("LeftArrow", robotSelection);
        shop.backButton = Button("Back", robotSelection);
        shop.watchVideoButton = Button("WatchVideo", robotSelection);
        shop.confirmationDialogue = New("Confirmation", robotSelection);
        shop.yesButton = Button("Yes", shop.confirmationDialogue, true, true);
        shop.noButton = Button("No", shop.confirmationDialogue);
        shop.purchaseSuccessfulDialogue = New("PurchaseSuccessful", robotSelection);
        shop.okButton = Button("Ok", shop.purchaseSuccessfulDialogue, true, true);
        shop.purchaseCoinsDialogue = New("CoinStore", robotSelection);
        // The coin store sits inside the robot shop and keeps a reference back to it.
        var store = Add<StoreHandler>(shop.purchaseCoinsDialogue);
        store.RobotSelectionhandler = shop;
        store.coins500Button = Button("Coins500", shop.purchaseCoinsDialogue);
        store.coins1000Button = Button("Coins1000", shop.purchaseCoinsDialogue);
        store.coins2000Button = Button("Coins2000", shop.purchaseCoinsDialogue);
        return robotSelection;
    }

    static void BuildUi()
    {
        GameObject root = New("GpUi");
        ui = Add<GpUiManager>(root);
        ui.robotControls = New("RobotControls", root);
        ui.jetControls = New("JetControls", root);
        ui.rccControls = New("RccControls", root);
        ui.flyButton = Button("Fly", ui.robotControls);
        // The land button starts hidden while the fly button shows. The pick-up button below also
        // starts hidden.
        ui.landButton = Button("Land", ui.robotControls, false);
        // Keeps the Button component, not the object; BuildLevel reads the object back from it for
        // gp.rocket.
        ui.rocketButton = Button("Rocket", ui.robotControls).GetComponent<Button>();
        ui.pickUpButton = Button("PickUp", root, false);
        ui.enemyBar = New("EnemyBar", root);
        ui.enemyBarText = ui.enemyBar.AddComponent<Text>();
        ui.healthBar = New("HealthBar", root, true).AddComponent<Image>();

        ui.objectiveDialogue = Add<ObjectiveDialogueHandler>(New("ObjectiveDialogue", root));
        // The pause and map buttons start hidden and are handed to the objective dialogue as its
        // common controls.
        ui.objectiveDialogue.commoncontrols = new[] { Button("PauseButton", root, false), Button("MapButton", root, false) };
        ui.pauseDialogue = New("PauseDialogue", root);
        Add<PauseHandler>(ui.pauseDialogue);
        ui.levelCompleteDialogue = New("LevelComplete", root);
        // Level complete and level fail are two separate objects, each with its own
        // LevelEndHandler.
        Add<LevelEndHandler>(ui.levelCompleteDialogue);
        ui.levelFailDialogue = New("LevelFail", root);
        Add<LevelEndHandler>(ui.levelFailDialogue);

        // The missions' second dialogue: its panel is child 6, the text at 6/0/5.
        GameObject secondary = New("SecondaryDialogue", root, true);
        // The two follow-up messages shown by the spying levels once their first step is done.
        Add<SecondaryDialogueScript>(secondary).SecObj = new[] { "Picture taken. Now return to the office.", "Hideout found. Now plant the bomb there." };
        // Creates children 0 to 5, so the Panel made next becomes child 6.
        Kids(secondary, 6);
        secondaryPanel = New("Panel", secondary);
        // Traces the path 6/0/5: Kids(panel, 1) makes the panel's child 0, and Kids of that object
        // with 6 returns its child 5, which receives the Text.
        Kids(Kids(secondaryPanel, 1), 6).AddComponent<Text>();
    }

    static void BuildLevel(GameObject dummyEnvironment)
    {
        GameObject levelRoot = New("LevelHandler");
        // The level root starts inactive, and every Level object built later hangs under it.
        var levels = Add<LevelHandler>(levelRoot);

        gp = Add<GamePlayManager>(New("GamePlayManager"));
        gp.gpUiManager = ui;
        gp.levelHandler = levels;
        // Both spellings of the dummy environment field point to the same object.
        gp.dummyEnv = gp.dummyenv = dummyEnvironment;
        gp.timeToTransform = 3f;
        // One body texture and one bike texture per robot index, matching the three robots in the
        // shop.
        gp.robotBodyTexture = new[] { new Texture { name = "Robot0" }, new Texture { name = "Robot1" }, new Texture { name = "Robot2" } };
        gp.bikeTexture = new[] { new Texture { name = "Bike0" }, new Texture { name = "Bike1" }, new Texture { name = "Bike2" } };
        gp.robotBody = new Material { name = "RobotBody" };
        gp.bikeMat = new Material { name = "Bike" };

        gp.playerCam = New("PlayerCamera");
        // The shake camera lives on the player camera and is passed down to both mini guns.
        var shake = gp.playerCam.AddComponent<ShakeCamera>();
        // Must run before the steps below, because it sets gp.myPlayer and gp.miniGunFireHandler,
        // and the Gun fields read those handlers.
        BuildRobot(shake);

        GameObject character = New("Character", null, true);
        // The Character root is tagged "PlayerCar" and is active, while its JetParent and
        // GroundCarParent children start inactive.
        character.tag = "PlayerCar";
        gp.jetParent = New("JetParent", character);
        gp.groundcarParent = New("GroundCarParent", character);
        New("OnFootCharacter", character);
        New("Level9Props", character);
        // Runs after Character exists, because the jet is placed under gp.jetParent and its
        // controls under ui.jetControls.
        BuildJet();
        gp.groundBike = Vehicle("GroundBike", gp.groundcarParent);
        gp.groundBike.AddComponent<Rigidbody>();
        gp.bikeCamera = New("BikeCamera", gp.groundcarParent);
        gp.bikeCamera.AddComponent<BikeCamera>();
        // Both of these are root objects, with no parent, and start inactive; each holds an active
        // animated model child.
        gp.convertedBike = WithChild<Animation>("ConvertedBike", null);
        gp.transferRobo = WithChild<Animation>("TransferRobot", null);
        gp.map = New("MiniMap");
        gp.bl_MiniMaphandler = gp.map.AddComponent<bl_MiniMap>();

        gp.robocarConversionButtons = New("RobotCarButtons");
        gp.carButton = Button("CarButton", gp.robocarConversionButtons);
        gp.robotButton = Button("RobotButton", gp.robocarConversionButtons, false);
        // The robot button starts hidden and its Animator starts disabled.
        gp.robotButton.AddComponent<Animator>().enabled = false;
        gp.flyingConversionButtons = New("FlyingCarButtons");
        gp.flyingcarActiveButton = Button("FlyButton", gp.flyingConversionButtons);
        gp.flyingcarDeActiveButton = Button("LandButton", gp.flyingConversionButtons, false);
        gp.fire = Button("FireButton", ui.robotControls);
        gp.rocket = ui.rocketButton.gameObject;
        // The gun Animations go onto the mini gun objects that BuildRobot made.
        gp.Gun = gp.miniGunFireHandler.gameObject.AddComponent<Animation>();
        gp.Gun1 = gp.miniGunFireHandler2.gameObject.AddComponent<Animation>();

        // The environment is built before the levels, and every level reads the jet, the bike and
        // hands, which were set above.
        BuildEnvironment(levelRoot);
        for (int i = 0; i < Levels; i++) BuildLevelModel(levelRoot, i);
    }

    /// <summary>The jet and the bike: the zones take them as "Vehicle", and the robot riding them as "Player".</summary>
    static GameObject Vehicle(string name, GameObject parent)
    {
        // The vehicle is always active. Its rider is created first, so the rider is always child
        // 0, and BuildJet relies on that.
        GameObject go = New(name, parent, true);
        go.tag = "Vehicle";
        go.AddComponent<BoxCollider>();
        // Only an object named "Jet" gets a rider called "Robo"; any other vehicle gets "Rider".
        GameObject rider = name == "Jet" ? New("Robo", go, true) : New("Rider", go, true);
        rider.tag = "Player";
        rider.AddComponent<CapsuleCollider>();
        return go;
    }

    static void BuildRobot(ShakeCamera shake)
    {
        gp.myPlayer = New("Robot");
        gp.myPlayer.tag = "Player";
        gp.myPlayer.AddComponent<CapsuleCollider>();
        gp.myPlayer.AddComponent<HeroCtrl>();
        gp.myPlayer.AddComponent<HeroCamera>();
        var extension = Add<HeroControllerExtension>(gp.myPlayer);
        // Sets the shared hands field as it wires it in. The rescue levels later fill this
        // handler's fields by reflection.
        extension.personSwitchingHandler = hands = Add<PersonSwitchingHandler>(New("PersonSwitching", null, true));

        // The guns sit 0.5 to either side of the robot. The one on +x is flagged gunOne, so
        // MiniGun2 is the left gun.
        gp.miniGunFireHandler = BuildMiniGun("MiniGun1", gp.myPlayer, 0.5f, shake);
        gp.miniGunFireHandler2 = BuildMiniGun("MiniGun2", gp.myPlayer, -0.5f, shake);
        GameObject launcher = New("RocketLauncher", gp.myPlayer);
        gp.rocketLauncherHandler = Add<LauncherMechanics_Handler>(launcher);
        gp.rocketLauncherHandler.launchPoint = launcher.transform;
        // The missile is an inactive root object that serves as a template. It is tagged "Rocket"
        // and has a trigger collider.
        GameObject missile = New("HomingMissile");
        missile.tag = "Rocket";
        missile.AddComponent<MeshRenderer>();
        missile.AddComponent<BoxCollider>().isTrigger = true;
        gp.rocketLauncherHandler.missile = missile.AddComponent<HomingMissile_Launcher>();
        // The weapon order is the first gun, the second gun, then the rocket launcher.
        extension.weapons = new[] { gp.miniGunFireHandler.gameObject, gp.miniGunFireHandler2.gameObject, launcher };
    }

    static MiniGun_FireScript_Handler BuildMiniGun(string name, GameObject robot, float side, ShakeCamera shake)
    {
        GameObject gun = New(name, robot);
        gun.transform.localPosition = new Vector3(side, 1, 0);
        // LineEnd lies 100 ahead of the gun, and the muzzle 1.5 ahead.
        New("LineEnd", gun, true).transform.localPosition = new Vector3(0, 0, 100);
        var handler = Add<MiniGun_FireScript_Handler>(gun);
        handler.gunOne = side > 0;
        handler.cam = shake;
        handler.ParentTransform = gun.transform;
        handler.startPosition = New("Muzzle", gun, true).transform;
        handler.startPosition.localPosition = new Vector3(0, 0, 1.5f);
        handler.miniGun_FrontSideRotator = WithChild<MeshRenderer>("Barrel", gun, true);
        handler.bulletTracer = New("BulletTracer", gun, true);
        handler.bulletTracer.AddComponent<ParticleSystem>();
        // The empty shell is an inactive root template with its own Rigidbody and remover.
        handler.emptyshells = New("EmptyShell");
        handler.emptyshells.AddComponent<Rigidbody>();
        handler.emptyshells.AddComponent<ShellRemover_Handler>();
        // Both guns' shell spawn points are set to this gun's muzzle.
        handler.emptyShellSpawn_location = handler.emptyShellSpawn_locationForGun2 = handler.startPosition.gameObject;
        handler.fireParticle = New("Sparks");
        return handler;
    }

    static void BuildJet()
    {
        gp.jet = Vehicle("Jet", gp.jetParent);
        gp.jet.AddComponent<Rigidbody>();
        var weapons = gp.jet.AddComponent<WeaponController>();
        weapons.bullet = New("JetBullet");
        weapons.rocket = New("JetRocket");
        var pilot = Add<PlayerController>(gp.jet);
        var damage = Add<DamageManager>(gp.jet);
        damage.GameManager = gp;
        damage.HitSound = new AudioClip[0];
        // GetChild(0) is always the "Robo" rider made by Vehicle, because it is the jet's first
        // child.
        pilot.robo = gp.jet.transform.GetChild(0).gameObject;
        pilot.robo.AddComponent<Animator>();
        // The jet's fire and rocket buttons sit under ui.jetControls, separate from the robot
        // controls.
        pilot.controls = new[] { Button("JetFire", ui.jetControls), Button("JetRocket", ui.jetControls) };
        gp.jetGun1 = New("JetGun1", gp.jet, true);
        gp.jetGun2 = New("JetGun2", gp.jet, true);
        gp.jetGun3 = New("JetGun3", gp.jet, true);
        gp.boostParticles = New("Boost", gp.jet);
        weapons.launchPoint = New("LaunchPoint", gp.jet, true).transform;
        foreach (string side in new[] { "TrailLeft", "TrailRight" })
        {
            GameObject trail = New(side, gp.jet, true);
            // Both wing trails keep 0.3 seconds of trail.
            trail.AddComponent<TrailRenderer>().time = 0.3f;
            Add<TrailEffectManager>(trail);
        }
        New("EndCamera", gp.jet);
        Add<NoEntryPegion>(gp.jet);

        gp.jetcam = New("JetCamera", gp.jetParent, true);
        gp.jetcam.AddComponent<PostProcessingBehaviour>();
        // The chase view starts active and the cockpit view inactive, in that order in Cameras.
        gp.jetcam.AddComponent<FlightView>().Cameras = new[] { New("ChaseView", gp.jetcam, true), New("CockpitView", gp.jetcam) };
    }

    /// <summary>The city around every level: its live part, its traffic and its hazards.</summary>
    static void BuildEnvironment(GameObject levelRoot)
    {
        // The environment root starts inactive. Its live part and its traffic are created active,
        // so they only run once the root itself is active.
        environment = New("Environment");
        liveEnvironment = New("LiveEnvironment", environment, true);
        GameObject live = liveEnvironment;
        Add<WaterLevelFail>(New("Water", live, true)).gpUiManager = ui;
        GameObject roof = New("BankRoof", live, true);
        // The bank roof is tagged "BankRoofNoEntry" and sits 60 up and 300 along z, well above the
        // levels' ground.
        roof.tag = "BankRoofNoEntry";
        roof.AddComponent<BoxCollider>();
        roof.transform.position = new Vector3(0, 60, 300);

        // The meteor template is an inactive child, and its spawn point sits 40 above the zone.
        var meteors = Add<spwanMeteor>(New("MeteorZone", live, true));
        meteors.meteor = New("Meteor", meteors.gameObject);
        meteors.meteor.AddComponent<DigitalRuby.PyroParticles.MeteorSwarmScript>();
        meteors.spawnPoint = New("MeteorSpawn", meteors.gameObject, true).transform;
        meteors.spawnPoint.localPosition = new Vector3(0, 40, 0);

        var fork = Add<ForkLift_ModeScript>(New("ForkLiftTruck", live, true));
        fork.gameObject.AddComponent<Animator>();
        fork.Forklift = New("Fork", fork.gameObject, true);
        fork.Forklift.transform.localPosition = new Vector3(0, 2, 0);
        fork.mainControls = New("TruckControls", fork.gameObject, true);
        New("MAIN", live, true);

        var forms = Add<PlayerPositionSwitching>(New("FormSwitcher", live, true));
        forms.robot = New("FormRobot", forms.gameObject, true);
        forms.robotcam = New("FormRobotCamera", forms.gameObject, true);
        var robot = Add<RobotController>(New("TransformerRobot", live, true));
        robot.childRobot = New("Model", robot.gameObject, true);
        robot.childRobot.AddComponent<Animation>();
        // Reads gp.myPlayer, which BuildRobot set earlier.
        Add<screenRotation>(New("OrbitCamera", live, true)).player = gp.myPlayer.transform;
        Add<SimpleRotate>(New("Windmill", live, true));
        GameObject balloon = New("Balloon", live, true);
        Add<RandomForceScript>(balloon).rb = balloon.AddComponent<Rigidbody>();
        Add<MoveSample>(New("Platform", live, true));
        Add<RotateSample>(New("Gate", live, true));
        // Receives the level root so that it can reach every Level object.
        Add<StartPositionChanger>(New("StartMarker", live, true)).levels = levelRoot;
        Add<Find_Pigeon>(New("PigeonZone", live, true));

        traffic = New("Traffic", environment, true);
        var handler = Add<TrafficHandler>(traffic);
        // Five traffic cars, each with two wheels; each controller gets the path and the wheel
        // animations of its own car only.
        handler.trafficCars = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            splineMove path = Mover("TrafficCar" + i, traffic, 2);
            var car = Add<TrafficController>(path.gameObject);
            car.car = path;
            car.wheelAnims = Wheels(path);
            handler.trafficCars[i] = path.gameObject;
        }
        handler.civilians = new[] { New("Civilian0", traffic, true), New("Civilian1", traffic, true) };
    }

    static GameObject Criminal(string name, GameObject parent, Vector3 at)
    {
        // Every criminal is active, tagged "Enemy", and placed at a world position. Its collider
        // is 2 by 2 by 1 and its head sits 0.5 above its body.
        GameObject enemy = New(name, parent, true);
        enemy.tag = "Enemy";
        enemy.transform.position = at;
        enemy.AddComponent<BoxCollider>().size = new Vector3(2, 2, 1);
        enemy.AddComponent<CharacterDamage>();
        enemy.AddComponent<NPCAttack>();
        New("Body", enemy, true);
        New("Head", enemy, true).transform.localPosition = new Vector3(0, 0.5f, 0);
        // Each criminal carries a rocket damage area flagged as an enemy.
        Add<RocketDamage_AreaHandler>(New("RocketArea", enemy, true)).isEnemy = true;
        return enemy;
    }

    static void BuildLevelModel(GameObject levelRoot, int i)
    {
        // Each level object starts inactive under the level root.
        GameObject go = New("Level" + i, levelRoot);
        var model = Add<LevelModel>(go);
        char kind = LevelKinds[i];
        // A battle level counts as a shooting level. A dual level sets only isDualLevel, and a
        // spying level sets only isPigeonLevel.
        model.isShootingLevel = kind == 'S' || kind == 'B';
        model.isRescueLevel = kind == 'R';
        model.isDualLevel = kind == 'D';
        model.isPigeonLevel = kind == 'P';
        model.objectiveText = Objective(i);
        model.startPosition = New("Start", go, true).transform;
        model.startPosition.position = StartPoint(i);
        // Battle levels return here, so they never make criminals or rescue zones, and PersonSlots
        // is only ever read for levels 0 to 16.
        if (kind == 'B')
        {
            BuildBattle(go, i);
            return;
        }
        GameObject criminals = New("Criminals", go, true);
        if (kind == 'S' || kind == 'D')
        {
            // Level 10, for example, gets 5 criminals at x 100, 106, up to 124, one unit up and 50
            // along z from its start.
            model.criminalCount = Criminals(i);
            for (int k = 0; k < model.criminalCount; k++)
                Criminal("Criminal" + k, criminals, StartPoint(i) + new Vector3(6 * k, 1, 50));
        }
        GameObject zone = null;
        // Rescue and dual levels get a pick-up zone, and the model takes that zone's transform.
        if (kind == 'R' || kind == 'D')
        {
            zone = BuildRescue(go, i);
            model.pickingPosition = zone.transform;
        }
        // Levels 10 to 13, 15, 17 and 18 get no scene of their own beyond what is built above.
        switch (i)
        {
            case 0: BuildTutorial(go, model); break;
            case 1: BuildAmbulance(go, zone); break;
            case 2: BuildPetrolPump(go, zone); break;
            case 3: BuildHeist(go, criminals); break;
            case 4: BuildRoofTopFire(go, zone); break;
            case 5: BuildBankSpying(go); break;
            case 6: BuildTruckCrash(go); break;
            case 7: BuildPersonHit(go, zone); break;
            case 8: BuildHideout(go); break;
            case 9: BuildAccident(go, zone); break;
            case 14: BuildHandOver(go); break;
            case 16: BuildPoliceStation(go, zone, criminals); break;
        }
    }

    /// <summary>The pick-up zone (PickingPosition: the person lies at child 1), the final spot it opens, the
    /// map point it hides, and the persons PersonSwitchingHandler swaps. Level 14 and 15 end at the drop zone.</summary>
    static GameObject BuildRescue(GameObject level, int i)
    {
        // The final spot lies 60 ahead of the start and the pick-up zone 30 ahead, so the player
        // passes the pick-up first. The final spot starts inactive.
        GameObject final = New(i == 14 ? "DropZone" : "FinalSpot", level);
        final.transform.position = StartPoint(i) + new Vector3(0, 0, 60);
        New("Marker", final, true);
        Person("Stretcher", final);
        // Level 14's drop zone has no FinalSpotHandler. Levels 14 and 15 get DropPerson instead.
        if (i != 14) Add<FinalSpotHandler>(final);
        if (i == 14 || i == 15) Add<DropPerson>(final);
        GameObject mapPoint = New("MapPoint", level, true);
        GameObject zone = PickZone(level, "PickingPosition", StartPoint(i) + new Vector3(0, 0, 30), final, mapPoint);

        // Builds the field names from the slot number: level 2 uses slot 5, so its fields are
        // level5PersonInHand and level5LyingPerson. GetField returns null for a name that does not
        // exist, and SetValue then throws.
        string slot = "level" + PersonSlots[i];
        // Levels 2, 4, 6 and 9 carry the person on the jet, levels 11 to 13 on the bike, and every
        // other level on the robot. The carried person is an inactive child of its carrier.
        Transform carrier = i == 2 || i == 4 || i == 6 || i == 9 ? gp.jet.transform
            : i >= 11 && i <= 13 ? gp.groundBike.transform : gp.myPlayer.transform;
        System.Type type = typeof(PersonSwitchingHandler);
        type.GetField(slot + "PersonInHand").SetValue(hands, New("PersonInHand" + i, carrier.gameObject));
        // Child 1 is always the lying person, because PickZone makes the Marker first and the
        // person second.
        GameObject lying = zone.transform.GetChild(1).gameObject;
        if (i < 14)
        {
            type.GetField(slot + "LyingPerson").SetValue(hands, lying);
            return zone;
        }
        // Level 16's second person lies at the second picking position that TriosLevelHandler opens.
        GameObject second = i == 16 ? PickZone(level, "PickingPosition2", StartPoint(i) + new Vector3(12, 0, 30), final, New("MapPoint2", level, true)) : null;
        type.GetField(slot + "LyingPerson1").SetValue(hands, lying);
        // Level 16's second person lies in its own second zone. Levels 14 and 15 instead get an
        // extra person as child 2 of the first zone.
        type.GetField(slot + "LyingPerson2").SetValue(hands, i == 16 ? second.transform.GetChild(1).gameObject : Person("LyingPerson2", zone));
        return zone;
    }

    static GameObject PickZone(GameObject level, string name, Vector3 at, GameObject finalSpot, GameObject mapPoint)
    {
        // The pick-up zone is active. It keeps its final spot and map point, and its children are
        // the Marker at index 0 and the lying person at index 1.
        GameObject zone = New(name, level, true);
        zone.transform.position = at;
        var pick = Add<PickUpHandler>(zone);
        pick.finalSpot = finalSpot;
        pick.mapPoint = mapPoint;
        New("Marker", zone, true);
        Person("LyingPerson", zone);
        return zone;
    }

    static void BuildTutorial(GameObject level, LevelModel model)
    {
        GameObject go = New("Tutorial", level, true);
        var tutorial = Add<TutorialHandler>(go);
        tutorial.tutorialTexts = new[]
        {
            "Move the stick to walk to the marker.", "Swipe the screen to look around.", "Press Fly to take off.",
            "Swipe up to climb.", "Steer with the stick.", "Follow the map to the next marker.", "Press Fly again to land.",
        };
        // The same fade amount and fade delay are used by the police station scene.
        tutorial.fadeAmount = 0.25f;
        tutorial.fadeDelay = 0.1f;
        tutorial.myPlayer = gp.myPlayer.transform;
        tutorial.StartPosition = model.startPosition;
        tutorial.joyStickButton = New("Joystick", go);
        tutorial.joyStickButton.AddComponent<SimpleJoystick>();
        tutorial.FlyButton = Button("FlyButton", go, false);
        tutorial.touchDetails = new[] { New("TouchLeft", go), New("TouchRight", go) };
        var points = new GameObject[2];
        // Only the first walk point starts active; the second, which completes the level, starts
        // hidden.
        for (int k = 0; k < 2; k++)
        {
            points[k] = New("WalkPoint" + k, level, k == 0);
            // Both markers lie out of the criminals' reach (20 from z 50).
            points[k].transform.position = StartPoint(0) + new Vector3(-30 * k, 0, 10);
            var walk = Add<TutorialWalkPoint>(points[k]);
            walk.tutorialHandler = tutorial;
            walk.isLevelComplete = k == 1;
        }
        // The first point is the one the player is sent to, and the second is kept for later.
        tutorial.playerPoint = points[0];
        tutorial.secondPosition = points[1];

        // The hint: once the player's car (the bike) comes in, it stops and the transform button plays.
        var hint = Add<Tutorial_Show_Enabler>(New("TransformHint", level, true));
        // Uses the robot button and the bike set up by BuildLevel.
        hint.transformButton = gp.robotButton;
        hint.car = gp.groundBike;
    }

    static void BuildAmbulance(GameObject level, GameObject zone)
    {
        var opening = Add<AmbulanceHandler>(New("AmbulanceScene", level, true));
        opening.cutSceneCam = Camera(level);
        // The ambulance moves from the start of the level on four turning wheels, while the parked
        // ambulance and the driver start hidden.
        opening.ambulance = Mover("Ambulance", level, 4);
        opening.dummyAmbulance = New("ParkedAmbulance", level);
        opening.ambulanceDriver = New("Driver", level);
        // The patient is the lying person at child 1 of the pick-up zone. The zone is hidden until
        // the opening scene is done with it.
        opening.patient = zone.transform.GetChild(1).gameObject;
        opening.pickingSpot = zone;
        zone.SetActive(false);
    }

    static void BuildPetrolPump(GameObject level, GameObject zone)
    {
        var opening = Add<petrolPumpBlastHandler>(New("PetrolPumpScene", level, true));
        opening.cutSceneCam = Camera(level);
        opening.explosionParticles = New("Explosion", level);
        // The explosion starts hidden, and its particles are doubled by a multiplier of 2.
        Add<ParticleSystemMultiplier>(opening.explosionParticles).multiplier = 2;
        New("Flames", opening.explosionParticles, true).AddComponent<ParticleSystem>();
        // The intact car is shown at the start and the burnt one is hidden.
        opening.repairedCar = New("Car", level, true);
        opening.damagedCar = New("BurntCar", level);
        opening.pickingSpot = zone;
        zone.SetActive(false);
    }

    static void BuildHeist(GameObject level, GameObject criminals)
    {
        var opening = Add<HiestHandler>(New("HeistScene", level, true));
        opening.delay = 6;
        opening.cutSceneCam = Camera(level);
        opening.dummyRobbers = New("GetawayCar", level, true);
        // The criminals made by BuildLevelModel start hidden while the getaway car shows.
        opening.realCriminals = criminals;
        criminals.SetActive(false);

        // The bank's wall stands on the left gun's line; rockets that reach it blow up there.
        GameObject wall = New("BankWall", level, true);
        // The tag is spelled "Envirenment". The wall is only 1 wide and sits at x -0.5, the left
        // gun's offset.
        wall.tag = "Envirenment";
        wall.transform.position = StartPoint(3) + new Vector3(-0.5f, 1, 20);
        wall.AddComponent<BoxCollider>().size = new Vector3(1, 4, 1);
        Add<RocketDamage_AreaHandler>(wall);
    }

    static void BuildRoofTopFire(GameObject level, GameObject zone)
    {
        var opening = Add<RoofTopFireHandler>(New("RoofTopFireScene", level, true));
        // The delay is 4 here, 6 in the heist and the police station, and 4 in the accident.
        opening.delay = 4;
        opening.cutSceneCam = Camera(level);
        // The arriving vehicles show from the start, while the firemen and the real vehicles are
        // hidden.
        opening.dummyAmbulance = New("ArrivingAmbulance", level, true);
        opening.dummyFireCar = New("ArrivingFireEngine", level, true);
        opening.characters = New("Firemen", level);
        opening.realAmbulance = New("Ambulance", level);
        opening.realFireCar = New("FireEngine", level);
        opening.pickingPoint = zone;
        zone.SetActive(false);
    }

    /// <summary>A trigger zone that shows, as the missions' zones are.</summary>
    static GameObject Solid(string name, GameObject parent, bool active = true)
    {
        // A trigger zone that is active by default and carries a MeshRenderer so it can be seen.
        GameObject go = New(name, parent, active);
        go.AddComponent<MeshRenderer>();
        go.AddComponent<BoxCollider>().isTrigger = true;
        return go;
    }

    /// <summary>Take the bank's picture (capture_picture), then reach the office (Spy_Office_Level).</summary>
    static void BuildBankSpying(GameObject level)
    {
        var capture = Add<capture_picture>(New("BankSpot", level, true));
        capture.bank_trigger = Solid("BankMarker", capture.gameObject);
        // The office starts hidden and carries Spy_Office_Level. Only its object is kept as the
        // base trigger.
        capture.base_trigger = Add<Spy_Office_Level>(Solid("Office", level, false)).gameObject;
        capture.camera_to_off = gp.playerCam;
        capture.object_to_off = ui.robotControls;
        capture.camera = New("CaptureCamera", level);
        // Takes the secondary dialogue's panel, which BuildUi made as child 6.
        capture.ObjDialogSec = secondaryPanel;
        capture.sounds = New("CitySounds", level, true);
        // Creates children 0 to 6 and puts the AudioSource on child 6, the last one.
        Kids(capture.sounds, 7).AddComponent<AudioSource>();
    }

    /// <summary>Spy on the hideout (Spy_Enemies), then plant the bomb (Plant_Bomb).</summary>
    static void BuildHideout(GameObject level)
    {
        var spy = Add<Spy_Enemies>(Solid("Hideout", level));
        spy.camera_to_off = gp.playerCam;
        // The robot controls serve both as the object to switch off and as the robot controls.
        spy.object_to_off = spy.robotControls = ui.robotControls;
        spy.camera = New("SpyCamera", level);
        spy.mainCam = gp.playerCam;
        spy.robot = gp.myPlayer;
        spy.roboconversion = gp.robocarConversionButtons;
        spy.npcManager = npcManager;
        spy.jetControls = ui.jetControls;
        spy.ObjDialogSec = secondaryPanel;

        var bomb = Add<Plant_Bomb>(Solid("BombSpot", level));
        bomb.player = gp.myPlayer;
        bomb.gpUiManager = ui;
        bomb.camera_to_off = gp.playerCam;
        // The bomb and the blast camera start hidden.
        bomb.object_to_drop = New("Bomb", level);
        bomb.camera_to_on = New("BlastCamera", level);
    }

    static void BuildTruckCrash(GameObject level)
    {
        var cutscene = Add<cutscene6Script>(New("Cutscene6", level, true));
        cutscene.car_dummy = New("TruckDummy", level, true);
        cutscene.robo_animated = New("RoboAnimated", level);
        // Uses the DamageManager that BuildJet added to the jet. Level 6's rescue is also carried
        // by the jet.
        var damage = gp.jet.GetComponent<DamageManager>();
        damage.deadTruck = New("Truck", level, true);
        damage.deadreplacement = New("TruckWreck", level);
    }

    static void BuildPersonHit(GameObject level, GameObject zone)
    {
        var opening = Add<PersonHitHandler>(New("PersonHitScene", level, true));
        opening.walkingDelay = 1;
        opening.hitDelay = 2;
        opening.cutSceneCam = Camera(level);
        opening.walkingPerson = New("WalkingMan", level, true);
        opening.walkingPerson.AddComponent<splineMove>();
        opening.walkingPerson.AddComponent<Animator>();
        // The car that hits him is in view through the cut scene; the traffic car shows after it.
        opening.wheelAnims = Wheels(Mover("HittingCar", level, 4));
        opening.trafficCar = New("TrafficCar", level, true);
        // The injured person is child 1 of the pick-up zone, which stays hidden until the opening
        // scene is done with it.
        opening.realInjuredPerson = zone.transform.GetChild(1).gameObject;
        opening.pickingSpot = zone;
        zone.SetActive(false);
    }

    static void BuildAccident(GameObject level, GameObject zone)
    {
        var opening = Add<AccidentHandler>(New("AccidentScene", level, true));
        opening.delay = 4;
        opening.cutSceneCam = Camera(level);
        // As in the other rescue openings, the person is child 1 of the zone, and the zone starts
        // hidden.
        opening.injuredPerson = zone.transform.GetChild(1).gameObject;
        opening.pickingSpot = zone;
        zone.SetActive(false);
    }

    /// <summary>Level 14 ends once the first hostage is lifted and the carried one handed over.</summary>
    static void BuildHandOver(GameObject level)
    {
        var end = Add<level_complete>(New("HandOver", level, true));
        // BuildRescue runs before this inside BuildLevelModel, so level 14's fields are already
        // set when they are read here.
        end.obj_1 = hands.level14LyingPerson1;
        end.obj_2 = hands.level14PersonInHand;
    }

    static void BuildPoliceStation(GameObject level, GameObject zone, GameObject criminals)
    {
        var opening = Add<TriosLevelHandler>(New("PoliceStationScene", level, true));
        opening.delayTime = 6;
        opening.fadeAmount = 0.25f;
        opening.fadeDelay = 0.1f;
        opening.cutSceneCam = Camera(level);
        // The running criminals start hidden; each runner has its own path and Animation.
        opening.dummyCriminals = New("RunningCriminals", level);
        for (int k = 0; k < 2; k++)
        {
            GameObject runner = New("Runner" + k, opening.dummyCriminals, true);
            runner.AddComponent<splineMove>();
            runner.AddComponent<Animation>();
        }
        opening.dummyCivilians = New("Civilians", level, true);
        New("Policeman", opening.dummyCivilians, true).AddComponent<Animation>();
        opening.realCriminals = criminals;
        opening.pickingPosition1 = zone;
        // The two civilians come from the fields that BuildRescue set for slot 16.
        opening.realCivilian = hands.level16LyingPerson1;
        opening.realCivilian2 = hands.level16LyingPerson2;
        // The second civilian's parent is the PickingPosition2 zone, so this picks out that zone.
        // Both zones are hidden until the opening scene.
        opening.pickingPosition2 = opening.realCivilian2.transform.parent.gameObject;
        opening.pickingPosition2.SetActive(false);
        zone.SetActive(false);
    }

    /// <summary>Levels past 16: waves of robots from an enemy template, at more spawn points than a wave holds.</summary>
    static void BuildBattle(GameObject level, int i)
    {
        var battle = Add<RobotBattleHandler>(level);
        // The template is built as a criminal at the world origin and then hidden.
        battle.enemyPrefab = Criminal("BattleRobot", level, Vector3.zero);
        battle.enemyPrefab.SetActive(false);
        // Level 17 spawns between 1 and 3 robots and level 18 between 2 and 4; both ranges stay
        // below the five spawn points.
        battle.minimumEnemiesToSpawn = i - 16;
        battle.maximumEnemiesToSpawn = i - 14;
        battle.spawnPositions = new GameObject[5];
        for (int k = 0; k < 5; k++)
        {
            battle.spawnPositions[k] = New("Spawn" + k, level, true);
            // The five spawn points are spread 8 apart, at x offsets -16, -8, 0, 8 and 16 from the
            // start, 10 ahead.
            battle.spawnPositions[k].transform.position = StartPoint(i) + new Vector3(8 * k - 16, 1, 10);
        }
        // Both position arrays are sized by the largest wave, so 3 for level 17 and 4 for level
        // 18.
        battle.lastSpawnPosition = new int[battle.maximumEnemiesToSpawn];
        battle.newPositions = new int[battle.maximumEnemiesToSpawn];
        battle.group2ActiveTime = 1;
        battle.cutSceneLength = 3;
        battle.cutScene = New("CutScene", level, true);
        Add<RobotBattleCutSceneHandler>(battle.cutScene);
        // The helicopter and the police cars start hidden.
        battle.group2Objects = new[] { New("Helicopter", level), New("PoliceCars", level) };
        battle.liveEnvironment = liveEnvironment;
        battle.traffic = traffic;
    }
}
