using System;
using System.Linq;
using CnControls;
using SWS;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MissionTests : GameTest
{
    const float F = 1f / 60f;

    /// <summary>A script on a new object, blank fields filled as the scene file would, then woken.</summary>
    static T Add<T>(Action<T> set = null) where T : Component, new()
    {
        GameObject go = GamePlayScene.New(typeof(T).Name);
        T c = go.AddComponent<T>();
        Host.Placeholders(c);
        set?.Invoke(c);
        go.SetActive(true);
        return c;
    }

    static GameObject Obj(bool active = true) => GamePlayScene.New("Prop", null, active);

    static GameObject Kid(GameObject parent, int index)
    {
        while (parent.transform.childCount <= index) GamePlayScene.New("Kid", parent, true);
        return parent.transform.GetChild(index).gameObject;
    }

    static Collider Tagged(string tag) { GameObject go = Obj(); go.tag = tag; return go.AddComponent<BoxCollider>(); }

    static GameObject Robot => Gp.myPlayer;

    static Collider Player => Robot.GetComponent<Collider>();

    static bool Drawn(Component zone) => zone.GetComponentsInChildren<SkinnedMeshRenderer>()[0].enabled;

    static void Trigger(Component zone, Collider other, string kind = "Enter") => zone.gameObject.SendMessage("OnTrigger" + kind, other);

    /// <summary>'+' for each active object, '-' for an inactive one.</summary>
    static string On(params GameObject[] objects) => string.Concat(objects.Select(o => o.activeSelf ? '+' : '-'));

    static bool Complete => Ui.levelCompleteDialogue.activeSelf;

    static void Close() => Ui.levelCompleteDialogue.SetActive(false);

    static bool Objective => Active(Ui.objectiveDialogue.gameObject) && Time.timeScale == 0;

    /// <summary>Plays that long: false 0.05 s before the end, true at the end.</summary>
    static void After(float seconds, Func<bool> happened)
    {
        Host.Run(seconds - 0.05f);
        Assert.False(happened());
        Host.Run(0.05f);
        Assert.True(happened());
    }

    static void Ok() => Find<ObjectiveDialogueHandler>().OkButtonClicked();

    static Animation Anim(GameObject go) => go.GetComponent<Animation>() ?? go.AddComponent<Animation>();

    static T Zone<T>(Action<T> set = null) where T : Component, new() => Add<T>(z =>
    {
        Kid(z.gameObject, 1).AddComponent<SkinnedMeshRenderer>();
        z.gameObject.AddComponent<MeshRenderer>();
        z.gameObject.AddComponent<BoxCollider>();
        set?.Invoke(z);
    });

    [Fact]
    public void RescuePicksUpThePersonAndTheFinalSpotCompletesOnce()
    {
        PastObjective(1);
        var pick = Zone<PickUpHandler>(p => p.mapPoint.SetActive(true));
        Ui.FlyClicked();
        Trigger(pick, Tagged("Enemy"));
        Assert.False(Active(Ui.pickUpButton));
        Trigger(pick, Player);
        Assert.Equal("+-++", On(pick.finalSpot, pick.mapPoint, Ui.pickUpButton, Ui.flyButton));
        Assert.False(Drawn(pick) || Robot.GetComponent<HeroCtrl>().PlayerState());
        Assert.Equal(GamePlayScene.StartPoint(1) + new Vector3(0, 0, 30), Robot.transform.position);

        Ui.PickUpClicked();
        Host.Run(F);
        var hands = Find<PersonSwitchingHandler>();
        Assert.Equal("-+-", On(hands.level2LyingPerson, hands.level2PersonInHand, Ui.pickUpButton));
        Trigger(pick, Player);
        Assert.False(Active(Ui.pickUpButton));

        int dropped = 0;
        DropPerson.OnDropingPosition += () => dropped++;
        foreach (Collider entering in new[] { Tagged("Enemy"), Player }) Trigger(Add<DropPerson>(), entering);
        Assert.Equal(1, dropped);

        var spot = Zone<FinalSpotHandler>();
        Trigger(spot, Player);
        Host.Run(1f);
        Trigger(spot, Tagged("Vehicle"));
        After(1f, () => Complete);
        Assert.False(Drawn(spot));
        Close();
        Host.Run(2f);
        Assert.False(Complete);
    }

    /// <summary>Plays an opening: at its end the props are shown (or hidden: '-'), its camera off, the objective open.</summary>
    void Opening<T>(float seconds, string props, Action<T> set = null) where T : Component, new()
    {
        T o = Add<T>(set);
        GameObject Field(string name) => (GameObject)typeof(T).GetField(name.TrimStart('-')).GetValue(o);
        Field("cutSceneCam").SetActive(true);
        Host.Run(F);
        After(seconds, () => Objective);
        foreach (string name in (props + " -cutSceneCam").Split(' ')) Assert.True(Field(name).activeSelf != name.StartsWith("-"), name);
        Ok();
    }

    [Fact]
    public void LevelOpeningsEndTheirCutsceneAndOpenTheObjective()
    {
        PastObjective(1);
        splineMove ambulance = Obj().AddComponent<splineMove>();
        ambulance.StartMove();
        Opening<AmbulanceHandler>(8.8f, "patient ambulanceDriver pickingSpot dummyAmbulance", a => a.ambulance = ambulance);
        Assert.False(ambulance.isMoving || ambulance.gameObject.activeSelf);
        Opening<petrolPumpBlastHandler>(5f, "pickingSpot explosionParticles damagedCar -repairedCar");
        GameObject walker = Obj();
        splineMove walk = walker.AddComponent<splineMove>();
        Animator stumble = walker.AddComponent<Animator>();
        Animation wheel = Anim(Obj());
        wheel.Play();
        Opening<PersonHitHandler>(9f, "pickingSpot realInjuredPerson trafficCar -walkingPerson", h =>
        {
            h.walkingDelay = 1;
            h.hitDelay = 2;
            h.walkingPerson = walker;
            h.wheelAnims = new[] { wheel };
        });
        Assert.True(stumble.GetBool("Stumble") && !walk.isMoving && !wheel.isPlaying);
        Opening<RoofTopFireHandler>(2f, "characters realAmbulance realFireCar pickingPoint -dummyAmbulance -dummyFireCar", r => r.delay = 2);
        Opening<AccidentHandler>(2f, "injuredPerson pickingSpot", a => a.delay = 2);
        Opening<HiestHandler>(2f, "realCriminals -dummyRobbers", h => h.delay = 2);

        var cutscene = Add<cutscene6Script>(c => c.car_dummy.SetActive(true));
        After(4f + F, () => On(cutscene.robo_animated, cutscene.car_dummy) == "+-");
        After(3f, () => !cutscene.gameObject.activeSelf);
    }

    [Fact]
    public void TriosCriminalsRunThenTheSecondPickingPositionHolds()
    {
        PastObjective(1);
        var trios = Add<TriosLevelHandler>(t =>
        {
            t.delayTime = 4;
            t.fadeAmount = 0.25f;
            t.fadeDelay = 0.1f;
            for (int i = 0; i < 2; i++) Anim(Kid(t.dummyCriminals, i)).gameObject.AddComponent<splineMove>();
            Anim(Kid(t.dummyCivilians, 0));
            t.pickingPosition2.transform.position = new Vector3(3, 0, 7);
        });
        GameObject criminal = Kid(trios.dummyCriminals, 1);
        Assert.Equal("++-", On(trios.cutSceneCam, trios.dummyCriminals, trios.realCriminals));
        After(2.5f, () => Anim(Kid(trios.dummyCivilians, 0)).IsPlaying("GotShot") && criminal.GetComponent<splineMove>().isMoving && Anim(criminal).IsPlaying("run"));
        After(1.5f, () => Objective);
        Assert.Equal("---++", On(trios.cutSceneCam, trios.dummyCriminals, trios.dummyCivilians, trios.pickingPosition1, trios.realCivilian));
        Ok();

        trios.ShowCriminals();
        Assert.Equal("+++", On(trios.realCivilian2, trios.realCriminals, trios.blackImage.gameObject));
        Host.Run(1f);
        Assert.True(trios.blackImage.color.a > 0.9f);
        After(1.3f, () => !trios.blackImage.gameObject.activeSelf);
        Trigger(Zone<PickUpHandler>(), Player);
        Assert.Equal(new Vector3(3, 0, 7), Robot.transform.position);
    }

    [Fact]
    public void RobotBattleWavesAvoidTheLastWavesSpawnPoints()
    {
        PastObjective(1);
        var battle = Add<RobotBattleHandler>(b =>
        {
            b.group2ActiveTime = 1;
            b.cutSceneLength = 2;
            b.group2Objects = new[] { Obj(false), Obj(false) };
            b.spawnPositions = new GameObject[6];
            for (int i = 0; i < 6; i++) (b.spawnPositions[i] = Obj()).transform.position = new Vector3(i, 0, 0);
            b.enemyPrefab.tag = "Enemy";
            b.minimumEnemiesToSpawn = 2;
            b.maximumEnemiesToSpawn = 5;
            b.lastSpawnPosition = new int[4];
            b.newPositions = new int[4];
            foreach (GameObject go in new[] { b.liveEnvironment, b.traffic, b.cutScene }) go.SetActive(true);
        });
        Host.Run(F);
        Assert.Equal("--", On(battle.liveEnvironment, battle.traffic));
        After(1f, () => battle.group2Objects.All(Active));
        After(2f, () => Objective);
        Assert.Equal("++-", On(battle.liveEnvironment, battle.traffic, battle.cutScene));
        Ok();

        GameObject[] seen = { };
        int[] last = { 0 };
        for (int wave = 0; wave < 30; wave++)
        {
            if (wave > 0) battle.ManageEnemies();
            Host.Run(F);
            GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy").Except(seen).ToArray();
            seen = seen.Concat(enemies).ToArray();
            int[] spots = enemies.Select(e => (int)e.transform.position.x).ToArray();
            Assert.InRange(enemies.Length, 2, 4);
            Assert.Empty(spots.Intersect(last));
            Assert.Equal("0/" + enemies.Length, Ui.enemyBarText.text);
            last = spots;
        }
    }

    [Fact]
    public void SpyAndBombMissionsReachTheirResult()
    {
        PastObjective(3);
        var secondary = Add<SecondaryDialogueScript>(s => s.SecObj = new[] { "Back to base", "Plant the bomb" });
        Text text = Kid(Kid(Kid(secondary.gameObject, 6), 0), 5).AddComponent<Text>();
        var capture = Add<capture_picture>(c =>
        {
            c.bank_trigger.AddComponent<MeshRenderer>();
            c.bank_trigger.AddComponent<BoxCollider>();
            Kid(c.sounds, 6).AddComponent<AudioSource>();
            c.camera_to_off.SetActive(true);
        });
        AudioSource muted = Kid(capture.sounds, 6).GetComponent<AudioSource>();
        Trigger(capture, Player);
        Assert.True(capture.capture_button.activeSelf);
        Trigger(capture, Player, "Exit");
        Assert.False(capture.capture_button.activeSelf);
        capture.capture_button_pressed();
        Assert.Equal("-+", On(capture.camera_to_off, capture.camera));
        After(12.9f, () => capture.ObjDialogSec.activeSelf);
        Assert.Equal("+++--", On(capture.ObjDialogSec, capture.base_trigger, capture.camera_to_off, capture.camera, capture.bank_trigger));
        Assert.Equal("Back to base 1", text.text + " " + muted.volume);
        Trigger(capture, Player);
        Assert.False(capture.capture_button.activeSelf);

        var spy = Zone<Spy_Enemies>(s => s.camera_to_off.SetActive(true));
        Trigger(spy, Player);
        After(7f, () => text.text == "Plant the bomb");
        Assert.Equal("+++---", On(spy.ObjDialogSec, spy.mainCam, spy.robot, spy.camera, spy.robotControls, spy.camera_to_off));
        After(1f, () => spy.robotControls.activeSelf);

        var bomb = Zone<Plant_Bomb>(b => b.player = Robot);
        Trigger(bomb, Player);
        Assert.True(bomb.drop_bomb.activeSelf);
        Trigger(bomb, Tagged("Untagged"), "Exit");
        Assert.False(bomb.drop_bomb.activeSelf);
        Trigger(bomb, Player);
        bomb.dropbomb();
        Assert.False(bomb.drop_bomb.activeSelf || bomb.GetComponent<BoxCollider>().enabled);
        Host.Run(0.55f);
        Assert.Equal("+-", On(bomb.object_to_drop, bomb.fire));
        Assert.Equal(Robot.transform.position - Vector3.up, bomb.object_to_drop.transform.position);
        Host.Run(0.5f);
        Assert.Equal("+++", On(bomb.fire, bomb.explosion_particles, bomb.camera_to_on));
        After(6.95f, () => Complete);

        Close();
        Trigger(Add<Spy_Office_Level>(), Player);
        After(1f, () => Complete);

        Close();
        var end = Add<level_complete>(l => { l.obj_1.SetActive(true); l.obj_2.SetActive(true); });
        end.obj_1.SetActive(false);
        Host.Run(2f);
        Assert.False(Complete);
        end.obj_2.SetActive(false);
        After(1f + F, () => Complete);
    }

    [Fact]
    public void TutorialStepsCompleteFourSecondsAfterTheLastFlyPress()
    {
        PastObjective(0);
        int completed = 0;
        TutorialHandler.LevelCompleteHandler += () => completed++;
        Transform robot = Robot.transform;
        var home = new Vector3(5, 0, 5);
        var tut = Add<TutorialHandler>(t =>
        {
            t.tutorialTexts = "walk look fly pointer steer map land".Split(' ');
            t.fadeAmount = 0.25f;
            t.fadeDelay = 0.1f;
            t.myPlayer = robot;
            t.StartPosition.position = home;
            t.touchDetails = new[] { Obj(false), Obj(false) };
            t.joyStickButton.AddComponent<SimpleJoystick>();
        });
        string Step(params GameObject[] shown) => tut.tutorialTextField.text + " " + On(shown);
        Host.Run(2.4f);
        Assert.Equal("walk ++-", Step(tut.joyStickButton, tut.tutorialHeading, tut.blackImage.gameObject));

        CnInputManager.SetAxis("Vertical", 1);
        Host.Run(0.5f);
        Assert.NotEqual(home, robot.position);
        tut.playerPoint.SetActive(true);
        Trigger(Add<TutorialWalkPoint>(w => w.tutorialHandler = tut), Player);
        Assert.Equal(0, CnInputManager.GetAxis("Vertical"));
        Assert.Equal("---", On(tut.joyStickButton, tut.playerPoint, tut.tutorialHeading));
        Host.Run(2.4f);
        Assert.Equal(home, robot.position);
        Assert.Equal("look ++-", Step(tut.touchDetails.Append(tut.FlyButton).ToArray()));
        Host.Run(6f);
        Assert.Equal("fly --+", Step(tut.touchDetails.Append(tut.FlyButton).ToArray()));

        tut.FlyButtonClicked();
        Assert.Equal("++-", On(tut.pointerToFly, tut.touchDetails[0], tut.FlyButton));
        Host.Run(6.05f);
        Assert.Equal("steer +--", Step(tut.joyStickButton, tut.pointerToFly, tut.mapData));
        Host.Run(6f);
        Assert.Equal("++", On(tut.mapData, tut.secondPosition));
        Trigger(Add<TutorialWalkPoint>(w => { w.tutorialHandler = tut; w.isLevelComplete = true; }), Player);
        Assert.Equal("land ++--", Step(tut.FlyButton, tut.tutorialHeading, tut.mapData, tut.joyStickButton));

        tut.FlyButtonClicked();
        After(4f, () => completed == 1);
        Host.Run(1f);
        Assert.False(tut.gameObject.activeSelf);

        // The hint holds the player's car and starts the button's animator, till the tutorial is done.
        var hint = Add<Tutorial_Show_Enabler>(h => h.transformButton.AddComponent<Animator>().enabled = false);
        Rigidbody car = hint.car.AddComponent<Rigidbody>();
        Host.Run(F);
        Trigger(hint, Player);
        Assert.False(car.isKinematic);
        Trigger(hint, Kid(Tagged("PlayerCar").gameObject, 0).AddComponent<BoxCollider>());
        Assert.True(car.isKinematic && hint.transformButton.GetComponent<Animator>().enabled);
        PlayerPrefs.SetInt("Tutorial_Done", 1);
        GameObject done = Add<Tutorial_Show_Enabler>().gameObject;
        Host.Run(F);
        Assert.Equal("+-", On(hint.gameObject, done));
    }

    [Fact]
    public void TrafficPausesForWhatIsAheadAndEachLevelHidesItsCars()
    {
        PastObjective(1);
        var traffic = Add<TrafficController>(t =>
        {
            t.car = Obj().AddComponent<splineMove>();
            t.wheelAnims = new[] { Anim(Obj()), Anim(Obj()) };
        });
        traffic.car.StartMove();
        bool Running() => traffic.car.isMoving && traffic.wheelAnims.All(w => w.isPlaying);
        foreach (string tag in new[] { "Player", "Enemy", "Vehicle" })
            foreach (string kind in new[] { "Enter", "Stay" })
            {
                Trigger(traffic, Tagged(tag), kind);
                Assert.False(traffic.car.isMoving || traffic.wheelAnims.Any(w => w.isPlaying));
                Trigger(traffic, Tagged(tag), "Exit");
                Assert.True(Running());
            }
        Trigger(traffic, Tagged("Untagged"), "Stay");
        Assert.True(Running());

        // Per level: the five cars as hidden 5 s in, then the civilian as hidden at once.
        foreach (string row in "0++---+ 9++---+ 4+++-++ 6++---+ 2--++++ 16++-+++ 10+++++- 1++++++".Split(' '))
        {
            PastObjective(int.Parse(row.Substring(0, row.Length - 6)));
            var handler = Add<TrafficHandler>(h =>
            {
                h.trafficCars = Enumerable.Range(0, 5).Select(i => Obj()).ToArray();
                h.civilians = new[] { Obj() };
            });
            GameObject[] all = handler.trafficCars.Concat(handler.civilians).ToArray();
            Host.Run(4.9f);
            Assert.Equal("+++++" + row[^1], On(all));
            Host.Run(0.2f);
            Assert.Equal(row.Substring(row.Length - 6), On(all));
        }
    }

    [Fact]
    public void WorldScriptsAnswerThePlayerAndMove()
    {
        PastObjective(3);
        var meteors = Add<spwanMeteor>(m => m.meteor.AddComponent<DigitalRuby.PyroParticles.MeteorSwarmScript>().tag = "Meteor");
        for (int i = 0; i < 25 * 60; i++)
        {
            Trigger(meteors, Player, "Stay");
            Host.Run(F);
        }
        GameObject[] fallen = GameObject.FindGameObjectsWithTag("Meteor");
        Assert.Equal(3, fallen.Length);
        Assert.Equal(meteors.spawnPoint, fallen[2].GetComponent<DigitalRuby.PyroParticles.MeteorSwarmScript>().Source);

        GamePlayScene.New("MAIN", null, true);
        var fork = Add<ForkLift_ModeScript>(f => f.gameObject.AddComponent<Animator>());
        Transform lift = fork.Forklift.transform;
        fork.FL_Mode();
        Assert.Equal("-+", On(fork.mainControls, fork.forkControls));
        fork.FL_Up_1();
        Host.Run(5f);
        Assert.InRange(lift.localPosition.y, 2.82f, 2.8301f);
        fork.FL_Up_2();
        fork.FL_Down_1();
        Host.Run(3f);
        Assert.InRange(lift.localPosition.y, 1.6189f, 1.629f);
        fork.FL_Mode();
        Assert.Equal("+-", On(fork.mainControls, fork.forkControls));

        var forms = Add<PlayerPositionSwitching>(p => { p.robot.SetActive(true); p.robot.transform.position = new Vector3(1, 2, 3); });
        forms.ConvertyToJet();
        Assert.Equal(new Vector3(1, 2, 3), forms.jet.transform.position);
        Assert.Equal("--+", On(forms.robot, forms.robotcam, forms.robotToJet));
        After(4f, () => On(forms.jet, forms.jetcam) == "++");
        forms.jet.transform.position = new Vector3(4, 5, 6);
        forms.ConvertyToRobot();
        Assert.Equal(new Vector3(4, 5, 6), forms.robot.transform.position);
        Assert.Equal("--+", On(forms.jet, forms.jetcam, forms.jetToRobot));
        After(4f, () => On(forms.robot, forms.robotcam) == "++");

        Animation clips = null;
        var robot = Add<RobotController>(r => clips = Anim(r.childRobot));
        Host.Run(F);
        robot.Walking();
        After(1f, () => clips.IsPlaying("walking") && !robot.isWalkingSound);
        robot.Running();
        Assert.True(clips.IsPlaying("running") && robot.isWalkingSound);
        robot.Idle();
        Assert.True(clips.IsPlaying("idle") && !robot.isWalkingSound);

        var view = Add<screenRotation>(s => s.player.position = new Vector3(0, 0, 3));
        var spin = Add<SimpleRotate>();
        var push = Add<RandomForceScript>(r => r.rb = r.gameObject.AddComponent<Rigidbody>());
        push.transform.rotation = Quaternion.Euler(0, 90, 0);
        var trail = Add<TrailEffectManager>(e => e.gameObject.AddComponent<TrailRenderer>().time = 0.3f).GetComponent<TrailRenderer>();
        var move = Add<MoveSample>();
        var turn = Add<RotateSample>();
        var start = Add<StartPositionChanger>(s => s.levels = Gp.levelHandler.gameObject);
        GameObject shell = UnityEngine.Object.Instantiate(Gp.miniGunFireHandler.emptyshells, Vector3.zero, Quaternion.identity);
        Assert.InRange(shell.GetComponent<Rigidbody>().velocity.magnitude, 0.79f, 1.39f);
        CnInputManager.SetAxis("Horizontal_Touch", 3);
        Host.Run(F);
        Assert.Equal(GamePlayScene.StartPoint(3), start.transform.position);
        After(0.5f, () => !shell);
        Assert.InRange(trail.time, 0.04f, 0.11f);
        Host.Run(0.6f);
        Assert.Equal(2f, move.transform.localPosition.x, 1);
        Host.Run(0.3f);
        float t = 1.4f + F;
        Assert.Equal(90f, turn.transform.eulerAngles.x, 0);
        Assert.Equal(360f - 40f * t, view.transform.eulerAngles.y, 0);
        Assert.Equal(50f * t, spin.transform.eulerAngles.y, 0);
        Assert.Equal(2 * 60 * t, push.rb.velocity.x, 2);
        Host.Run(0.7f);
        Assert.Equal(0f, move.transform.localPosition.x, 1);
    }
}
