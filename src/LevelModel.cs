/*
 * Inspector data for one level, read by LevelHandler from the matching child object.
 */
using UnityEngine;

public class LevelModel : MonoBehaviour
{
    public bool isShootingLevel, isRescueLevel, isPigeonLevel;
    public string objectiveText;
    public Transform startPosition, pickingPosition;
    public int criminalCount;
    public bool isDualLevel;
}
