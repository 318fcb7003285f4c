/*
 * Forwards each on-screen button press to a static event, raising it only when something has
 * subscribed. It also keeps the control set last shown in currentControls, so that dialogues can
 * hide the set and ShowControls can bring it back. Dialogue methods freeze or restore game time
 * through Time.timeScale, and a completed level stores the next unlocked level in PlayerPrefs.
 * UpdateHealthBar turns each health value into a warning, a cancel or a single death event. Awake
 * picks the default control set before any Show or Hide call runs.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level's screen. Its buttons raise the static events GamePlayManager listens to, and
/// GamePlayManager calls back here to show the controls, the dialogues and the bars.
/// </summary>
public class GpUiManager : MonoBehaviour
{
    #region Events
    /// <summary>
    /// The events are static, so they belong to the class and not to an instance, and any script
    /// can subscribe without a reference to this screen.
    /// </summary>
    public delegate void ButtonPressed();
    public delegate void FireButtonPressed(bool check);
    public static event ButtonPressed OnFlyPressed;
    public static event FireButtonPressed OnFirePressed;
    public static event ButtonPressed OnEquipWeaponPressed;
    public static event ButtonPressed OnRocketFirePressed;
    public static event ButtonPressed OnPickUpPressed;
    public static event ButtonPressed OnSwitchToRobotMode;
    public static event ButtonPressed OnSwitchTojetMode;
    public static event ButtonPressed OnFlyingCarMode;
    public static event ButtonPressed OnGroundCarMode;
    public static event ButtonPressed OnBoost;
    public static event ButtonPressed OnBoostDeactive;
    public static event ButtonPressed DisableJoyStick;
    public static event ButtonPressed StopRobotFlying;
    public static event ButtonPressed ShowWarning;
    public static event ButtonPressed CancelWarning;
    public static event ButtonPressed OnRobotDied;
    #endregion

    #region Variables
    public GameObject robotControls, jetControls, rccControls;
    public ObjectiveDialogueHandler objectiveDialogue;
    public GameObject pauseDialogue, levelCompleteDialogue, levelFailDialogue, loading;
    public GameObject flyButton, landButton, pickUpButton, enemyBar;
    public Button rocketButton;
    public Text enemyBarText;
    public Image healthBar;
    /// <summary>Below this share of health the warning runs.</summary>
    public float lowHealth = 0.3f;
    /// <summary>
    /// Becomes null when the shown set is hidden through its own Hide method, and then ShowControls
    /// brings nothing back.
    /// </summary>
    private GameObject currentControls;
    /// <summary>
    /// Makes OnRobotDied one-shot for this instance, because nothing resets it.
    /// </summary>
    private bool robotDied;
    #endregion

    /// <summary>Until GamePlayManager shows a set, the controls are those of the level's vehicle: the
    /// bike on levels 11 to 13 (as GameManager starts them), else the robot.</summary>
    void Awake()
    {
        int level = GameConstants.currentLevel;
        // For example, level 12 starts on rccControls and level 4 starts on robotControls.
        currentControls = level == 11 || level == 12 || level == 13 ? rccControls : robotControls;
    }

    #region Buttons
    public void FlyClicked()
    {
        // Each button checks for a subscriber first, because raising an event that has none would
        // throw a NullReferenceException.
        if (OnFlyPressed != null) OnFlyPressed();
    }

    public void FireClicked(bool check)
    {
        if (OnFirePressed != null) OnFirePressed(check);
    }

    public void EquipWeaponClicked()
    {
        if (OnEquipWeaponPressed != null) OnEquipWeaponPressed();
    }

    public void RocketClicked()
    {
        if (OnRocketFirePressed != null) OnRocketFirePressed();
    }

    public void PickUpClicked()
    {
        if (OnPickUpPressed != null) OnPickUpPressed();
    }

    public void RobotModeClicked()
    {
        if (OnSwitchToRobotMode != null) OnSwitchToRobotMode();
    }

    public void BikeModeClicked()
    {
        if (OnSwitchTojetMode != null) OnSwitchTojetMode();
    }

    public void FlyingModeClicked()
    {
        if (OnFlyingCarMode != null) OnFlyingCarMode();
    }

    public void GroundModeClicked()
    {
        if (OnGroundCarMode != null) OnGroundCarMode();
    }

    public void BoostDown()
    {
        if (OnBoost != null) OnBoost();
    }

    public void BoostUp()
    {
        if (OnBoostDeactive != null) OnBoostDeactive();
    }
    #endregion

    #region Controls
    /// <summary>The set of controls last shown, unless the game has hidden it since, is the one
    /// ShowControls brings back.</summary>
    void SetControls(GameObject controls, bool show)
    {
        // For example, RobotControlsActive followed by RobotControlsHide leaves currentControls
        // null. JetControlsHide while the robot set is current hides the jet set but leaves the
        // robot set current.
        if (show)
        {
            currentControls = controls;
        }
        else if (controls == currentControls)
        {
            currentControls = null;
        }
        controls.SetActive(show);
    }

    public void RobotControlsActive()
    {
        SetControls(robotControls, true);
    }

    public void RobotControlsHide()
    {
        SetControls(robotControls, false);
    }

    public void JetControlsActive()
    {
        SetControls(jetControls, true);
    }

    public void JetControlsHide()
    {
        SetControls(jetControls, false);
    }

    public void RccControlsActive()
    {
        SetControls(rccControls, true);
    }

    public void RccControlsHide()
    {
        SetControls(rccControls, false);
    }

    void HideControls()
    {
        // Only deactivates the set and leaves currentControls as it is, which lets ShowControls
        // restore it later.
        if (currentControls != null)
        {
            currentControls.SetActive(false);
        }
    }

    public void ShowControls(GameObject dialogueReference)
    {
        // The dialogue passed in is closed first, and then the remembered controls return.
        dialogueReference.SetActive(false);
        if (currentControls != null)
        {
            currentControls.SetActive(true);
        }
    }

    public void SetFlying(bool isFlying)
    {
        // Exactly one of the fly and land buttons is visible at any time.
        flyButton.SetActive(!isFlying);
        landButton.SetActive(isFlying);
    }

    public void setRocketLauncherButton(bool check)
    {
        rocketButton.interactable = check;
    }
    #endregion

    #region Dialogues
    /// <summary>Level type 1 is shooting, 2 rescue and 3 both: the kill counter shows for 1 and 3.</summary>
    public void SetLevelType(int type)
    {
        // Only type 2 hides the kill counter; any other value shows it.
        enemyBar.SetActive(type != 2);
    }

    public void ShowObjectiveDialogue(string text)
    {
        // A timeScale of 0 also stalls every WaitForSeconds coroutine until some call sets the
        // scale back to 1, such as SetGamePaused(false).
        Time.timeScale = 0;
        HideControls();
        objectiveDialogue.gameObject.SetActive(true);
        objectiveDialogue.SetObjectiveText(text);
    }

    public void SetGamePaused(bool isPaused)
    {
        Time.timeScale = isPaused ? 0 : 1;
        pauseDialogue.SetActive(isPaused);
        if (isPaused)
        {
            HideControls();
        }
    }

    public void ShowLevelCompleteDialogue()
    {
        HideControls();
        SoundManager.instance.levelCompleted = true;
        SoundManager.instance.PlayLevelCompleteSound();
        levelCompleteDialogue.SetActive(true);

        // For example, finishing level 3 with 2 stored unlocks 4. The stored value never goes
        // down, and finishing level 16 or a higher level stores nothing.
        int nextLevel = GameConstants.currentLevel + 1;
        if (nextLevel <= GameConstants.TotalLevels && PlayerPrefs.GetInt(MyPlayerPrefs.LevelsUnlocked, 0) < nextLevel)
        {
            PlayerPrefs.SetInt(MyPlayerPrefs.LevelsUnlocked, nextLevel);
        }
    }

    public void ShowLevelFailDialogue()
    {
        HideControls();
        SoundManager.instance.PlayLevelFailSound();
        levelFailDialogue.SetActive(true);
    }

    public void ShowLoading()
    {
        loading.SetActive(true);
    }
    #endregion

    #region Bars
    public void UpdateEnemyBar(string text)
    {
        enemyBarText.text = text;
    }

    /// <summary>Fills the bar; below lowHealth the warning runs, above it stops, and at none the robot dies once.</summary>
    public void UpdateHealthBar(float healthLeft)
    {
        // fillAmount uses the 0 to 1 range, which matches the normalized share that
        // HeroControllerExtension reports.
        healthBar.fillAmount = healthLeft;
        // With lowHealth at 0.3, a value of 0.25 raises ShowWarning on every call, 0.5 raises
        // CancelWarning, and 0 raises OnRobotDied. robotDied is set only when a subscriber exists,
        // so a later zero can still raise the event.
        if (healthLeft <= 0)
        {
            if (!robotDied && OnRobotDied != null)
            {
                robotDied = true;
                OnRobotDied();
            }
        }
        else if (healthLeft < lowHealth)
        {
            if (ShowWarning != null) ShowWarning();
        }
        else if (CancelWarning != null)
        {
            CancelWarning();
        }
    }

    public void ManagePickUp()
    {
        // The robot stops flying before the joystick is disabled, and only then does the pick-up
        // button appear.
        if (StopRobotFlying != null) StopRobotFlying();
        if (DisableJoyStick != null) DisableJoyStick();
        pickUpButton.SetActive(true);
    }

    public void HasPickedUp()
    {
        pickUpButton.SetActive(false);
    }
    #endregion
}
