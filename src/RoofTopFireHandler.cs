/*
 * Plays the burning-building opening. After delay seconds it turns off the cut-scene camera and
 * the dummy ambulance and fire car, then shows the characters, real vehicles and picking point and
 * raises ShowLevelObjective.
 */
using UnityEngine;
using System.Collections;

public class RoofTopFireHandler : MonoBehaviour
{

    public GameObject pickingPoint;
    public GameObject cutSceneCam;
    public GameObject dummyAmbulance;
    public GameObject dummyFireCar;
    public GameObject realAmbulance;
    public GameObject realFireCar;
    public GameObject characters;
    public float delay;

    public delegate void ShowObjective();
    /// <summary>
    /// The event is static, so it reaches every subscriber of this class's event. It is separate
    /// from the same-named event on other handlers.
    /// </summary>
    public static event ShowObjective ShowLevelObjective;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(BuildingOnFire());
    }

    /// <summary>
    /// Manages every thing after a given time
    /// </summary>
    /// <returns>for Secoundary position of Characters</returns>
    IEnumerator BuildingOnFire()
    {
        yield return new WaitForSeconds(delay);

        cutSceneCam.SetActive(false);
        dummyAmbulance.SetActive(false);
        dummyFireCar.SetActive(false);
        characters.SetActive(true);
        realAmbulance.SetActive(true);
        realFireCar.SetActive(true);
        pickingPoint.SetActive(true);

        if (ShowLevelObjective != null)
            ShowLevelObjective();
    }

}
