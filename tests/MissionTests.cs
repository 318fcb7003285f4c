/*
 * Plays each mission, level opening and world script in its level and checks which objects switch
 * on or off and when. Trigger feeds a collider to a zone, After pins an event's time to within
 * 0.05 s, and On turns a list of objects into a '+'/'-' string so one assertion covers many
 * states. Robot, Rider, Enemy and Rocket supply the colliders that zones must accept or ignore.
 * Time moves only through Host.Run, F being one 60 Hz frame, and Close hides the completion
 * dialogue so that a second completion would show again.
 */
using System;
using System.Linq;
using CnControls;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The missions, openings and world scripts, each played in the level of the scene that holds it.</summary>
public class MissionTests : GameTest
{
    /// <summary>
    /// One frame at 60 frames per second, used where a result appears one frame after its cause.
    /// </summary>
    const float F = 1f / 60f;

    static GameObject Robot => Gp.myPlayer;

    static Collider Player => Robot.GetComponent<Collider>();

    /// <summary>The robot riding the jet or the bike: the zones take it as the player.</summary>
    static Collider Rider(GameObject vehicle) => vehicle.transform.GetChild(0).GetComponent<Collider>();

    /// <summary>
    /// The first object tagged Enemy in the scene; indexing fails if there is none.
    /// </summary>
    static Collider Enemy => GameObject.FindGameObjectsWithTag("Enemy")[0].GetComponent<Collider>();

    /// <summary>
    /// The rocket launcher's missile is the collider that zones are expected to ignore.
    /// </summary>
    static Collider Rocket => Gp.rocketLauncherHandler.missile.GetComponent<Collider>();

    /// <summary>
    /// A zone's marker counts as shown while the first skinned mesh renderer found on it or its
    /// children is enabled.
    /// </summary>
    static bool Drawn(Component zone) => zone.transform.GetComponentsInChildren<SkinnedMeshRenderer>()[0].enabled;

    /// <summary>'+' for each active object, '-' for an inactive one.</summary>
    static string On(params GameObject[] objects) => string.Concat(objects.Select(o => o.activeSelf ? '+' : '-'));

    static bool Complete => Ui.levelCompleteDialogue.activeSelf;

    /// <summary>
    /// Hiding the dialogue lets a later wait show whether completion fires a second time.
    /// </summary>
    static void Close() => Ui.levelCompleteDialogue.SetActive(false);

    /// <summary>Plays that long: false 0.05 s before the end, true at the end.</summary>
    static void After(float seconds, Func<bool> happened)
    {
        // After(1f) checks false at 0.95 s and true at 1.0 s, so the event must fall in the last
        // 50 ms.
        Host.Run(seconds - 0.05f);
        Assert.False(happened());
        Host.Run(0.05f);
        Assert.True(happened());
    }

    /// <summary>
    /// The text of the secondary objective dialogue, compared against its SecObj entries.
    /// </summary>
    static Text SecondaryText => SecondaryDialogueScript.SDS.transform.GetChild(6).GetChild(0).GetChild(5).GetComponent<Text>();

    [Fact]
    public void RescueOnTheJetPicksUpThePersonAndTheFinalSpotCompletesOnce()
    {
        PastObjective(2);
        var pick = Find<PickUpHandler>();
        // The jet's own collider does not trip the pickup; only the robot riding it does, which
        // shows the final spot and the pickup button and hides the map point and the zone marker.
        Trigger(pick, Gp.jet.GetComponent<Collider>());
        Assert.False(Active(Ui.pickUpButton));
        Trigger(pick, Rider(Gp.jet));
        Assert.Equal("+-+", On(pick.finalSpot, pick.mapPoint, Ui.pickUpButton));
        Assert.False(Drawn(pick));
        Assert.Equal(GamePlayScene.StartPoint(2) + new Vector3(0, 0, 30), Robot.transform.position);

        // Picking up swaps the lying person for the one in hand, and entering again does not bring
        // the button back.
        Ui.PickUpClicked();
        var hands = Find<PersonSwitchingHandler>();
        Assert.Equal("-+-", On(hands.level5LyingPerson, hands.level5PersonInHand, Ui.pickUpButton));
        Trigger(pick, Rider(Gp.jet));
        Assert.False(Active(Ui.pickUpButton));

        var spot = pick.finalSpot.GetComponent<FinalSpotHandler>();
        // The final spot also ignores the jet's own collider; the rider completes the level
        // exactly 1 s later, and only once.
        Trigger(spot, Gp.jet.GetComponent<Collider>());
        Host.Run(1f);
        Trigger(spot, Rider(Gp.jet));
        After(1f, () => Complete);
        Assert.False(Drawn(spot));
        Close();
        Host.Run(2f);
        Assert.False(Complete);
    }

    [Fact]
    public void HandOverAtTheDropZoneHidesThePersonInHandAndLevel14CompletesASecondLater()
    {
        PastObjective(14);
        // Level 14 holds two lying people and one person in hand; picking up hides both lying
        // people.
        Trigger(Find<PickUpHandler>(), Player);
        Ui.PickUpClicked();
        var hands = Find<PersonSwitchingHandler>();
        Assert.Equal("--+", On(hands.level14LyingPerson1, hands.level14LyingPerson2, hands.level14PersonInHand));
        var drop = Find<DropPerson>();
        // The drop zone ignores an enemy; the player hands the person over, and the level
        // completes one second plus one frame later.
        Trigger(drop, Enemy);
        Assert.True(hands.level14PersonInHand.activeSelf);
        Trigger(drop, Player);
        Assert.False(hands.level14PersonInHand.activeSelf);
        After(1f + F, () => Complete);
        Close();
        Host.Run(1f);
        Assert.False(Complete);
    }

    /// <summary>Plays the level through its opening: at its end the props are shown (or hidden: '-'), its
    /// camera off, and the objective has opened again.</summary>
    T Opening<T>(int level, string props) where T : Component
    {
        Play(level, 1f);
        T o = Find<T>();
        // Fields are read by reflection by their exact public name, with a leading '-' stripped.
        GameObject Field(string name) => (GameObject)typeof(T).GetField(name.TrimStart('-')).GetValue(o);
        Assert.True(Active(Field("cutSceneCam")));
        Ok();
        Ok();
        // " -cutSceneCam" is added so that every opening also ends with its camera off; a name
        // with '-' must be inactive, any other active, so "patient -repairedCar" expects patient
        // on and repairedCar off, with the name as the failure message.
        foreach (string name in (props + " -cutSceneCam").Split(' ')) Assert.True(Field(name).activeSelf != name.StartsWith("-"), name);
        return o;
    }

    [Fact]
    public void LevelOpeningsEndTheirCutsceneAndOpenTheObjective()
    {
        var ambulance = Opening<AmbulanceHandler>(1, "patient ambulanceDriver pickingSpot dummyAmbulance").ambulance;
        // Level 1's moving ambulance is stopped and hidden once the opening ends.
        Assert.False(ambulance.isMoving || ambulance.gameObject.activeSelf);
        Opening<petrolPumpBlastHandler>(2, "pickingSpot explosionParticles damagedCar -repairedCar");
        Opening<HiestHandler>(3, "realCriminals -dummyRobbers");
        Opening<RoofTopFireHandler>(4, "characters realAmbulance realFireCar pickingPoint -dummyAmbulance -dummyFireCar");
        var hit = Opening<PersonHitHandler>(7, "pickingSpot realInjuredPerson trafficCar -walkingPerson");
        // Level 7's walker is left stumbling and stopped, with no wheel animation still playing.
        Assert.True(hit.walkingPerson.GetComponent<Animator>().GetBool("Stumble") && !hit.walkingPerson.GetComponent<SWS.splineMove>().isMoving);
        Assert.DoesNotContain(hit.wheelAnims, w => w.isPlaying);
        Opening<AccidentHandler>(9, "injuredPerson pickingSpot");

        // Level 6's cutscene swaps the dummy car for the animated robot at 2.1 s and is gone 3 s
        // after that.
        PastObjective(6);
        var cutscene = Find<cutscene6Script>();
        Assert.Equal("-+", On(cutscene.robo_animated, cutscene.car_dummy));
        Host.Run(2.1f);
        Assert.Equal("+-", On(cutscene.robo_animated, cutscene.car_dummy));
        Host.Run(3f);
        Assert.False(cutscene.gameObject.activeSelf);
    }

    [Fact]
    public void PoliceStationCriminalsRunThenTheSecondPickingPositionHolds()
    {
        Play(16, 1f);
        var trios = Find<TriosLevelHandler>();
        // Level 16 opens with its camera and dummy criminals up and the real criminals hidden.
        Assert.Equal("++-", On(trios.cutSceneCam, trios.dummyCriminals, trios.realCriminals));
        Ok();
        // 1.6 s after Ok, a civilian plays GotShot while the second criminal waits, and 1 s later
        // that criminal runs along its path.
        Host.Run(1.6f);
        GameObject criminal = trios.dummyCriminals.transform.GetChild(1).gameObject;
        Assert.True(trios.dummyCivilians.transform.GetChild(0).GetComponent<Animation>().IsPlaying("GotShot"));
        Assert.False(criminal.GetComponent<SWS.splineMove>().isMoving);
        Host.Run(1f);
        Assert.True(criminal.GetComponent<SWS.splineMove>().isMoving && criminal.GetComponent<Animation>().IsPlaying("run"));
        Ok();
        Assert.Equal("---++", On(trios.cutSceneCam, trios.dummyCriminals, trios.dummyCivilians, trios.pickingPosition1, trios.realCivilian));
        Trigger(trios.pickingPosition1.GetComponent<PickUpHandler>(), Player);
        Ui.PickUpClicked();

        // ShowCriminals brings up the black image; it is nearly opaque at 1 s and hides exactly
        // 2.3 s after the call.
        trios.ShowCriminals();
        Assert.Equal("+++", On(trios.realCivilian2, trios.realCriminals, trios.blackImage.gameObject));
        Host.Run(1f);
        Assert.True(trios.blackImage.color.a > 0.9f);
        After(1.3f, () => !trios.blackImage.gameObject.activeSelf);
        trios.ShowPickingPosition();
        Trigger(trios.pickingPosition2.GetComponent<PickUpHandler>(), Player);
        // Entering the second picking position puts the robot onto its position and shows the
        // pickup button, which hides once pressed.
        Assert.Equal(trios.pickingPosition2.transform.position, Robot.transform.position);
        Assert.True(Active(Ui.pickUpButton));
        Ui.PickUpClicked();
        Assert.False(Active(Ui.pickUpButton));
    }

    [Fact]
    public void RobotBattleWavesComeOneAfterAnotherAwayFromTheLastWavesSpawnPoints()
    {
        Play(18, 0.1f);
        var battle = Find<RobotBattleHandler>();
        // The environment and traffic stay off through level 18's opening and come on only after
        // the two Ok presses.
        Assert.Equal("--", On(battle.liveEnvironment, battle.traffic));
        Host.Run(1f);
        Assert.True(battle.group2Objects.All(Active));
        Ok();
        Ok();
        Assert.Equal("++-", On(battle.liveEnvironment, battle.traffic, battle.cutScene));

        // An empty start means the first wave is unconstrained; each later wave may not reuse an x
        // position, truncated to int, of the wave before.
        int[] last = { };
        for (int wave = 0; wave < 20; wave++)
        {
            GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
            int[] spots = enemies.Select(e => (int)e.transform.position.x).ToArray();
            // Each wave has 2 or 3 enemies, and the next wave is already present one frame after
            // the last kill.
            Assert.InRange(enemies.Length, 2, 3);
            Assert.Empty(spots.Intersect(last));
            for (int k = 0; k < enemies.Length; k++)
            {
                enemies[k].GetComponent<CharacterDamage>().ApplyDamage(1000, Vector3.zero, Vector3.zero, null, true);
                Host.Run(F);
                // After each kill but the last the bar reads kills/total, such as "1/3" and then
                // "2/3"; the last is not read because the next wave follows.
                if (k < enemies.Length - 1) Assert.Equal(k + 1 + "/" + enemies.Length, Ui.enemyBarText.text);
            }
            last = spots;
        }
    }

    [Fact]
    public void SpyAndBombMissionsReachTheirResult()
    {
        PastObjective(5);
        Host.Run(2.1f);
        var capture = Find<capture_picture>();
        // The sixth sound child is muted while capturing and restored to 1 by the time the
        // secondary dialogue opens.
        AudioSource muted = capture.sounds.transform.GetChild(6).GetComponent<AudioSource>();
        Trigger(capture, Player);
        Assert.True(capture.capture_button.activeSelf);
        // Leaving the zone hides the capture button again.
        Trigger(capture, Player, "Exit");
        Assert.False(capture.capture_button.activeSelf);
        capture.capture_button_pressed();
        Assert.Equal("-+", On(capture.camera_to_off, capture.camera));
        Assert.Equal(0, muted.volume);
        // The dialogue opens 12.9 s after capturing, with the base trigger and the first camera on
        // and the capture camera and bank trigger off.
        After(12.9f, () => capture.ObjDialogSec.activeSelf);
        Assert.Equal("++--", On(capture.base_trigger, capture.camera_to_off, capture.camera, capture.bank_trigger));
        Assert.Equal(SecondaryDialogueScript.SDS.SecObj[0] + " 1", SecondaryText.text + " " + muted.volume);
        // After capturing, entering the zone again shows no button.
        Trigger(capture, Player);
        Assert.False(capture.capture_button.activeSelf);
        SecondaryDialogueScript.SDS.OKButton();
        After(0.5f, () => !capture.ObjDialogSec.activeSelf);
        var office = capture.base_trigger.GetComponent<Spy_Office_Level>();
        // Two entries to the office 0.5 s apart; the level completes 0.5 s after the second, and
        // only once.
        Trigger(office, Player);
        Host.Run(0.5f);
        Trigger(office, Player);
        After(0.5f, () => Complete);
        Close();
        Host.Run(1f);
        Assert.False(Complete);

        PastObjective(8);
        Host.Run(2.1f);
        var spy = Find<Spy_Enemies>();
        Trigger(spy, Player);
        // Level 8's spy zone shows the second secondary objective 7 s after entry, with the robot
        // controls off until 1 s later.
        After(7f, () => SecondaryText.text == SecondaryDialogueScript.SDS.SecObj[1]);
        Assert.Equal("+++--", On(spy.ObjDialogSec, spy.mainCam, spy.robot, spy.camera, spy.robotControls));
        After(1f, () => spy.robotControls.activeSelf);

        var bomb = Find<Plant_Bomb>();
        Trigger(bomb, Player);
        Assert.True(bomb.drop_bomb.activeSelf);
        // Even the rocket leaving the zone hides the drop button.
        Trigger(bomb, Rocket, "Exit");
        Assert.False(bomb.drop_bomb.activeSelf);
        Trigger(bomb, Player);
        // Dropping disables the zone's box collider, so it cannot be tripped again.
        bomb.dropbomb();
        Assert.False(bomb.drop_bomb.activeSelf || bomb.GetComponent<BoxCollider>().enabled);
        Host.Run(0.55f);
        Assert.Equal("+-", On(bomb.object_to_drop, bomb.fire));
        // At 0.55 s the bomb appears one unit below the robot; fire, explosion and the camera
        // switch follow at 1.05 s, and completion comes 6.95 s after that.
        Assert.Equal(Robot.transform.position - Vector3.up, bomb.object_to_drop.transform.position);
        Host.Run(0.5f);
        Assert.Equal("+++-", On(bomb.fire, bomb.explosion_particles, bomb.camera_to_on, bomb.camera_to_off));
        After(6.95f, () => Complete);
    }

    [Fact]
    public void TutorialStepsEndFourSecondsAfterTheLastFlyPressAndTurnTheHintOff()
    {
        Play(0, 2.5f);
        var tut = Find<TutorialHandler>();
        Transform robot = Robot.transform;
        // Joins the current tutorial text with the '+'/'-' states of the given objects, so text
        // and visibility are checked in one comparison.
        string Step(params GameObject[] shown) => tut.tutorialTextField.text + " " + On(shown);
        Assert.Equal(tut.tutorialTexts[0] + " ++-", Step(tut.joyStickButton, tut.tutorialHeading, tut.blackImage.gameObject));

        CnInputManager.SetAxis("Vertical", 1);
        Host.Run(0.5f);
        Assert.NotEqual(tut.StartPosition.position, robot.position);
        Trigger(tut.playerPoint.GetComponent<TutorialWalkPoint>(), Player);
        // Reaching the walk point zeroes the vertical axis and hides the joystick, point and
        // heading; 2.4 s later the robot is back at its start and text 1 shows.
        Assert.Equal(0, CnInputManager.GetAxis("Vertical"));
        Assert.Equal("---", On(tut.joyStickButton, tut.playerPoint, tut.tutorialHeading));
        Host.Run(2.4f);
        Assert.Equal(tut.StartPosition.position, robot.position);
        // touchDetails holds two objects here, so with the fly button the state string has three
        // characters.
        Assert.Equal(tut.tutorialTexts[1] + " ++-", Step(tut.touchDetails.Append(tut.FlyButton).ToArray()));
        Ok();
        Host.Run(1.4f);
        Assert.Equal(tut.tutorialTexts[2] + " --+", Step(tut.touchDetails.Append(tut.FlyButton).ToArray()));

        // Pressing fly shows the pointer and the first touch detail and hides the button; text 4
        // is up 6.05 s later, then the map and second position after 6 s more.
        tut.FlyButtonClicked();
        Assert.Equal("++-", On(tut.pointerToFly, tut.touchDetails[0], tut.FlyButton));
        Host.Run(6.05f);
        Assert.Equal(tut.tutorialTexts[4] + " +--", Step(tut.joyStickButton, tut.pointerToFly, tut.mapData));
        Host.Run(6f);
        Assert.Equal("++", On(tut.mapData, tut.secondPosition));
        Trigger(tut.secondPosition.GetComponent<TutorialWalkPoint>(), Player);
        Assert.Equal(tut.tutorialTexts[6] + " ++--", Step(tut.FlyButton, tut.tutorialHeading, tut.mapData, tut.joyStickButton));

        // The hint holds the player's car (the bike) and starts the transform button's animator.
        var hint = Find<Tutorial_Show_Enabler>();
        // The hint ignores the robot; the ground bike's collider makes the car kinematic and
        // enables the transform button's animator.
        Trigger(hint, Player);
        Assert.False(hint.car.GetComponent<Rigidbody>().isKinematic);
        Trigger(hint, Gp.groundBike.GetComponent<Collider>());
        Assert.True(hint.car.GetComponent<Rigidbody>().isKinematic && hint.transformButton.GetComponent<Animator>().enabled);

        // The last fly press finishes the tutorial: Tutorial_Done is saved 4 s later and the
        // tutorial object goes 1 s after that, and a replay of level 0 keeps the hint off.
        tut.FlyButtonClicked();
        After(4f, () => PlayerPrefs.GetInt("Tutorial_Done") == 1);
        Host.Run(1f);
        Assert.False(tut.gameObject.activeSelf);
        Play(0, 0.1f);
        Assert.False(Find<Tutorial_Show_Enabler>().gameObject.activeSelf);
    }

    [Fact]
    public void TrafficPausesForWhatIsAheadAndEachLevelHidesItsCars()
    {
        PastObjective(10);
        var traffic = Find<TrafficController>();
        bool Running() => traffic.car.isMoving && traffic.wheelAnims.All(w => w.isPlaying);
        Assert.True(Running());
        // The player, an enemy and the jet each stop the car and its wheels on enter or stay, and
        // each exit resumes them; a rocket staying does not.
        foreach (Collider other in new[] { Player, Enemy, Gp.jet.GetComponent<Collider>() })
            foreach (string kind in new[] { "Enter", "Stay" })
            {
                Trigger(traffic, other, kind);
                Assert.False(traffic.car.isMoving || traffic.wheelAnims.Any(w => w.isPlaying));
                Trigger(traffic, other, "Exit");
                Assert.True(Running());
            }
        Trigger(traffic, Rocket, "Stay");
        Assert.True(Running());

        // Per level: the five cars and the two civilians as they are 5 s in (level 10 hides its civilians at once).
        Play(10, 0.1f);
        Assert.Equal("--", On(Find<TrafficHandler>().civilians));
        // Each row is a level number followed by seven flags, for five cars then two civilians: in
        // "16++-++++" the length 9 minus 7 leaves "16", and the flags are "++-++++".
        foreach (string row in "0++---++ 4+++-+++ 6++---++ 2--+++++ 16++-++++ 1+++++++".Split(' '))
        {
            PastObjective(int.Parse(row.Substring(0, row.Length - 7)));
            Host.Run(5f);
            var handler = Find<TrafficHandler>();
            Assert.Equal(row.Substring(row.Length - 7), On(handler.trafficCars.Concat(handler.civilians).ToArray()));
        }
    }

    [Fact]
    public void WorldScriptsAnswerThePlayerAndMove()
    {
        PastObjective(6);
        var meteors = Find<spwanMeteor>();
        // The jet's rider stays in the meteor zone every frame for 25 s (1500 frames), after which
        // three meteor clones exist and the third starts at the spawn point.
        for (int i = 0; i < 25 * 60; i++)
        {
            Trigger(meteors, Rider(Gp.jet), "Stay");
            Host.Run(F);
        }
        GameObject[] fallen = GameObject.FindGameObjectsWithTag("Untagged").Where(o => o.name == "Meteor(Clone)").ToArray();
        Assert.Equal(3, fallen.Length);
        Assert.Equal(meteors.spawnPoint, fallen[2].GetComponent<DigitalRuby.PyroParticles.MeteorSwarmScript>().Source);

        var fork = Find<ForkLift_ModeScript>();
        Transform lift = fork.Forklift.transform;
        // Fork mode swaps the main controls for the fork controls, and calling it again swaps them
        // back.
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

        var forms = Find<PlayerPositionSwitching>();
        forms.robot.transform.position = new Vector3(1, 2, 3);
        // Each conversion puts the other form where the current one stands, shows the transition
        // object, and brings up the new form and its camera exactly 4 s later.
        forms.ConvertyToJet();
        Assert.Equal(new Vector3(1, 2, 3), forms.jet.transform.position);
        Assert.Equal("--+", On(forms.robot, forms.robotcam, forms.robotToJet));
        After(4f, () => On(forms.jet, forms.jetcam) == "++");
        forms.jet.transform.position = new Vector3(4, 5, 6);
        forms.ConvertyToRobot();
        Assert.Equal(new Vector3(4, 5, 6), forms.robot.transform.position);
        Assert.Equal("--+", On(forms.jet, forms.jetcam, forms.jetToRobot));
        After(4f, () => On(forms.robot, forms.robotcam) == "++");

        var robot = Find<RobotController>();
        Animation clips = robot.childRobot.GetComponent<Animation>();
        robot.Walking();
        // Walking gives no walking sound even 1 s later, while Running turns it on and Idle turns
        // it off.
        After(1f, () => clips.IsPlaying("walking") && !robot.isWalkingSound);
        robot.Running();
        Assert.True(clips.IsPlaying("running") && robot.isWalkingSound);
        robot.Idle();
        Assert.True(clips.IsPlaying("idle") && !robot.isWalkingSound);

        Assert.Equal(GamePlayScene.StartPoint(6), Find<StartPositionChanger>().transform.position);
        Assert.InRange(Find<TrailEffectManager>().GetComponent<TrailRenderer>().time, 0.04f, 0.11f);
        // A new shell starts at 0.79 to 1.39 units per second and is gone within half a second; a
        // destroyed Unity object converts to false.
        GameObject shell = UnityEngine.Object.Instantiate(Gp.miniGunFireHandler.emptyshells, Vector3.zero, Quaternion.identity);
        Assert.InRange(shell.GetComponent<Rigidbody>().velocity.magnitude, 0.79f, 1.39f);
        Transform view = Find<screenRotation>().transform, spin = Find<SimpleRotate>().transform;
        Transform move = Find<MoveSample>().transform, turn = Find<RotateSample>().transform;
        Rigidbody push = Find<RandomForceScript>().rb;
        var before = (view.eulerAngles.y, spin.eulerAngles.y, move.localPosition.x, turn.eulerAngles.x, push.velocity.z);
        CnInputManager.SetAxis("Horizontal_Touch", 3);
        Host.Run(0.5f);
        // Degrees wrap modulo 360, so 350 + 20 reads as 10, and precision 0 compares whole
        // degrees.
        Assert.False(shell);
        // The camera turns 20 degrees about the player and keeps facing it.
        Assert.Equal((before.Item1 + 20) % 360, view.eulerAngles.y, 0);
        // The expected camera spot is the player plus (0, 1.7, -3) turned 20 degrees about y.
        Vector3 orbit = Gp.myPlayer.transform.position + Quaternion.Euler(0, 20, 0) * new Vector3(0, 1.7f, -3);
        Assert.True((view.position - orbit).magnitude < 0.01f);
        // In the same 0.5 s the spinner turns 25 degrees, the random-force body gains 50 in z
        // velocity, and the sample mover and rotator both change.
        Assert.Equal((before.Item2 + 25) % 360, spin.eulerAngles.y, 0);
        Assert.Equal(before.Item5 + 50, push.velocity.z, 1);
        Assert.True(move.localPosition.x != before.Item3 && turn.eulerAngles.x != before.Item4);
    }
}
