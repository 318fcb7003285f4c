/*
 * Reads the LevelModel on the child at index GameConstants.currentLevel when enabled and
 * broadcasts its settings through static events to any subscriber. After one second it announces
 * the level type and then the pickup point and/or enemy count. The objective text follows on a 2-
 * or 10-second timer. In the next frames SetGame raises ShowWeaponary for combat levels, activates
 * the level object and finally raises SetStartPosition. Every event is null-checked, so a missing
 * subscriber simply drops that message, and a subscriber that registers after an event fires never
 * receives it.
 */
using UnityEngine;
using System.Collections;

public class LevelHandler : MonoBehaviour
{
    #region Events
    /// <summary>
    /// These events are static, so subscriptions belong to the class rather than to one
    /// LevelHandler, and every instance raises to the same listeners.
    /// </summary>
    public delegate void LevelType(int type);
    public static event LevelType SetLevelType;
    public delegate void LevelObjectiveText(string text);
    public static event LevelObjectiveText SetLevelObjectiveText;
    public delegate void RobotWeapons();
    public static event RobotWeapons ShowWeaponary;
    public delegate void StartPosition(Transform startPoint);
    public static event StartPosition SetStartPosition;
    public delegate void PickingUpPosition(Transform pickPoint);
    public static event PickingUpPosition SetPickUpPosition;
    public delegate void EnemiesToKill(int enemyToKill);
    public static event EnemiesToKill SetEnemiesToKill;
    #endregion

    #region Variables
    /// <summary>
    /// Overwritten in OnEnable and again in SetGame with the LevelModel on child currentLevel, so a
    /// value set in the Inspector does not survive enabling.
    /// </summary>
    public LevelModel levelModel;
    public LevelModel robotBattleLevelModel;

    private int currentLevel;
    private bool isShootingLevel, isRescueLevel, isDualLevel;
    private string objectiveText;
    private Transform startPosition, pickUpPosition;
    private int criminalsToKill;
    #endregion

    #region UnityFuntions
    private void OnEnable()
    {
        // Child order under this object must match level numbers: level 3 reads the fourth child.
        // GetChild throws if the index is out of range, and the next line fails if that child has
        // no LevelModel.
        currentLevel = GameConstants.currentLevel;

        levelModel = transform.GetChild(currentLevel).GetComponent<LevelModel>();
        startPosition = levelModel.startPosition;
        isShootingLevel = levelModel.isShootingLevel;
        isRescueLevel = levelModel.isRescueLevel;
        isDualLevel = levelModel.isDualLevel;
        objectiveText = levelModel.objectiveText;
        StartCoroutine(AddDelay());
        // Levels 0, 1, 3, 5, 7 and 8 wait 10 seconds before showing the objective, and every other
        // level waits 2. Invoke finds SetObjectiveText by its name string, so renaming that method
        // breaks the call without a compile error.
        if(currentLevel == 0 || currentLevel == 1 || currentLevel == 3 || currentLevel == 5 || currentLevel == 7 || currentLevel == 8)
        {
            Invoke("SetObjectiveText", 10);
        }
        else
        {
            Invoke("SetObjectiveText", 2);
        }
        StartCoroutine(StartGamePlay());

    }

    IEnumerator StartGamePlay()
    {
        yield return new WaitForSeconds(0);
        StartCoroutine(SetGame());
        
    }

    IEnumerator AddDelay()
    {
        yield return new WaitForSeconds(1);
        // The flags are tested independently, so a model with several flags set raises
        // SetLevelType once per flag, in the order 1, 2, 3.
        if (SetLevelType != null)
        {
            if (isShootingLevel)
            {
                SetLevelType(1);
            }
            if (isRescueLevel)
            {
                SetLevelType(2);
            }
            if (isDualLevel)
            {
                SetLevelType(3);
            }
        }        
        // Pickup and enemy data are sent only while the current level index is at most
        // GameConstants.TotalLevels.
        if (GameConstants.currentLevel <= GameConstants.TotalLevels)
        {
            SetPickingPosition();
        }
    }
    /// <summary>
    /// Rescue levels send only the pickup point. Shooting and dual levels send the criminal count,
    /// and dual levels send the pickup point before it. If isRescueLevel is set, the second branch
    /// is skipped even when isDualLevel is also true.
    /// </summary>
    private void SetPickingPosition()
    {
        if (isRescueLevel)
        {
            pickUpPosition = levelModel.pickingPosition;
            if (SetPickUpPosition != null)
            {
                SetPickUpPosition(pickUpPosition);
            }
        }
        else if (isShootingLevel || isDualLevel)
        {
            criminalsToKill = levelModel.criminalCount;
            if (isDualLevel)
            {
                pickUpPosition = levelModel.pickingPosition;
                if (SetPickUpPosition != null)
                {
                    SetPickUpPosition(pickUpPosition);
                }
            }            
            if (SetEnemiesToKill != null)
            {
                SetEnemiesToKill(criminalsToKill);
            }
        }
    }
    #endregion

    #region CustomFuntions
    /// <summary>
    /// Raises ShowWeaponary before the level object is activated. It then re-fetches the model from
    /// the same child and starts spawn by its name string, which must match the private method
    /// name.
    /// </summary>
    IEnumerator SetGame()
    {
        yield return new WaitForSeconds(0);
        if (isShootingLevel || isDualLevel)
        {
            if (ShowWeaponary != null)
            {
                ShowWeaponary();
            }
        }
        levelModel = transform.GetChild(currentLevel).GetComponent<LevelModel>();
        levelModel.gameObject.SetActive(true);
        StartCoroutine("spawn");        
    }

    public void SetObjectiveText()
    {
        if (SetLevelObjectiveText != null)
        {
            SetLevelObjectiveText(objectiveText);
        }
    }

    private void SpawnAtStartPosition()
    {        
        if (SetStartPosition != null)
        {
            SetStartPosition(startPosition);
        }        
    }

    /// <summary>
    /// Yields first, so SetStartPosition is raised at least a frame after SetGame activated the
    /// level object.
    /// </summary>
    private IEnumerator spawn()
    {
        yield return new WaitForSeconds(0);
        SpawnAtStartPosition();
    }
    #endregion
    
}
