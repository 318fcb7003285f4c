/*
 * Replaces the lying casualty with the carried one for the current level by deactivating the lying
 * object or objects and activating the matching in-hand object. The numbers in the field names do
 * not match level indices.
 */
using UnityEngine;

public class PersonSwitchingHandler : MonoBehaviour {

    public GameObject level1LyingPerson, level1PersonInHand, 
        level2LyingPerson, level2PersonInHand , level3LyingPerson, level3PersonInHand,
        level4LyingPerson, level4PersonInHand, level5LyingPerson, level5PersonInHand,
        level6LyingPerson, level6PersonInHand, level8LyingPerson, level8PersonInHand, 
        level9LyingPerson, level9PersonInHand, level13LyingPerson, level13PersonInHand,
        level14LyingPerson1,level14LyingPerson2, level14PersonInHand,
        level15LyingPerson1, level15LyingPerson2, level15PersonInHand,
        level16LyingPerson1, level16LyingPerson2, level16PersonInHand;

    int currentLevel;

    public void SwitchPersons()
    {
        currentLevel = GameConstants.currentLevel;
        // Mapping from currentLevel to field set: 9 to level1, 1 to level2, 4 to level3, 6 to
        // level4, 2 to level5, 7 to level6, 11 to level8, 12 to level9, and 13 to 16 to their own
        // numbers. Any other level, such as 0, 3, 5, 8 or 10, changes nothing.
        if (currentLevel == 9)
        {
            level1LyingPerson.SetActive(false);
            level1PersonInHand.SetActive(true);
        }
        else if(currentLevel == 1)
        {
            level2LyingPerson.SetActive(false);
            level2PersonInHand.SetActive(true);
        }
        else if(currentLevel == 4)
        {
            level3LyingPerson.SetActive(false);
            level3PersonInHand.SetActive(true);
        }
        else if(currentLevel == 6)
        {
            level4LyingPerson.SetActive(false);
            level4PersonInHand.SetActive(true);
        }
        else if (currentLevel == 2)
        {
            level5LyingPerson.SetActive(false);
            level5PersonInHand.SetActive(true);
        }
        else if (currentLevel == 7)
        {
            level6LyingPerson.SetActive(false);
            level6PersonInHand.SetActive(true);
        }
        else if (currentLevel == 11)
        {
            level8LyingPerson.SetActive(false);
            level8PersonInHand.SetActive(true);
        }
        else if (currentLevel == 12)
        {
            level9LyingPerson.SetActive(false);
            level9PersonInHand.SetActive(true);
        }
        else if (currentLevel == 13)
        {
            level13LyingPerson.SetActive(false);
            level13PersonInHand.SetActive(true);
        }
        else if (currentLevel == 14)
        {
            // Levels 14 to 16 each have two lying people, and both are hidden when the single
            // carried object appears.
            level14LyingPerson1.SetActive(false);
            level14LyingPerson2.SetActive(false);
            level14PersonInHand.SetActive(true);
        }
        else if (currentLevel == 15)
        {
            level15LyingPerson1.SetActive(false);
            level15LyingPerson2.SetActive(false);
            level15PersonInHand.SetActive(true);
        }
        else if (currentLevel == 16)
        {
            level16LyingPerson1.SetActive(false);
            level16LyingPerson2.SetActive(false);
            level16PersonInHand.SetActive(true);
        }
    }

    /// <summary>
    /// Hides the level 14 and 15 carried objects whatever the current level is; level 16's object
    /// is not touched.
    /// </summary>
    public void HidePersonInHand()
    {
        level14PersonInHand.SetActive(false);
        level15PersonInHand.SetActive(false);
    }

}
