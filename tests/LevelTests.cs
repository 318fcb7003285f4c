/*
 * Drives whole levels through simulated time and button or trigger handlers, then asserts on
 * object activity, health bars, time scale, sounds and spawned objects. Each test enters a level
 * through Play or PastObjective and advances time with Host.Run, with Frame for a single 1/60 s
 * step or Until for a condition. The helpers below find enemies by the Enemy tag and spawned
 * effects by name among Untagged objects, and they simulate trigger entry with the entering
 * object's collider. Most time values sit just either side of the threshold a test checks.
 */
using System;
using System.Linq;
using CnControls;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using Xunit;

/// <summary>Playing a level: GamePlayManager between the level, weapon and player scripts and GpUiManager.</summary>
public class LevelTests : GameTest
{
    /// <summary>
    /// The tag search runs again on every access, so each read gives the scene as it is at that
    /// moment, including after a restart.
    /// </summary>
    static GameObject[] Enemies => GameObject.FindGameObjectsWithTag("Enemy");

    /// <summary>
    /// Single throws unless exactly one enemy has that name, so Criminal(2) needs exactly one
    /// object named Criminal2.
    /// </summary>
    static GameObject Criminal(int k) => Enemies.Single(e => e.name == "Criminal" + k);

    /// <summary>
    /// The tests treat 1000 damage, with zero vectors and a null fourth argument, as lethal for an
    /// enemy at its starting health, which the minigun test shows as 100.
    /// </summary>
    static void Kill(GameObject enemy) =>
        enemy.GetComponent<CharacterDamage>().ApplyDamage(1000, Vector3.zero, Vector3.zero, null, true);

    /// <summary>
    /// Counts only objects tagged Untagged, so a clone that carries another tag is never counted.
    /// </summary>
    static int Count(string name) => GameObject.FindGameObjectsWithTag("Untagged").Count(o => o.name == name);

    /// <summary>
    /// One step at 60 frames per second, used wherever exactly one update must run, such as
    /// measuring the minigun's damage in one frame.
    /// </summary>
    static void Frame() => Host.Run(1 / 60f);

    /// <summary>
    /// Passes the entering object's Collider to the area's trigger, so the entering object needs
    /// one.
    /// </summary>
    static void Enter(Component area, GameObject other) => Trigger(area, other.GetComponent<Collider>());

    // 1. Level set-up
    [Fact]
    public void LevelModelGivesStartEnemiesWeaponsObjectiveAndPickingPosition()
    {
        // The second argument is time run after the start: 1.9 s is just under the 2 s objective,
        // and the 0.2 s run below crosses it.
        Play(14, 1.9f);
        Assert.Equal(GamePlayScene.StartPoint(14), Gp.myPlayer.transform.position);
        Assert.True(Active(Ui.enemyBar) && Active(Gp.miniGunFireHandler.gameObject));
        Assert.Equal("0/6", Ui.enemyBarText.text);
        Assert.False(Active(Ui.objectiveDialogue.gameObject));
        Host.Run(0.2f);
        Assert.Equal(GamePlayScene.Objective(14), Ui.objectiveDialogue.objectiveTextField.text);

        Ui.objectiveDialogue.OkButtonClicked();
        // Entering the pick-up area moves the player 30 along z from the start point.
        Enter(Find<PickUpHandler>(), Gp.myPlayer);
        Assert.Equal(GamePlayScene.StartPoint(14) + new Vector3(0, 0, 30), Gp.myPlayer.transform.position);
    }

    [Fact]
    public void RescueAndSpyLevelsHaveNoKillCounterNorWeaponsAndTheirObjectiveComesAt2sOr10s()
    {
        // Level 13 shows its objective at 2 s, so at 2.1 s it is already up.
        Play(13, 2.1f);
        Assert.False(Active(Ui.enemyBar) || Active(Gp.miniGunFireHandler.gameObject));
        Assert.Equal(GamePlayScene.Objective(13), Ui.objectiveDialogue.objectiveTextField.text);
        Ui.objectiveDialogue.OkButtonClicked();

        // Level 5 is the 10 s case: nothing is shown at 9.9 s, and the objective is up after a
        // further 0.2 s, at 10.1 s.
        Play(5, 9.9f);
        Assert.False(Active(Ui.enemyBar) || Active(Gp.miniGunFireHandler.gameObject) || Active(Ui.objectiveDialogue.gameObject));
        Host.Run(0.2f);
        Assert.Equal(GamePlayScene.Objective(5), Ui.objectiveDialogue.objectiveTextField.text);
    }

    // 2. Per-level start
    [Fact]
    public void RobotLevelShowsItsButtonsAt12s()
    {
        PastObjective(10);
        Assert.True(Active(Gp.myPlayer) && Ui.objectiveDialogue.commoncontrols.All(Active));
        Assert.False(Active(Gp.jet) || Active(Gp.carButton));
        // The car button, player camera and robot controls appear only within this 10.1 s run,
        // while the jet and bike controls stay off.
        Host.Run(10.1f);
        Assert.True(Active(Gp.carButton) && Active(Gp.playerCam) && Active(Ui.robotControls));
        Assert.False(Active(Ui.jetControls) || Active(Ui.rccControls));
    }

    [Fact]
    public void JetAndBikeLevelsStartInTheirVehicle()
    {
        // At 0.1 s, well before the objective, the jet is already active and its fire, rocket and
        // gun objects are off.
        Play(2, 0.1f);
        Assert.True(Active(Gp.jet) && Active(Ui.jetControls));
        Assert.False(Active(Gp.myPlayer) || Gp.fire.activeSelf || Gp.rocket.activeSelf || Gp.jetGun1.activeSelf);

        Play(11, 2.1f);
        Assert.True(Active(Gp.groundBike) && Active(Gp.bikeCamera) && !Active(Gp.myPlayer));
        Ui.objectiveDialogue.OkButtonClicked();
        Assert.True(Active(Ui.rccControls) && !Active(Ui.robotControls));
        // The 9.8 s and 0.3 s runs bracket the flying-car button: it appears between 9.8 and 10.1
        // s after the OK click.
        Host.Run(9.8f);
        Assert.False(Active(Gp.flyingcarActiveButton));
        Host.Run(0.3f);
        Assert.True(Active(Gp.flyingcarActiveButton) && Active(Ui.rccControls));
    }

    // 3. Objective dialogues
    [Fact]
    public void ObjectiveOkRunsTimeAndShowsControls()
    {
        // While the dialogue is open timeScale stays 0. OK sets it to 1 and swaps the two common
        // controls, turning index 0 on and index 1 off.
        Play(2, 2.1f);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Active(Ui.jetControls));
        ObjectiveDialogueHandler dialogue = Ui.objectiveDialogue;
        dialogue.OkButtonClicked();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Active(dialogue.gameObject) || dialogue.commoncontrols[1].activeSelf);
        Assert.True(Active(Ui.jetControls) && dialogue.commoncontrols[0].activeSelf);
    }

    // 4. Robot controls
    [Fact]
    public void RobotFliesLandsWithDustEquipsAndPicksUp()
    {
        PastObjective(15);
        // A further 10.1 s, as in the level 10 test, so that the robot controls are live.
        Host.Run(10.1f);
        var hero = Gp.myPlayer.GetComponent<HeroCtrl>();
        // FlyClicked toggles. The first call takes off, making PlayerState true and showing the
        // land button. The second call lands, which raises dust and shakes the camera. The dust is
        // gone within 0.6 s.
        Ui.FlyClicked();
        Frame();
        Assert.True(hero.PlayerState() && Active(Ui.landButton));
        Assert.False(Active(Ui.flyButton));
        Ui.FlyClicked();
        Frame();
        Assert.False(hero.PlayerState() || Active(Ui.landButton));
        Assert.True(Active(Ui.flyButton) && Active(Gp.dustParticles));
        Assert.True(Gp.playerCam.GetComponent<ShakeCamera>().isShakeRunning);
        Host.Run(0.6f);
        Assert.False(Active(Gp.dustParticles));

        Ui.EquipWeaponClicked();
        // After 0.2 s the equip has taken effect: the robot is in combat stance but not yet in
        // combat.
        Host.Run(0.2f);
        Assert.True(hero.combatStance && !hero.doCombat);

        // Entering the pick-up area only offers the pick-up button, and the click then makes the
        // robot hold the person and hides the button.
        Enter(Find<PickUpHandler>(), Gp.myPlayer);
        Assert.True(Active(Ui.pickUpButton));
        Ui.PickUpClicked();
        Frame();
        Assert.True(hero.holdingPerson && !Active(Ui.pickUpButton));
    }

    // 5. Minigun
    [Fact]
    public void MinigunOpensFiresAtTheEnemyOnItsLineAndCloses()
    {
        PastObjective(0);
        Host.Run(2.1f);
        MiniGun_FireScript_Handler gun = Gp.miniGunFireHandler;
        GameObject target = Criminal(0);
        var health = target.GetComponent<CharacterDamage>();
        Gp.OnFireDown();
        Assert.True(Gp.Gun.IsPlaying("gun_open") && Gp.Gun1.IsPlaying("gun_open"));
        // The guns take about 0.7 s to open. There is no damage at 0.68 s and the first hits land
        // by 0.73 s.
        Host.Run(0.68f);
        Assert.Equal(100f, health.hitPoints);
        Host.Run(0.05f);
        float before = health.hitPoints;
        Assert.True(before < 100);
        Frame();
        // One frame of fire takes between 6 and 14 hit points.
        Assert.InRange(before - health.hitPoints, 6f, 14f);
        Assert.True(gun.redCrossHair.activeSelf);
        // The gun must face the target's second child (index 1), with its forward vector within
        // 0.001 of that unit direction.
        Vector3 aim = (target.transform.GetChild(1).position - gun.transform.position).normalized;
        Assert.InRange(Vector3.Distance(aim, gun.transform.forward), 0f, 1e-3f);
        // After 0.2 s more of firing, a shell remover, sparks, the fire sound and the camera shake
        // are all present.
        Host.Run(0.2f);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(ShellRemover_Handler)));
        Assert.True(Count("Sparks(Clone)") > 0 && SoundManager.instance.miniGunFireSound.isPlaying);
        Assert.True(Gp.playerCam.GetComponent<ShakeCamera>().isShakeRunning);

        // Releasing stops the fire flag and the sound within one frame and starts the close
        // animation on both guns.
        Gp.OnFireUp();
        Frame();
        Assert.False(gun.gunStartFiring || SoundManager.instance.miniGunFireSound.isPlaying);
        Assert.True(Gp.Gun.IsPlaying("gun_close") && Gp.Gun1.IsPlaying("gun_close"));
    }

    [Fact]
    public void MinigunLetGoEarlyFiresNothingAndTheEnvironmentOnlySparks()
    {
        PastObjective(0);
        var health = Criminal(0).GetComponent<CharacterDamage>();
        Gp.OnFireDown();
        // Release comes at 0.5 s, before the roughly 0.7 s opening ends, so nothing fires, and the
        // extra 0.5 s shows that no shots come later.
        Host.Run(0.5f);
        Gp.OnFireUp();
        Host.Run(0.5f);
        Assert.False(Gp.miniGunFireHandler.gunStartFiring || health.hitPoints < 100);

        // Level 3: the bank's wall stands on the left gun's line.
        PastObjective(3);
        Gp.OnFireDown();
        Host.Run(0.8f);
        Assert.False(Gp.miniGunFireHandler2.redCrossHair.activeSelf);
        // Sparks below z 20 come from the left gun's rounds striking the wall, and its red
        // crosshair stays off because no enemy is on its line.
        Assert.Contains(GameObject.FindGameObjectsWithTag("Untagged"), o => o.name == "Sparks(Clone)" && o.transform.position.z < 20);
    }

    // 6. Rockets
    [Fact]
    public void RocketHitsTheNearestEnemyFor2000AndTheButtonWaitsForTheReload()
    {
        PastObjective(0);
        var health = Criminal(0).GetComponent<CharacterDamage>();
        // At 2500 the enemy survives, so the rocket's 2000 shows as 500 left.
        health.hitPoints = 2500;
        Ui.RocketClicked();
        Assert.True(!Ui.rocketButton.interactable && SoundManager.instance.rocketFireSound.isPlaying);
        // A click while the button is not interactable launches nothing, so there is still only
        // one Rocket-tagged object.
        Ui.RocketClicked();
        Assert.Single(GameObject.FindGameObjectsWithTag("Rocket"));
        // The rocket hits within 1.5 s. The button is still off at 1.5 s and back by 3.1 s, so the
        // reload ends between those times after the click.
        Host.Run(1.5f);
        Assert.Equal(500f, health.hitPoints);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Rocket"));
        Assert.False(Ui.rocketButton.interactable);
        Host.Run(1.6f);
        Assert.True(Ui.rocketButton.interactable);
    }

    [Fact]
    public void RocketInAnEnemyAreaDeals200AndIsRemovedInOtherAreasOnlyRemoved()
    {
        PastObjective(3);
        GameObject enemy = Criminal(2);
        var health = enemy.GetComponent<CharacterDamage>();
        health.hitPoints = 500;
        // Level 3 has exactly one non-enemy rocket area, the wall. The enemy's areas sit among its
        // children, and the first one is taken.
        var wall = GamePlayScene.Scripts.OfType<RocketDamage_AreaHandler>().Single(a => !a.isEnemy);
        var body = enemy.transform.GetComponentsInChildren<RocketDamage_AreaHandler>()[0];
        // At speed 1 the missile barely moves, so the hits below come from the simulated entries.
        Gp.rocketLauncherHandler.missile.speed = 1;
        Ui.RocketClicked();
        GameObject rocket = GameObject.FindGameObjectsWithTag("Rocket").Single();
        // The wall hides the rocket's mesh and deals no damage. The same rocket entering the
        // enemy's body still deals 200, taking it from 500 to 300, and plays the blast.
        Enter(wall, rocket);
        Assert.Equal(500f, health.hitPoints);
        Assert.False(rocket.GetComponent<MeshRenderer>().enabled);
        Enter(body, rocket);
        Assert.True(health.hitPoints == 300 && SoundManager.instance.blastSound.isPlaying);
        // The rocket object lives for between 0.9 and 1.1 s after the hit. Unity's bool test of a
        // destroyed object gives false.
        Host.Run(0.9f);
        Assert.True(rocket);
        Host.Run(0.2f);
        Assert.False(rocket);
    }

    // 7. Kills
    [Fact]
    public void KillsCountUpAndTheLastSlowsTimeShowsTheEndCameraAndCompletes()
    {
        // Level 3 has three enemies, and one kill gives 1/3 at normal speed.
        PastObjective(3);
        Kill(Criminal(0));
        Frame();
        Assert.Equal("1/3", Ui.enemyBarText.text);
        Assert.Equal(1f, Time.timeScale);
        float killed = Time.time;
        // The last kill drops timeScale to 0.3 and activates the jet's ninth child (index 8) in
        // place of jetcam. Time.time is taken before that.
        foreach (GameObject enemy in Enemies) Kill(enemy);
        Frame();
        Assert.Equal("3/3", Ui.enemyBarText.text);
        Assert.Equal(0.3f, Time.timeScale);
        Assert.True(Gp.jet.transform.GetChild(8).gameObject.activeSelf && !Gp.jetcam.activeSelf);
        // Until waits for the complete dialogue, which arrives 2.5 to 2.52 s of Time.time after
        // the kill, with timeScale back to 1.
        Until(() => Active(Ui.levelCompleteDialogue));
        Assert.InRange(Time.time - killed, 2.5f, 2.52f);
        Assert.True(Time.timeScale == 1 && SoundManager.instance.levelComplete.isPlaying);

        // Levels 0, 1, 2 and 8 stay slowed to the end, with no end camera.
        PastObjective(0);
        // On level 0 the same flow keeps timeScale at 0.3 and leaves the jet's ninth child off.
        foreach (GameObject enemy in Enemies) Kill(enemy);
        Until(() => Active(Ui.levelCompleteDialogue));
        Assert.False(Gp.jet.transform.GetChild(8).gameObject.activeSelf);
        Assert.Equal(0.3f, Time.timeScale);
    }

    [Fact]
    public void DualLevelsDoNotEndOnKillsAndPast16EachWaveGivesHealthBack()
    {
        PastObjective(14);
        // Level 14 has six enemies. Clearing them and waiting 3 s neither slows time nor completes
        // the level.
        foreach (GameObject enemy in Enemies) Kill(enemy);
        Host.Run(3f);
        Assert.Equal("6/6", Ui.enemyBarText.text);
        Assert.False(Time.timeScale < 1 || Active(Ui.levelCompleteDialogue));

        // Levels 17 and 18: the battle robots hit the robot; each cleared wave gives 10 or 20 of 100 back.
        foreach (var (level, bonus) in new[] { (17, 0.1f), (18, 0.2f) })
        {
            PastObjective(level);
            // The 3 s wait lets the battle robots push the bar below 0.9. The bonus, 0.1 or 0.2 of
            // the bar, is checked to 3 decimals right after the kills with no frame in between.
            Host.Run(3f);
            float health = Ui.healthBar.fillAmount;
            Assert.True(health < 0.9f);
            foreach (GameObject enemy in Enemies) Kill(enemy);
            Assert.Equal(health + bonus, Ui.healthBar.fillAmount, 3);
            Assert.Equal(1f, Time.timeScale);
        }
    }

    // 8. Health and death
    [Fact]
    public void AttacksLowerHealthWarnUpTo10sAndDeathOpensTheFailDialogue4sLater()
    {
        PastObjective(0);
        Transform robot = Gp.myPlayer.transform;
        AudioSource beep = SoundManager.instance.warningBeep;
        // At z 40 one frame takes the bar from 1 to 0.85, and about 4 s brings it to 0.25, which
        // starts the warning beep.
        robot.position = new Vector3(0, 0, 40);
        Frame();
        Assert.Equal(0.85f, Ui.healthBar.fillAmount, 3);
        Host.Run(4.1f);
        Assert.Equal(0.25f, Ui.healthBar.fillAmount, 3);
        Assert.True(beep.isPlaying);
        // Away at the origin, the beep keeps going for up to 10 s: it is still on at 9.5 s and off
        // by 10.1 s.
        robot.position = Vector3.zero;
        Host.Run(9.5f);
        Assert.True(beep.isPlaying);
        Host.Run(0.6f);
        Assert.False(beep.isPlaying);

        // Back at z 40 until the robot deactivates. The death scene appears at its last position,
        // and the fail dialogue opens 4 to 4.05 s later.
        robot.position = new Vector3(0, 0, 40);
        Until(() => !Active(Gp.myPlayer));
        float died = Time.time;
        Assert.Equal(0f, Ui.healthBar.fillAmount);
        Assert.True(Active(Gp.robotDeathScene) && SoundManager.instance.spark.isPlaying);
        Assert.Equal(robot.position, Gp.robotDeathScene.transform.position);
        Until(() => Active(Ui.levelFailDialogue));
        Assert.InRange(Time.time - died, 4f, 4.05f);
    }

    [Fact]
    public void WaterFailsThePlayerAfter1sAndRestartPlaysTheLevelAgain()
    {
        PastObjective(0);
        var water = Find<WaterLevelFail>();
        // An enemy in the water triggers nothing. The player fails after 1 s: not at 0.95 s, but
        // by 1.05 s.
        Enter(water, Criminal(0));
        Host.Run(1.1f);
        Assert.False(Active(Ui.levelFailDialogue));
        Enter(water, Gp.myPlayer);
        Host.Run(0.95f);
        Assert.False(Active(Ui.levelFailDialogue));
        Host.Run(0.1f);
        Assert.True(Active(Ui.levelFailDialogue) && SoundManager.instance.levelFail.isPlaying);

        // Within 0.1 s, Restart closes the dialogue and brings back the player and level 0's three
        // enemies.
        Find<LevelEndHandler>().RestartClicked();
        Host.Run(0.1f);
        Assert.False(Active(Ui.levelFailDialogue));
        Assert.True(Active(Gp.myPlayer));
        Assert.Equal(3, Enemies.Length);
    }

    // 9. Vehicles
    [Fact]
    public void RobotTurnsIntoTheBikeAndBackInPlace()
    {
        PastObjective(0);
        Host.Run(2.1f);
        Gp.myPlayer.transform.position = new Vector3(5, 0, 8);
        Ui.BikeModeClicked();
        // A pause and resume right after the click checks that the change carries on across a
        // pause.
        Ui.SetGamePaused(true);
        Find<PauseHandler>().ResumeClicked();
        Assert.True(Active(Gp.transferRobo));
        Assert.False(Active(Gp.myPlayer) || Active(Gp.carButton) || Active(Ui.robotControls));
        // The change takes about 3 s and keeps the position, putting the bike at (5,0,8). The
        // robot button comes back 2 s later, and the way back keeps (9,0,20).
        Host.Run(3.05f);
        Assert.Equal(new Vector3(5, 0, 8), Gp.groundBike.transform.position);
        Assert.True(Active(Gp.groundBike) && Active(Gp.bikeCamera) && Active(Ui.rccControls) && !Active(Ui.robotControls));
        Assert.True(Gp.bl_MiniMaphandler.m_Target == Gp.groundBike && !Active(Gp.robotButton));
        Host.Run(2f);
        Assert.True(Active(Gp.robotButton));

        Gp.groundBike.transform.position = new Vector3(9, 0, 20);
        Ui.RobotModeClicked();
        Assert.False(Active(Gp.groundBike) || Active(Ui.rccControls));
        Host.Run(3.05f);
        Assert.True(Active(Gp.myPlayer) && Active(Gp.playerCam) && Active(Ui.robotControls));
        Assert.Equal(new Vector3(9, 0, 20), Gp.myPlayer.transform.position);
        Host.Run(2f);
        Assert.True(Active(Gp.carButton));
    }

    [Fact]
    public void BikeTakesOffAsTheJetBoostsClimbsAndLandsInPlace()
    {
        PastObjective(12);
        // Level 12 plus 9.1 s, after the flying-car button has appeared. The bike at (4,1,6)
        // becomes a converted bike 3 higher, at (4,4,6), and the jet later takes that same spot.
        Host.Run(9.1f);
        GameObject jet = Gp.jet;
        Gp.groundBike.transform.position = new Vector3(4, 1, 6);
        Ui.FlyingModeClicked();
        Assert.Equal(new Vector3(4, 4, 6), Gp.convertedBike.transform.position);
        Assert.False(Active(Gp.groundBike) || Active(Ui.rccControls) || Active(Gp.flyingcarActiveButton));
        Until(() => Active(jet));
        Frame();
        Assert.True(jet.GetComponent<PlayerController>().controls.All(Active));
        Assert.Equal(new Vector3(4, 4, 6), jet.transform.position);
        Assert.True(Active(Gp.jetcam) && Active(Ui.jetControls) && Gp.bl_MiniMaphandler.m_Target == jet);
        Host.Run(2f);
        Assert.True(Active(Gp.flyingcarDeActiveButton));

        var flight = jet.GetComponent<FlightSystem>();
        var aberration = Gp.jetcam.GetComponent<PostProcessingBehaviour>().profile.chromaticAberration;
        // Boost sets speed 150 with chromatic aberration and particles, and release sets speed 20
        // with both off.
        Ui.BoostDown();
        Assert.True(flight.Speed == 150 && aberration.enabled && Active(Gp.boostParticles));
        Ui.BoostUp();
        Assert.True(flight.Speed == 20 && !aberration.enabled && !Active(Gp.boostParticles));

        float y = jet.transform.position.y;
        // Holding up for 0.5 s climbs 12. During the climb jetcam is parented to the jet, and it
        // returns to jetParent one frame after release.
        Gp.upClicked(true);
        Host.Run(0.5f);
        Assert.Equal(y + 12, jet.transform.position.y, 3);
        Assert.Equal(jet.transform, Gp.jetcam.transform.parent);
        Gp.upClicked(false);
        Frame();
        Assert.Equal(Gp.jetParent.transform, Gp.jetcam.transform.parent);

        // The bike lands at the jet's last position about 3 s later. Its rcc controls follow after
        // 1 s more, and the flying-car button after another 1 s.
        Ui.GroundModeClicked();
        Vector3 landing = jet.transform.position;
        Assert.False(Active(jet) || Active(Ui.jetControls));
        Host.Run(3.05f);
        Assert.True(Active(Gp.groundBike) && !Active(Ui.rccControls));
        Assert.Equal(landing, Gp.groundBike.transform.position);
        Host.Run(1f);
        Assert.True(Active(Ui.rccControls));
        Host.Run(1f);
        Assert.True(Active(Gp.flyingcarActiveButton));

        // On the fresh level 2 none of the jet's controls are active, so nothing from this flight
        // carries over.
        PastObjective(2);
        Frame();
        Assert.DoesNotContain(Gp.jet.GetComponent<PlayerController>().controls, Active);
    }

    [Fact]
    public void JetDescentStopsAtTheFloorAndUnderANoEntryRoof()
    {
        PastObjective(2);
        Transform jet = Gp.jet.transform;
        // From y -171.5 the jet descends for 1 s and then holds its height, which stays above
        // -172.2.
        jet.position = new Vector3(0, -171.5f, 0);
        Gp.downClicked(true);
        Host.Run(1f);
        float floor = jet.position.y;
        Host.Run(1f);
        Assert.True(jet.position.y == floor && floor > -172.2f);

        Gp.downClicked(false);
        jet.position = new Vector3(0, 10, 0);
        Gp.downClicked(true);
        Frame();
        Assert.True(jet.position.y < 10);
        GameObject roof = GameObject.FindGameObjectsWithTag("BankRoofNoEntry").Single();
        float y = jet.position.y;
        // Here the jet's Transform acts as the trigger area and the BankRoofNoEntry object as the
        // entering one. After it, the height stays fixed for 0.5 s.
        Enter(Gp.jet.transform, roof);
        Host.Run(0.5f);
        Assert.Equal(y, jet.position.y);
    }

    // 10. Jet
    /// <summary>The jet's turn in one frame from level, the touch stick at 0.6 across and this far forward.</summary>
    static float Turn(Transform jet, float forward)
    {
        CnInputManager.SetAxis("PlaneHorizontal", 0.6f);
        CnInputManager.SetAxis("PlaneVertical", forward);
        // The first frame applies the stick. Rotation is then reset to level, and the second
        // frame's yaw is returned, so the result is one frame's turn starting from identity.
        Frame();
        jet.rotation = Quaternion.identity;
        Frame();
        return jet.eulerAngles.y;
    }

    [Fact]
    public void JetHoversFliesByTheStickFiresAndSwitchesCamera()
    {
        PastObjective(2);
        GameObject jet = Gp.jet;
        var pilot = jet.GetComponent<PlayerController>();
        var body = jet.GetComponent<Rigidbody>();
        Frame();
        // Before any input the jet hovers kinematic at speed 5. The first Turn makes the body
        // non-kinematic.
        Assert.True(body.isKinematic);
        Assert.Equal(5f, jet.GetComponent<FlightSystem>().Speed);
        Assert.False(pilot.anim.GetBool("isFlying") || pilot.controls.Any(Active));
        // With 0.6 across, the yaw is 0.6 at 0.5 forward and 0.3 at -0.8 forward.
        Assert.Equal(0.6f, Turn(jet.transform, 0.5f), 3);
        Assert.False(body.isKinematic);
        Assert.Equal(0.3f, Turn(jet.transform, -0.8f), 3);

        CnInputManager.SetAxis("PlaneHorizontal", 0);
        CnInputManager.SetAxis("PlaneVertical", 0);
        // One bullet appears at once and another after a frame. After the rocket is launched, the
        // bullet count stays at 2 over the next frame.
        pilot.BulletButton(true);
        Assert.Equal(1, Count("JetBullet(Clone)"));
        Frame();
        Assert.Equal(2, Count("JetBullet(Clone)"));
        pilot.RocketButton(false);
        Assert.Equal(1, Count("JetRocket(Clone)"));
        Frame();
        Assert.Equal(2, Count("JetBullet(Clone)"));
        GameObject[] views = Gp.jetcam.GetComponent<FlightView>().Cameras;
        // SwitchCamera turns the first FlightView camera off and the second on.
        pilot.SwitchCamera();
        Assert.True(!views[0].activeSelf && views[1].activeSelf);
    }

    [Fact]
    public void JetHitsTakeAFifthOfTheBarAndAtNoneTheWreckAndOnLevel6TheTruckTakeOver()
    {
        PastObjective(6);
        GameObject jet = Gp.jet;
        var damage = jet.GetComponent<DamageManager>();
        // 30 damage leaves 70 HP, yet the bar shows 0.8, a fifth of the bar per hit rather than
        // the HP fraction.
        damage.ApplyDamage(30, null);
        Assert.Equal(70f, damage.HP);
        Assert.Equal(0.8f, Gp.healthBarFiller.fillAmount, 3);
        Vector3 at = jet.transform.position;
        // A further 80 takes HP below zero. After one frame the jet is destroyed, an Effect clone
        // appears where it was, and deadreplacement is active while deadTruck is not.
        damage.ApplyDamage(80, null);
        Frame();
        Assert.False(jet);
        Assert.Equal(at, GameObject.Find("Effect(Clone)").transform.position);
        Assert.True(damage.deadreplacement.activeSelf && !damage.deadTruck.activeSelf);
    }

    // 11. End and pause
    [Fact]
    public void CompleteThenNextOpensLevelSelectionWithTheNextLevelOpen()
    {
        PastObjective(0);
        foreach (GameObject enemy in Enemies) Kill(enemy);
        Until(() => Active(Ui.levelCompleteDialogue));
        // Next shows the loading object at once and level selection after one frame, clears
        // TakeToSs and plays the selection sound. Of the level cards, index 1 has its first child
        // inactive and index 2 has it active.
        Find<LevelEndHandler>().NextClicked();
        Assert.True(Active(Ui.loading));
        Frame();
        var selection = Find<LevelSelectionScript>();
        Assert.True(Active(selection.gameObject) && SoundManager.instance.ss.isPlaying);
        Assert.False(Active(Find<GameManager>().levelHandler) || Active(Find<GameManager>().mainMenu) || GameConstants.TakeToSs);
        Assert.False(selection.levelCards.GetChild(1).GetChild(0).gameObject.activeSelf);
        Assert.True(selection.levelCards.GetChild(2).GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void PauseStopsTimeResumeShowsControlsRestartReplaysAndHomeOpensTheMenu()
    {
        PastObjective(5);
        // Pause sets timeScale to 0 and hides the robot controls, and Resume restores both.
        Ui.SetGamePaused(true);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Active(Ui.pauseDialogue) && !Active(Ui.robotControls));
        Find<PauseHandler>().ResumeClicked();
        Assert.Equal(1f, Time.timeScale);
        Assert.True(!Active(Ui.pauseDialogue) && Active(Ui.robotControls));

        Gp.myPlayer.transform.position = new Vector3(3, 0, 3);
        Ui.SetGamePaused(true);
        // Restart from pause returns timeScale to 1 and puts the player back at level 5's start
        // point within 0.1 s, replacing (3,0,3).
        Find<PauseHandler>().RestartClicked();
        Host.Run(0.1f);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(GamePlayScene.StartPoint(5), Gp.myPlayer.transform.position);

        Ui.SetGamePaused(true);
        // Home from pause also restores timeScale to 1 and, after one frame, shows the main menu
        // in place of the level handler.
        Find<PauseHandler>().HomeClicked();
        Frame();
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Active(Find<GameManager>().mainMenu) && !Active(Find<GameManager>().levelHandler));
    }
}
