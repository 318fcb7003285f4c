// The "GamePlay" scene, built in code as the scene file would hold it: the game's scripts on their
// objects with their references. Art and plain UI objects are blank placeholders (Host.Placeholders).
// Shared by the example host and the tests.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;

public static class GamePlayScene
{
    public const string Name = "GamePlay";
    public const int Levels = GameConstants.TotalLevels + 1;

    /// <summary>Level kinds: S shooting, R rescue, D both.</summary>
    public const string LevelKinds = "SRRSRSRRSRSRRRDDD";

    static List<Component> scripts;

    /// <summary>The game's scripts of the scene last built, in the order it made them.</summary>
    public static IReadOnlyList<Component> Scripts => scripts;

    public static string Objective(int level) => LevelKinds[level] == 'R'
        ? "Level " + level + ": someone is hurt. Reach them, pick them up and carry them to safety."
        : "Level " + level + ": stop the criminals. Shoot all " + Criminals(level) + " of them."
            + (LevelKinds[level] == 'D' ? " Then rescue the hostage." : "");

    public static int Criminals(int level) => 3 + level / 4;

    public static Vector3 StartPoint(int level) => new Vector3(10 * level, 0, 0);

    public static GameObject New(string name, GameObject parent = null, bool active = false)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(GameObject go) where T : Component, new()
    {
        T c = go.AddComponent<T>();
        scripts.Add(c);
        return c;
    }

    static GameObject Button(string name, GameObject parent, bool active = true, bool animated = false)
    {
        GameObject go = New(name, parent, active);
        go.AddComponent<Button>();
        if (animated) go.AddComponent<Animation>();
        return go;
    }

    static GameObject WithChild<T>(string name, GameObject parent, bool active = false) where T : Component, new()
    {
        GameObject go = New(name, parent, active);
        New(name + "Model", go, true).AddComponent<T>();
        return go;
    }

    public static void Build()
    {
        scripts = new List<Component>();
        Add<SoundManager>(New("SoundManager", null, true));
        Add<DailyRewardManager>(New("DailyRewardManager", null, true));
        var loading = Add<LoadingHandler>(New("Loading", null, true));
        loading.LoadingLayer = New("LoadingLayer", loading.gameObject, true).AddComponent<Image>();
        loading.alphaDecreaseAmount = 0.05f;

        GameObject robotSelection = BuildRobotSelection();
        GameObject levelSelection = BuildLevelSelection(robotSelection);
        robotSelection.GetComponent<RobotSelectionHandler>().levelSelection = levelSelection;
        GameObject mainMenu = BuildMainMenu(levelSelection);
        GpUiManager ui = BuildUi();
        GamePlayManager gp = BuildLevel(ui);

        var game = Add<GameManager>(New("GameManager", null, true));
        game.mainMenu = mainMenu;
        game.ssDetails = new[] { levelSelection };
        game.levelHandler = gp.levelHandler.gameObject;
        game.gpManager = gp.gameObject;
        game.gpUiManager = ui.gameObject;
        game.robotControls = ui.robotControls;
        game.jetControls = ui.jetControls;
        game.convertToJetButton = gp.carButton;
        game.character = gp.jetParent.transform.parent.gameObject;
        game.robot = gp.myPlayer;
        game.bike = gp.groundBike;
        game.bikecam = gp.bikeCamera;

        foreach (Component c in scripts) Host.Placeholders(c);
    }

    static GameObject BuildMainMenu(GameObject levelSelection)
    {
        GameObject mainMenu = New("MainMenu");
        var menu = Add<MainMenuHandler>(mainMenu);
        Add<MainMenuLive>(mainMenu);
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
        for (int i = 0; i < Levels; i++)
        {
            GameObject card = Button("Level" + i, cards);
            New("Lock", card, true);
            New("LockIcon", card, true);
        }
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
        shop.staminaDetails = new[] { 0.4f, 0.6f, 0.9f };
        shop.healthDetails = new[] { 0.5f, 0.7f, 0.9f };
        shop.energyDetails = new[] { 0.3f, 0.6f, 0.8f };
        shop.powerDetails = new[] { 0.4f, 0.7f, 1f };
        shop.costDetails = new[] { 0, 500, 1000 };
        shop.robotSprites = new[] { New("Robot0", robotSelection), New("Robot1", robotSelection), New("Robot2", robotSelection) };
        shop.selectButton = Button("Select", robotSelection);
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
        var store = Add<StoreHandler>(shop.purchaseCoinsDialogue);
        store.RobotSelectionhandler = shop;
        return robotSelection;
    }

    static GpUiManager BuildUi()
    {
        GameObject root = New("GpUi");
        var ui = Add<GpUiManager>(root);
        ui.robotControls = New("RobotControls", root);
        ui.jetControls = New("JetControls", root);
        ui.rccControls = New("RccControls", root);
        ui.flyButton = Button("Fly", ui.robotControls);
        ui.landButton = Button("Land", ui.robotControls, false);
        ui.rocketButton = Button("Rocket", ui.robotControls).GetComponent<Button>();
        ui.pickUpButton = Button("PickUp", root, false);
        ui.enemyBar = New("EnemyBar", root, true);
        ui.enemyBarText = ui.enemyBar.AddComponent<Text>();
        ui.healthBar = New("HealthBar", root, true).AddComponent<Image>();

        ui.objectiveDialogue = Add<ObjectiveDialogueHandler>(New("ObjectiveDialogue", root));
        ui.objectiveDialogue.commoncontrols = new[] { Button("PauseButton", root, false), Button("MapButton", root, false) };
        ui.pauseDialogue = New("PauseDialogue", root);
        Add<PauseHandler>(ui.pauseDialogue);
        ui.levelCompleteDialogue = New("LevelComplete", root);
        Add<LevelEndHandler>(ui.levelCompleteDialogue);
        ui.levelFailDialogue = New("LevelFail", root);
        Add<LevelEndHandler>(ui.levelFailDialogue);
        return ui;
    }

    static GamePlayManager BuildLevel(GpUiManager ui)
    {
        GameObject levelRoot = New("LevelHandler");
        var levels = Add<LevelHandler>(levelRoot);
        for (int i = 0; i < Levels; i++) BuildLevelModel(levelRoot, i);

        var gp = Add<GamePlayManager>(New("GamePlayManager"));
        gp.gpUiManager = ui;
        gp.levelHandler = levels;
        gp.timeToTransform = 3f;
        gp.robotBodyTexture = new[] { new Texture { name = "Robot0" }, new Texture { name = "Robot1" }, new Texture { name = "Robot2" } };
        gp.bikeTexture = new[] { new Texture { name = "Bike0" }, new Texture { name = "Bike1" }, new Texture { name = "Bike2" } };
        gp.robotBody = new Material { name = "RobotBody" };
        gp.bikeMat = new Material { name = "Bike" };

        gp.playerCam = New("PlayerCamera");
        var shake = gp.playerCam.AddComponent<ShakeCamera>();
        BuildRobot(gp, shake);

        GameObject character = New("Character", null, true);
        gp.jetParent = New("JetParent", character);
        gp.groundcarParent = New("GroundCarParent", character);
        New("OnFootCharacter", character);
        New("Level9Props", character);
        BuildJet(gp, ui);
        gp.groundBike = New("GroundBike", gp.groundcarParent);
        gp.bikeCamera = New("BikeCamera", gp.groundcarParent);
        gp.bikeCamera.AddComponent<BikeCamera>();
        gp.convertedBike = WithChild<Animation>("ConvertedBike", null);
        gp.transferRobo = WithChild<Animation>("TransferRobot", null);
        gp.map = New("MiniMap");
        gp.bl_MiniMaphandler = gp.map.AddComponent<bl_MiniMap>();

        gp.robocarConversionButtons = New("RobotCarButtons");
        gp.carButton = Button("CarButton", gp.robocarConversionButtons);
        gp.robotButton = Button("RobotButton", gp.robocarConversionButtons, false);
        gp.flyingConversionButtons = New("FlyingCarButtons");
        gp.flyingcarActiveButton = Button("FlyButton", gp.flyingConversionButtons);
        gp.flyingcarDeActiveButton = Button("LandButton", gp.flyingConversionButtons, false);
        gp.fire = Button("FireButton", ui.robotControls);
        gp.rocket = ui.rocketButton.gameObject;
        gp.Gun = gp.miniGunFireHandler.gameObject.AddComponent<Animation>();
        gp.Gun1 = gp.miniGunFireHandler2.gameObject.AddComponent<Animation>();
        return gp;
    }

    static void BuildLevelModel(GameObject levelRoot, int i)
    {
        GameObject go = New("Level" + i, levelRoot);
        var model = Add<LevelModel>(go);
        char kind = LevelKinds[i];
        model.isShootingLevel = kind == 'S';
        model.isRescueLevel = kind == 'R';
        model.isDualLevel = kind == 'D';
        model.objectiveText = Objective(i);
        model.startPosition = New("Start", go, true).transform;
        model.startPosition.position = StartPoint(i);
        model.pickingPosition = New("PickingPosition", go, true).transform;
        model.pickingPosition.position = StartPoint(i) + new Vector3(0, 0, 30);
        if (kind == 'R') return;
        model.criminalCount = Criminals(i);
        for (int k = 0; k < model.criminalCount; k++)
        {
            GameObject enemy = New("Criminal" + k, go, true);
            enemy.tag = "Enemy";
            enemy.transform.position = StartPoint(i) + new Vector3(6 * k, 1, 50);
            enemy.AddComponent<BoxCollider>().size = new Vector3(2, 2, 1);
            enemy.AddComponent<CharacterDamage>();
            enemy.AddComponent<NPCAttack>();
            New("Body", enemy, true);
            New("Head", enemy, true).transform.localPosition = new Vector3(0, 0.5f, 0);
        }
    }

    static void BuildRobot(GamePlayManager gp, ShakeCamera shake)
    {
        gp.myPlayer = New("Robot");
        gp.myPlayer.tag = "Player";
        gp.myPlayer.AddComponent<CapsuleCollider>();
        gp.myPlayer.AddComponent<HeroCtrl>();
        gp.myPlayer.AddComponent<HeroCamera>();
        var extension = Add<HeroControllerExtension>(gp.myPlayer);
        extension.personSwitchingHandler = Add<PersonSwitchingHandler>(New("PersonSwitching", null, true));

        gp.miniGunFireHandler = BuildMiniGun("MiniGun1", gp.myPlayer, 0.5f, shake);
        gp.miniGunFireHandler2 = BuildMiniGun("MiniGun2", gp.myPlayer, -0.5f, shake);
        GameObject launcher = New("RocketLauncher", gp.myPlayer);
        gp.rocketLauncherHandler = Add<LauncherMechanics_Handler>(launcher);
        gp.rocketLauncherHandler.launchPoint = launcher.transform;
        GameObject missile = New("HomingMissile");
        missile.tag = "Rocket";
        missile.AddComponent<MeshRenderer>();
        missile.AddComponent<BoxCollider>().isTrigger = true;
        gp.rocketLauncherHandler.missile = missile.AddComponent<HomingMissile_Launcher>();
        extension.weapons = new[] { gp.miniGunFireHandler.gameObject, gp.miniGunFireHandler2.gameObject, launcher };
    }

    static MiniGun_FireScript_Handler BuildMiniGun(string name, GameObject robot, float side, ShakeCamera shake)
    {
        GameObject gun = New(name, robot);
        gun.transform.localPosition = new Vector3(side, 1, 0);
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
        handler.emptyshells = New("EmptyShell");
        handler.emptyshells.AddComponent<Rigidbody>();
        handler.emptyshells.AddComponent<ShellRemover_Handler>();
        handler.emptyShellSpawn_location = handler.emptyShellSpawn_locationForGun2 = handler.startPosition.gameObject;
        handler.fireParticle = New("Sparks");
        return handler;
    }

    static void BuildJet(GamePlayManager gp, GpUiManager ui)
    {
        gp.jet = New("Jet", gp.jetParent, true);
        gp.jet.AddComponent<Rigidbody>();
        var weapons = gp.jet.AddComponent<WeaponController>();
        weapons.bullet = New("JetBullet");
        weapons.rocket = New("JetRocket");
        var pilot = Add<PlayerController>(gp.jet);
        var damage = Add<DamageManager>(gp.jet);
        damage.GameManager = gp;
        damage.HitSound = new AudioClip[0];
        pilot.robo = New("Robo", gp.jet, true);
        pilot.robo.AddComponent<Animator>();
        pilot.controls = new[] { Button("JetFire", ui.jetControls), Button("JetRocket", ui.jetControls) };
        gp.jetGun1 = New("JetGun1", gp.jet, true);
        gp.jetGun2 = New("JetGun2", gp.jet, true);
        gp.jetGun3 = New("JetGun3", gp.jet, true);
        gp.boostParticles = New("Boost", gp.jet);
        weapons.launchPoint = New("LaunchPoint", gp.jet, true).transform;
        New("TrailLeft", gp.jet, true);
        New("TrailRight", gp.jet, true);
        New("EndCamera", gp.jet);

        gp.jetcam = New("JetCamera", gp.jetParent, true);
        gp.jetcam.AddComponent<PostProcessingBehaviour>();
        gp.jetcam.AddComponent<FlightView>().Cameras = new[] { New("ChaseView", gp.jetcam, true), New("CockpitView", gp.jetcam) };
    }
}
