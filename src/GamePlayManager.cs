/*
 * Runs the gameplay scene by routing static events from level, UI, weapon, NPC and player scripts
 * to the player robot, the UI manager and the weapons. It counts kills against a target to finish
 * a level or, past the last numbered level, to bring on more enemies. It also drives a warning
 * beep, the robot death sequence, and switching between robot, ground bike and jet. Each switch
 * hides one form, plays a transfer animation, and enables the next form after timeToTransform. The
 * methods share GameConstants statics (currentLevel, currentRobot, isShowingWarning), the static
 * instance, and downCheck for vertical jet moves. Awake caches the player's components; Start then
 * sets up the controls for the current level.
 */
using System;
using System.Collections;
using UnityEngine;
using ConsoliDLL;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using System.Collections.Generic;
using UnityEngine.PostProcessing;

public class GamePlayManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake only while it is null, so the first GamePlayManager to wake keeps the slot and
    /// later ones do not replace it. The static EnemyDied relies on it and throws if called before
    /// any Awake.
    /// </summary>
    public static GamePlayManager instance;
    HeroCamera playerCamera;
    HeroCtrl playerController;
    HeroControllerExtension playerControllerExtension;
    public GameObject myPlayer;
    public GameObject playerCam;
    ShakeCamera camObj;
    public GameObject dustParticles;

    public MiniGun_FireScript_Handler miniGunFireHandler;
    public MiniGun_FireScript_Handler miniGunFireHandler2;
    public LauncherMechanics_Handler rocketLauncherHandler;

    public GpUiManager gpUiManager;

    LevelModel levelModel;

    public GameObject fire;
    public GameObject rocket;

    public LevelHandler levelHandler;
    Transform pickingUpPosition;

    /// <summary>
    /// EnemyKilled compares these two for exact equality. UpdateEnemyBar shows them as
    /// "killed/total", so 3 kills of 5 reads "3/5".
    /// </summary>
    int totalEnemiesToKill;
    int enemiesKilledSoFar;

    /// <summary>
    /// Set from LevelHandler.SetLevelType. Here only the value 3 matters: it stops EnemyKilled from
    /// completing the level once the kill target is met.
    /// </summary>
    int currentLevelType;

    public Texture[] robotBodyTexture;
    public Texture[] bikeTexture;
    public Material bikeMat;
    public Material robotBody;




    public GameObject groundBike;
    public GameObject convertedBike;

    public Animation convertedFlyingbikeAnim;
    public Animation convertedRoboBikeAnim;



    public GameObject bikeCamera;


    //*******
    //jetcode
    //******
    public GameObject jet;



    public GameObject jetcam;

    public GameObject transferRobo;

    public GameObject jetControls;
    public GameObject enemySpawner;

    public GameObject flyingcarActiveButton;
    public GameObject flyingcarDeActiveButton;

    public GameObject carButton;
    public GameObject robotButton;



    public GameObject jetParent;
    public GameObject groundcarParent;
    public GameObject dummyEnv;

    public GameObject jetGun1;
    public GameObject jetGun2;
    public GameObject jetGun3;
    public AudioSource robotConversionSound;
    Animation jetToRobotAnim;
    Animation robotToJetAnim;
    public GameObject boostButton;
    public AudioSource boostSound;
    public GameObject boostParticles;

    public Image healthBarFiller;

    public Animation Gun;
    public Animation Gun1;
    public GameObject map;
    /// <summary>
    /// Seconds each conversion coroutine waits after starting a transfer animation before it
    /// enables the next form. The related buttons come back 2 seconds after that.
    /// </summary>
    public float timeToTransform;
    public GameObject robotDeathScene;

    public GameObject flareParticles;
    public bl_MiniMap bl_MiniMaphandler;
    public GameObject flyingConversionButtons;
    public GameObject robocarConversionButtons;
    public GameObject dummyenv;
    /// <summary>
    /// Every handler added here is removed in OnDisable, so these static events never call a
    /// disabled manager. A new subscription needs matching lines in both methods. Some handlers
    /// take several sources, for example ShowLevelObjective from nine level scripts.
    /// </summary>
    void OnEnable()
    {
        LevelHandler.SetPickUpPosition += SetPickUpPosition;
        LevelHandler.SetLevelType += SetLevelType;
        LevelHandler.SetLevelObjectiveText += SetLevelObjectiveText;
        LevelHandler.ShowWeaponary += ShowWeaponary;
        LevelHandler.SetStartPosition += SetStartPosition;
        LevelHandler.SetEnemiesToKill += SetEnemiesToKill;
        RobotBattleHandler.SetEnemiesToKill += SetEnemiesToKill;
        RobotBattleHandler.ShowLevelObjective += ShowLevelObjective;
        GpUiManager.OnFlyPressed += OnFlyPressed;
        GpUiManager.OnFirePressed += OnFirePressed;
        GpUiManager.OnEquipWeaponPressed += OnEquipWeaponPressed;
        GpUiManager.OnRocketFirePressed += OnRocketFirePressed;
        GpUiManager.OnPickUpPressed += OnPickUpPressed;
        GpUiManager.DisableJoyStick += DisableJoyStick;
        GpUiManager.StopRobotFlying += StopRobotFlying;
        GpUiManager.ShowWarning += ShowWarning;
        GpUiManager.CancelWarning += CancelWarning;
        GpUiManager.OnRobotDied += OnRobotDied;
        LauncherMechanics_Handler.SetRocketButton += SetRocketButton;
        HeroControllerExtension.NormalizedHealthLeft += NormalizedHealthLeft;
        HeroControllerExtension.HasPickedUpPerson += HasPickedUpPerson;
        HeroControllerExtension.OnLandingEffect += OnLandingEffect;

        NPCAttack.ConsumePlayerHealth += ConsumePlayerHealth;

        MiniGun_FireScript_Handler.GunBulletsFired += GunBulletsFired;
        MiniGun_FireScript_Handler.SetYAxis += SetYAxis;

        HomingMissile_Launcher.RocketFired += RocketFired;

        ObjectiveDialogueHandler.ShowControls += ShowControls;

        PickUpHandler.OnPickingPosition += OnPickingPosition;
        AccidentHandler.ShowLevelObjective += ShowLevelObjective;
        HiestHandler.ShowLevelObjective += ShowLevelObjective;
        petrolPumpBlastHandler.ShowLevelObjective += ShowLevelObjective;
        PersonHitHandler.ShowLevelObjective += ShowLevelObjective;
        AmbulanceHandler.ShowLevelObjective += ShowLevelObjective;
        RoofTopFireHandler.ShowLevelObjective += ShowLevelObjective;
        TriosLevelHandler.ShowLevelObjective += ShowLevelObjective;

        level_complete.LevelCompleteHandler += LevelCompleteHandler;
        Spy_Office_Level.LevelCompleteHandler += LevelCompleteHandler;
        capture_picture.LevelCompleteHandler += LevelCompleteHandler;
        FinalSpotHandler.LevelCompleteHandler += LevelCompleteHandler;
        Plant_Bomb.LevelCompleteHandler += LevelCompleteHandler;
        CharacterDamage.EnemyKilled += EnemyKilled;
        LevelEndHandler.OnNextPressed += OnNextPressed;
        LevelEndHandler.OnRestartPressed += OnRestartPressed;

        HeroCtrl.RobotFlyingStopped += RobotFlyingStopped;

        PauseHandler.ShowGameControls += ShowControls;
        PauseHandler.OnRestartPressed += OnRestartPressed;
        TutorialHandler.LevelCompleteHandler += TutuorialEnd;
        TutorialHandler.DisableJoyStick += DisableJoyStick;
        TriosLevelHandler.SetPickUpPosition += SetPickUpPosition;
        DropPerson.OnDropingPosition += OnDropingPosition;
        GpUiManager.OnSwitchToRobotMode += ConverToRobot;
        GpUiManager.OnSwitchTojetMode += ConvertToGroundBike;
        GpUiManager.OnFlyingCarMode += FlyingBikeActive;
        GpUiManager.OnGroundCarMode += GroundCarActive;
        GpUiManager.OnBoost += BoostActive;
        GpUiManager.OnBoostDeactive += BoostDeActive;

    }
    void OnDisable()
    {
        GpUiManager.OnFlyPressed -= OnFlyPressed;
        GpUiManager.OnFirePressed -= OnFirePressed;
        GpUiManager.OnEquipWeaponPressed -= OnEquipWeaponPressed;
        GpUiManager.OnRocketFirePressed -= OnRocketFirePressed;
        GpUiManager.OnPickUpPressed -= OnPickUpPressed;
        GpUiManager.DisableJoyStick -= DisableJoyStick;
        GpUiManager.StopRobotFlying -= StopRobotFlying;
        GpUiManager.CancelWarning -= CancelWarning;
        GpUiManager.ShowWarning -= ShowWarning;
        GpUiManager.OnRobotDied -= OnRobotDied;
        LauncherMechanics_Handler.SetRocketButton -= SetRocketButton;
        capture_picture.LevelCompleteHandler -= LevelCompleteHandler;

        HeroControllerExtension.NormalizedHealthLeft -= NormalizedHealthLeft;
        HeroControllerExtension.HasPickedUpPerson -= HasPickedUpPerson;
        HeroControllerExtension.OnLandingEffect -= OnLandingEffect;
        Spy_Office_Level.LevelCompleteHandler -= LevelCompleteHandler;
        NPCAttack.ConsumePlayerHealth -= ConsumePlayerHealth;

        MiniGun_FireScript_Handler.GunBulletsFired -= GunBulletsFired;
        MiniGun_FireScript_Handler.SetYAxis -= SetYAxis;

        HomingMissile_Launcher.RocketFired -= RocketFired;

        LevelHandler.SetLevelType -= SetLevelType;
        LevelHandler.SetLevelObjectiveText -= SetLevelObjectiveText;
        LevelHandler.ShowWeaponary -= ShowWeaponary;
        LevelHandler.SetStartPosition -= SetStartPosition;
        LevelHandler.SetPickUpPosition -= SetPickUpPosition;
        LevelHandler.SetEnemiesToKill -= SetEnemiesToKill;
        ObjectiveDialogueHandler.ShowControls -= ShowControls;
        PickUpHandler.OnPickingPosition -= OnPickingPosition;
        AccidentHandler.ShowLevelObjective -= ShowLevelObjective;
        HiestHandler.ShowLevelObjective -= ShowLevelObjective;
        petrolPumpBlastHandler.ShowLevelObjective -= ShowLevelObjective;
        PersonHitHandler.ShowLevelObjective -= ShowLevelObjective;
        AmbulanceHandler.ShowLevelObjective -= ShowLevelObjective;
        RoofTopFireHandler.ShowLevelObjective -= ShowLevelObjective;

        FinalSpotHandler.LevelCompleteHandler -= LevelCompleteHandler;
        Plant_Bomb.LevelCompleteHandler -= LevelCompleteHandler;
        TriosLevelHandler.ShowLevelObjective -= ShowLevelObjective;
        CharacterDamage.EnemyKilled -= EnemyKilled;
        LevelEndHandler.OnNextPressed -= OnNextPressed;
        LevelEndHandler.OnRestartPressed -= OnRestartPressed;
        HeroCtrl.RobotFlyingStopped -= RobotFlyingStopped;
        PauseHandler.ShowGameControls -= ShowControls;
        PauseHandler.OnRestartPressed -= OnRestartPressed;
        TutorialHandler.LevelCompleteHandler -= TutuorialEnd;
        TutorialHandler.DisableJoyStick -= DisableJoyStick;
        TriosLevelHandler.SetPickUpPosition -= SetPickUpPosition;
        DropPerson.OnDropingPosition -= OnDropingPosition;
        level_complete.LevelCompleteHandler -= LevelCompleteHandler;
        RobotBattleHandler.SetEnemiesToKill -= SetEnemiesToKill;
        RobotBattleHandler.ShowLevelObjective -= ShowLevelObjective;
        GpUiManager.OnSwitchToRobotMode -= ConverToRobot;
        GpUiManager.OnSwitchTojetMode -= ConvertToGroundBike;
        GpUiManager.OnFlyingCarMode -= FlyingBikeActive;
        GpUiManager.OnGroundCarMode -= GroundCarActive;
        GpUiManager.OnBoost -= BoostActive;
        GpUiManager.OnBoostDeactive -= BoostDeActive;
    }

    /// <summary>
    /// The component lookups and SetTexture run here, before any Start, so handlers that fire early
    /// can use the cached controller, camera and shake components. myPlayer must carry HeroCtrl,
    /// HeroControllerExtension and HeroCamera, and playerCam must carry ShakeCamera.
    /// </summary>
    void Awake()
    {
        ConsoliGSSUtills.hideBanner();
        dummyEnv.SetActive(false);
        if (instance == null)
        {
            instance = this;
        }
        playerController = myPlayer.GetComponent<HeroCtrl>();
        playerControllerExtension = myPlayer.GetComponent<HeroControllerExtension>();
        playerCamera = myPlayer.GetComponent<HeroCamera>();
        camObj = playerCam.GetComponent<ShakeCamera>();
        SetTexture();
    }
    /// <summary>
    /// The 10-second UpdateEnemyBar gives level scripts time to send SetEnemiesToKill first. The
    /// two public Animation fields are overwritten from the first child of convertedBike and of
    /// transferRobo, so each first child needs an Animation component.
    /// </summary>
    void Start()
    {
        dummyenv.SetActive(false);
        GameConstants.isIdleAnim = false;
        SoundManager.instance.SetGp(true);
        StartCoroutine(UpdateEnemyBar(10));
        convertedFlyingbikeAnim = convertedBike.transform.GetChild(0).GetComponent<Animation>();
        convertedRoboBikeAnim = transferRobo.transform.GetChild(0).GetComponent<Animation>();
        map.SetActive(true);
        StartCoroutine(ConversionButtonsHandler());
    }

    /// <summary>
    /// The level number decides the starting vehicle and when the conversion buttons appear. Levels
    /// 11–13 start in a driving setup, levels 2, 4, 6 and 9 start on jet controls straight away,
    /// and every other level starts as the robot. Levels 2, 4 and 9 also hide all guns and fire
    /// buttons.
    /// </summary>
    IEnumerator ConversionButtonsHandler()
    {
        if(GameConstants.currentLevel==12)
        {
            yield return new WaitForSeconds(2f);
            flyingConversionButtons.SetActive(true);
            playerCam.SetActive(false);
            gpUiManager.RccControlsActive();
        }
        else if(GameConstants.currentLevel==13 || GameConstants.currentLevel == 11)
        {
            yield return new WaitForSeconds(12f);
            flyingConversionButtons.SetActive(true);
            playerCam.SetActive(false);
            gpUiManager.RccControlsActive();
        }
        else if(GameConstants.currentLevel==4 || GameConstants.currentLevel == 2 || GameConstants.currentLevel == 6 || GameConstants.currentLevel == 9)
        {
            gpUiManager.JetControlsActive();
            
            if(GameConstants.currentLevel==2 || GameConstants.currentLevel==4 || GameConstants.currentLevel == 9)
            {
                fire.SetActive(false);
                rocket.SetActive(false);
                
                jetGun1.SetActive(false);
                jetGun2.SetActive(false);
                jetGun3.SetActive(false);
            }
            playerCam.SetActive(false);
        }
        else
        {
            yield return new WaitForSeconds(12f);
            playerCam.SetActive(true);
            robocarConversionButtons.SetActive(true);
        }



    }
    /// <summary>
    /// Puts the death scene at the robot's exact pose before hiding the robot, so the swap happens
    /// in place. The fail dialogue follows about 4 seconds later.
    /// </summary>
    void OnRobotDied()
    {
	
        robotDeathScene.transform.position = myPlayer.transform.position;
        robotDeathScene.transform.rotation = myPlayer.transform.rotation;
        myPlayer.SetActive(false);
        robotDeathScene.SetActive(true);
        StartCoroutine(ManageDeathScene());
    }

    /// <summary>
    /// The spark sound runs for 3 seconds, then the flare particles are switched off. The fail
    /// dialogue opens 1 second after that.
    /// </summary>
    IEnumerator ManageDeathScene()
    {
        SoundManager.instance.PlaySparkSound(true);
        yield return new WaitForSeconds(3);
        SoundManager.instance.PlaySparkSound(false);
        SoundManager.instance.PlayRobotOffSound(true);
        flareParticles.SetActive(false);
        SoundManager.instance.PlayRobotOffSound(false);
        yield return new WaitForSeconds(1f);



        gpUiManager.ShowLevelFailDialogue();
        
    }
   
    /// <summary>
    /// isShowingWarning blocks repeat starts, so only one pair of warning coroutines runs until
    /// CancelWarning clears the flag.
    /// </summary>
    void ShowWarning()
    {
        if (!GameConstants.isShowingWarning)
        {
            GameConstants.isShowingWarning = true;
            SoundManager.instance.PlayWarningBeepSound(true);
            // The coroutines are started by name so that CancelWarning can stop them by name.
            // Stopping by string only works for coroutines started this way.
            StartCoroutine("DisplayWarning");
            StartCoroutine("OffBeepSound");
        }
    }
    void CancelWarning()
    {
  
        GameConstants.isShowingWarning = false;
        SoundManager.instance.PlayWarningBeepSound(false);
        StopCoroutine("DisplayWarning");
        StopCoroutine("OffBeepSound");
        SetTexture();
    }

    void Update()
    {
        smooth_camera_move();
    }
    /// <summary>
    /// Restarts itself every 1.5 seconds for as long as isShowingWarning stays true. CancelWarning
    /// stops it.
    /// </summary>
    IEnumerator DisplayWarning()
    {
        if (GameConstants.isShowingWarning)
        {
            yield return new WaitForSeconds(.75f);
            yield return new WaitForSeconds(.75f);
            StartCoroutine("DisplayWarning");

        }
    }
    /// <summary>
    /// The beep stops after 10 seconds even if the warning is still active. isShowingWarning stays
    /// true, so ShowWarning will not restart the beep until CancelWarning runs.
    /// </summary>
    IEnumerator OffBeepSound()
    {
        yield return new WaitForSeconds(10f);
        SoundManager.instance.PlayWarningBeepSound(false);
    }
    /// <summary>
    /// Both arrays are indexed by GameConstants.currentRobot, so each needs an entry at that index.
    /// The change goes on the Material objects, so every renderer sharing bikeMat or robotBody
    /// shows the new texture.
    /// </summary>
    void SetTexture()
    {
        bikeMat.mainTexture = bikeTexture[GameConstants.currentRobot];
        robotBody.mainTexture = robotBodyTexture[GameConstants.currentRobot];

    }
    /// <summary>
    /// The flight state is read again after StartFlying or StopFlying, so the UI shows what the
    /// controller actually reports, not what was asked for.
    /// </summary>
    void OnFlyPressed()
    {
        if (!playerController.PlayerState())
        {
            playerController.StartFlying();
            SetFlying(playerController.PlayerState());
        }
        else
        {
            playerController.StopFlying();
            SetFlying(playerController.PlayerState());
        }
    }

    /// <summary>
    /// Flips doFly 0.1 seconds after the call, then reports the resulting state to the UI.
    /// </summary>
    IEnumerator flyHandler()
    {
        yield return new WaitForSeconds(0.1f);
        playerController.doFly = !playerController.doFly;
        SetFlying(playerController.PlayerState());

    }
    /// <summary>
    /// Sent by MiniGun_FireScript_Handler. It replaces the camera's vertical angle limits with the
    /// given pair.
    /// </summary>
    void SetYAxis(int minY, int maxY)
    {
        playerCamera.minAngleY = minY;
        playerCamera.maxAngleY = maxY;

    }

    /// <summary>
    /// Both miniguns always receive the same state, so they start and stop together.
    /// </summary>
    void OnFirePressed(bool check)
    {
		miniGunFireHandler.fireButton_State(check);
        miniGunFireHandler2.fireButton_State(check);


    }
    Coroutine fireCo;
    /// <summary>
    /// The handle is kept so OnFireUp can cancel a press that has not yet reached the firing step.
    /// </summary>
    public void OnFireDown()
    {
        fireCo = StartCoroutine(FireCoroutine());
    }
    /// <summary>
    /// The gun-open clips play at 5x speed. Firing starts only after 0.7 seconds, so a release
    /// within that time never fires.
    /// </summary>
    IEnumerator FireCoroutine()
    {
        Gun["gun_open"].speed = 5f;
        Gun.Play("gun_open");
        Gun1["gun_open"].speed = 5f;
        Gun1.Play("gun_open");
        yield return new WaitForSeconds(0.7f);
        OnFirePressed(true);
    }
    /// <summary>
    /// Stopping the coroutine first keeps a pending FireCoroutine from turning firing back on after
    /// the release.
    /// </summary>
    public void OnFireUp()
    {
        Debug.Log("OnFireUp");
        if (fireCo != null)
        {
            StopCoroutine(fireCo);
        }
        OnFirePressed(false);
        Gun["gun_close"].speed = 5f;
        Gun.Play("gun_close");
        Gun1["gun_close"].speed = 5f;
        Gun1.Play("gun_close");
    }

    void OnPickUpPressed()
    {
        playerController.PickUpPerson();
        playerControllerExtension.PersonPickedUp();
    }

    /// <summary>
    /// doCombat is flipped now and flipped back 0.1 seconds later. It ends up as it was, and the
    /// change lasts only for the frames inside that window.
    /// </summary>
    void OnEquipWeaponPressed()
    {
        playerController.doCombat = !playerController.doCombat;
        StartCoroutine("equipWeaponHandler");
    }
    IEnumerator equipWeaponHandler()
    {
        yield return new WaitForSeconds(0.1f);
        playerController.doCombat = !playerController.doCombat;
    }
    void OnRocketFirePressed()
    {
        rocketLauncherHandler.rocketLauncher_Clicked();
    }
    void SetRocketButton(bool check)
    {
        gpUiManager.setRocketLauncherButton(check);
    }
    void ConsumePlayerHealth(float damage)
    {
        playerControllerExtension.ApplyDamage(damage);
    }
    /// <summary>
    /// Static entry point for callers with no reference. It forwards to the singleton's
    /// EnemyKilled.
    /// </summary>
    public static void EnemyDied()
    {
        instance.EnemyKilled();
    }
    void NormalizedHealthLeft(float healthLeft)
    {
        gpUiManager.UpdateHealthBar(healthLeft);


    }
    /// <summary>
    /// Each bullet event does 3 to 7 damage, because the integer Random.Range excludes its upper
    /// bound. The enemy must have a CharacterDamage component.
    /// </summary>
    void GunBulletsFired(GameObject enemy)
    {
        enemy.GetComponent<CharacterDamage>().ApplyDamage(UnityEngine.Random.Range(3, 8),
                 Vector3.zero, Vector3.zero, myPlayer.transform, true, false, null);
    }
    /// <summary>
    /// The missile object is destroyed before the 2000-point hit is applied to the target's
    /// CharacterDamage.
    /// </summary>
    void RocketFired(GameObject enemy, HomingMissile_Launcher referenceObject)
    {
        referenceObject.DestroyGameobject();
        enemy.GetComponent<CharacterDamage>().ApplyDamage(2000,
                Vector3.zero, Vector3.zero, myPlayer.transform, true, false, null);
    }
    void SetLevelType(int type)
    {

        currentLevelType = type;
        gpUiManager.SetLevelType(type);
    }
    void SetLevelObjectiveText(string objectiveText)
    {
        gpUiManager.ShowObjectiveDialogue(objectiveText);
    }
    void ShowControls(GameObject dialogueReference)
    {
        gpUiManager.ShowControls(dialogueReference);
    }
    void ShowWeaponary()
    {
        playerControllerExtension.ShowWeaponary();
    }
    void SetStartPosition(Transform startPosition)
    {
        myPlayer.transform.position = startPosition.position;
        myPlayer.transform.rotation = startPosition.rotation;
    }


    void SetPickUpPosition(Transform pickingPosition)
    {
        pickingUpPosition = pickingPosition;

    }
    /// <summary>
    /// pickingUpPosition must already be set by SetPickUpPosition (from LevelHandler or
    /// TriosLevelHandler) before PickUpHandler raises this event. Otherwise the position reads
    /// fail.
    /// </summary>
    void OnPickingPosition()
    {
        gpUiManager.ManagePickUp();

        myPlayer.transform.position = pickingUpPosition.position;
        myPlayer.transform.rotation = pickingUpPosition.rotation;

        SetFlying(playerController.PlayerState());
    }
    void OnDropingPosition()
    {
        playerControllerExtension.personSwitchingHandler.HidePersonInHand();
    }
    void HasPickedUpPerson()
    {
        gpUiManager.HasPickedUp();
    }
    void DisableJoyStick()
    {
        playerController.h = 0;
        playerController.v = 0;
    }

    void ShowLevelObjective()
    {
        levelHandler.SetObjectiveText();
    }

    void LevelCompleteHandler()
    {
        gpUiManager.ShowLevelCompleteDialogue();
    }

    void TutuorialEnd()
    {
        PlayerPrefs.SetInt("Tutorial_Done", 1);
    }
    /// <summary>
    /// Resets the target and refreshes the bar at once. enemiesKilledSoFar is not cleared here.
    /// </summary>
    void SetEnemiesToKill(int enemyCount)
    {
        totalEnemiesToKill = enemyCount;
        StartCoroutine(UpdateEnemyBar(0f));
    }
    /// <summary>
    /// Counts the kill, then branches on whether currentLevel is within GameConstants.TotalLevels.
    /// </summary>
    public void EnemyKilled()
    {
        enemiesKilledSoFar++;
        if (GameConstants.currentLevel <= GameConstants.TotalLevels)
        {

            StartCoroutine(UpdateEnemyBar(0f));
            // The check is exact equality, so the completion step runs only on the kill that
            // reaches the target, not on later kills.
            if (enemiesKilledSoFar == totalEnemiesToKill)
            {
                // Level type 3 never finishes on kills here. For other types, the game slows to
                // 0.3x and the complete dialogue is invoked after 2.5 scaled seconds. Except on
                // levels 0, 1, 2 and 8, JetEndCamActive changes the time scale while that delay runs.
                if (currentLevelType != 3)
                {
                    Time.timeScale = 0.3f;
                    if (GameConstants.currentLevel != 0 && GameConstants.currentLevel != 1 && GameConstants.currentLevel != 2 && GameConstants.currentLevel != 8)
                    {
                        StartCoroutine(JetEndCamActive());
                    }
                    Invoke("LevelCompleteHandler", 2.5f);

                }
            }
        }
        else
        {
            // For levels beyond TotalLevels, reaching the target starts a new round on the level
            // model's RobotBattleHandler instead of completing the level.
            StartCoroutine(UpdateEnemyBar(0f));
            if (enemiesKilledSoFar == totalEnemiesToKill)
            {
                // The count is cleared before ManageEnemies runs, so the next round counts from 0
                // against whatever target SetEnemiesToKill sends next.
                enemiesKilledSoFar = 0;
                levelHandler.levelModel.GetComponent<RobotBattleHandler>().ManageEnemies();
                // The player gains 20 health per finished round on most levels: 10 here and 10
                // more below. On level 17 the gain is 10.
                playerControllerExtension.AddHealth(10);
                if(GameConstants.currentLevel==17)
                {

                }
                else
                {
                    playerControllerExtension.AddHealth(10);
                }
                

            }
           
        }
    }
    /// <summary>
    /// The wait runs on scaled time, so with timeScale at 0.3 a 10-second wait takes about 33 real
    /// seconds.
    /// </summary>
    IEnumerator UpdateEnemyBar(float wait)
    {
        yield return new WaitForSeconds(wait);
        gpUiManager.UpdateEnemyBar(enemiesKilledSoFar + "/" + totalEnemiesToKill);
    }
    /// <summary>
    /// Next and restart do the same thing here: both show the loading screen and reload the
    /// "GamePlay" scene.
    /// </summary>
    void OnNextPressed()
    {
		gpUiManager.ShowLoading ();
        Application.LoadLevel("GamePlay");
    }
    void OnRestartPressed()
    {
		gpUiManager.ShowLoading ();
		Application.LoadLevel("GamePlay");
    }
    void StopRobotFlying()
    {
        playerController.StopFlying();
    }
    void SetFlying(bool value)
    {
        gpUiManager.SetFlying(value);
    }
    void SetGamePaused(bool value)
    {
        gpUiManager.SetGamePaused(value);
    }
    void RobotFlyingStopped()
    {
        SetFlying(playerController.PlayerState());
    }
    void OnLandingEffect()
    {
        Debug.Log("ShakingCam");
        dustParticles.SetActive(true);
        camObj.shakeIntensity = 0.2f;
        camObj.DoShake();
        StartCoroutine(HideParticles());
    }
    IEnumerator HideParticles()
    {
        yield return new WaitForSeconds(0.5f);
        dustParticles.SetActive(false);
    }

    /// <summary>
    /// Each call while the jet's DamageManager HP is above 0 removes a fifth of the bar.
    /// Image.fillAmount is clamped to 0–1, so five calls from full empty it.
    /// </summary>
    public void JethealthBar()
    {
        if(jet.GetComponent<DamageManager>().HP>0)
        {
            healthBarFiller.fillAmount -= 0.2f;
        }
    }
    /// <summary>
    /// Bike to robot: hides the robot button and the driving controls, then places the transfer
    /// model where the ground bike was and plays its conversion at 1.2x. ActivateRobot finishes the
    /// switch.
    /// </summary>
    public void ConverToRobot()
    {
        robotButton.SetActive(false);
		gpUiManager.RccControlsHide ();
        // Copying localPosition between different objects puts them at the same world spot only
        // when their parents share a frame.
        transferRobo.transform.localPosition = groundBike.transform.localPosition;
        transferRobo.SetActive(true);
        convertedRoboBikeAnim["converttorobot"].speed = 1.2f;
        convertedRoboBikeAnim.Play("converttorobot");
        robotConversionSound.Play();
        groundcarParent.SetActive(false);
        StartCoroutine(ActivateRobot()); 
    }


    /// <summary>
    /// Moves the robot to the transfer model and swaps the cameras. It also points the minimap at
    /// the robot, so minimap tracking follows whichever form is active.
    /// </summary>
    IEnumerator ActivateRobot()
    {
        yield return new WaitForSeconds(timeToTransform);

        myPlayer.transform.localPosition = transferRobo.transform.localPosition;

        transferRobo.SetActive(false);
        playerCam.SetActive(true);
        myPlayer.SetActive(true);
        bikeCamera.SetActive(false);
        bl_MiniMaphandler.m_Target = myPlayer;
        gpUiManager.RobotControlsActive();
        yield return new WaitForSeconds(2f);
        carButton.SetActive(true);
    }

    /// <summary>
    /// Robot to bike: the transfer model takes the robot's world position, the jet's speed is
    /// zeroed, and the robot and its camera are turned off at once. ActivategroundedBike then
    /// brings in the bike.
    /// </summary>
    public void ConvertToGroundBike()
    {
        carButton.SetActive(false);
        transferRobo.transform.position = myPlayer.transform.position;

        gpUiManager.RobotControlsHide();
        jet.GetComponent<FlightSystem>().Speed = 0;
        transferRobo.SetActive(true);
        convertedRoboBikeAnim["converttobike"].speed = 1.2f;
        convertedRoboBikeAnim.Play("converttobike");
        robotConversionSound.Play();        

        playerCam.SetActive(false);


        myPlayer.SetActive(false);
       
        StartCoroutine(ActivategroundedBike());
    }

    /// <summary>
    /// The bike camera is given the ground bike as its target each time, so it follows the bike
    /// after every conversion. The robot button returns 2 seconds after the driving controls.
    /// </summary>
    IEnumerator ActivategroundedBike()
    {
        yield return new WaitForSeconds(timeToTransform);

        groundBike.transform.localPosition = transferRobo.transform.localPosition;
        groundcarParent.SetActive(true);
        transferRobo.SetActive(false);
        groundBike.SetActive(true);
        bikeCamera.SetActive(true);
        bikeCamera.GetComponent<BikeCamera>().target = groundBike.transform;
        bl_MiniMaphandler.m_Target = groundBike;
        gpUiManager.RccControlsActive();
        yield return new WaitForSeconds(2f);
        robotButton.SetActive(true);

    }








    /// <summary>
    /// Bike to jet: the flying model appears 3 local units above the ground bike, so a bike at
    /// local y 10 starts its StartFly animation at 13. The ground bike is hidden at once.
    /// </summary>
    public void FlyingBikeActive()
    {
        flyingcarActiveButton.SetActive(false);
        convertedBike.transform.localPosition = new Vector3(groundBike.transform.localPosition.x, groundBike.transform.localPosition.y + 3, groundBike.transform.localPosition.z);
        gpUiManager.RccControlsHide();
        jet.GetComponent<FlightSystem>().Speed = 0;
        boostSound.Play();
        convertedBike.SetActive(true);
        convertedFlyingbikeAnim.Play("StartFly");
        groundBike.SetActive(false);

        StartCoroutine(ActivateFlyingBike());
    }

    /// <summary>
    /// The jet takes the flying model's local position. isIdleAnim is set to true here, while Start
    /// sets it to false.
    /// </summary>
    IEnumerator ActivateFlyingBike()
    {
        yield return new WaitForSeconds(timeToTransform);
        jet.transform.localPosition = convertedBike.transform.localPosition;
        jetParent.SetActive(true);
        jetcam.SetActive(true);
        bikeCamera.SetActive(false);
        jet.SetActive(true);
        bl_MiniMaphandler.m_Target = jet;
        convertedBike.SetActive(false);
        GameConstants.isIdleAnim = true;
        gpUiManager.JetControlsActive();
        yield return new WaitForSeconds(2f);
        flyingcarDeActiveButton.SetActive(true);
    }

    /// <summary>
    /// Jet to bike: jet controls are hidden and the jet's speed is zeroed before the flying model
    /// is placed at the jet's local position for the landing animation.
    /// </summary>
    public void GroundCarActive()
    {
        flyingcarDeActiveButton.SetActive(false);
        gpUiManager.JetControlsHide();
        jet.GetComponent<FlightSystem>().Speed = 0;
        flyingcarDeActiveButton.SetActive(false);
        robotConversionSound.Play();
        convertedBike.transform.localPosition = jet.transform.localPosition;
        StartCoroutine(groundcarpos());
    }



    /// <summary>
    /// The swap happens at once, then timeToTransform passes before the bike and its camera return.
    /// Driving controls follow 1 second later and the flying button 1 second after that, about
    /// timeToTransform plus 2 seconds in total.
    /// </summary>
    IEnumerator groundcarpos()
    {
        groundBike.transform.localPosition = convertedBike.transform.localPosition;
        jet.SetActive(false);
        convertedBike.SetActive(true);
        convertedFlyingbikeAnim.Play("CloseFly");
        jetcam.SetActive(false);
        yield return new WaitForSeconds(timeToTransform);
        convertedBike.SetActive(false);
        bikeCamera.SetActive(true);
        groundBike.SetActive(true);
        yield return new WaitForSeconds(1f);
        gpUiManager.RccControlsActive();
        yield return new WaitForSeconds(1);
        flyingcarActiveButton.SetActive(true);
    }
    /// <summary>
    /// Boost sets the jet's speed to 150; BoostDeActive sets it to 20. Both toggle chromatic
    /// aberration on the jet camera's post-processing profile, which changes that profile object
    /// for everything that uses it.
    /// </summary>
    public void BoostActive()
    {
        jetcam.GetComponent<PostProcessingBehaviour>().profile.chromaticAberration.enabled = true;
        boostParticles.SetActive(true);
        boostSound.Play();
        jet.GetComponent<FlightSystem>().Speed = 150;
    }
    public void BoostDeActive()
    {
        boostParticles.SetActive(false);
        jetcam.GetComponent<PostProcessingBehaviour>().profile.chromaticAberration.enabled = false;
        jet.GetComponent<FlightSystem>().Speed = 20;
    }
    /// <summary>
    /// Shows the jet's ninth child, hides the jet camera and controls, then changes the time scale.
    /// The waits are scaled: 0.2 seconds at 0.3x is about 0.67 real seconds, and 2 seconds at 0.6x
    /// is about 3.3 real seconds. This ends at 2.2 scaled seconds, before EnemyKilled's 2.5-second
    /// Invoke.
    /// </summary>
    IEnumerator JetEndCamActive()
    {
        jet.transform.GetChild(8).gameObject.SetActive(true);
        jetcam.SetActive(false);
        gpUiManager.JetControlsHide();
        yield return new WaitForSeconds(0.2f);
        Time.timeScale = 0.6f;
        yield return new WaitForSeconds(2f);
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Shared by the up and down buttons and by smooth_camera_move. Releasing either button sets it
    /// false, which ends any running move loop at its next step.
    /// </summary>
    public bool downCheck = false;

    /// <summary>
    /// A press starts a self-restarting moveUp loop, and a release only clears the flag.
    /// downClicked works the same way for moveDown.
    /// </summary>
    public void upClicked(bool down)
    {
        downCheck = down;
        if (downCheck)
            StartCoroutine(moveUp());
    }
    public void downClicked(bool down)
    {
        downCheck = down;
        if (downCheck)
            StartCoroutine(moveDown());
    }
    /// <summary>
    /// Each step raises the jet 0.4 units and restarts itself. The rise is per step, so at 60
    /// frames per second it is about 24 units per second.
    /// </summary>
    IEnumerator moveUp()
    {
        // A wait this short ends on the next frame, so the loop advances once per frame.
        yield return new WaitForSeconds(0.00000001f);
        if (downCheck)
        {
		    smooth_camera_move();
            jet.transform.position = new Vector3(jet.transform.position.x, jet.transform.position.y + 0.4f, jet.transform.position.z);
            StartCoroutine(moveUp());
        }
    }

    /// <summary>
    /// Runs every Update. While a vertical move is held, the jet camera is parented to the jet so
    /// it rides along; otherwise it is parented back under jetParent.
    /// </summary>
    void smooth_camera_move()
    {
        if (downCheck)
        {
            jetcam.transform.parent = jet.transform;

        }
        else
        {
			jetcam.transform.parent = jetParent.transform;

        }

    }

    /// <summary>
    /// Lowers the jet 0.2 units per frame while the button is held. The loop ends on release or
    /// once the jet is no longer above y -172.
    /// </summary>
    IEnumerator moveDown()
    {
        yield return new WaitForSeconds(0.00000001f);
        if (downCheck)
        {
            // The bound is checked before each step, so the jet can end just below it: from y
            // -171.9 one step goes to -172.1, and the loop stops there.
            if (jet.transform.position.y > -172)
            {
			    smooth_camera_move ();
		
			    jet.transform.position = new Vector3(jet.transform.position.x, jet.transform.position.y - 0.2f, jet.transform.position.z);
                StartCoroutine(moveDown());
            }
        }
    }



}
