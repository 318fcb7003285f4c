using UnityEngine;
using System.Collections;

/// <summary>
/// Opening of the car accident level: the crash plays under the cutscene camera; after delay the
/// camera ends, the injured person and the picking spot show and the objective is raised.
/// </summary>
public class AccidentHandler : MonoBehaviour
{
    public delegate void ShowObjective();
    public static event ShowObjective ShowLevelObjective;

    public GameObject cutSceneCam;
    public GameObject injuredPerson;
    public GameObject pickingSpot;
    public float delay;

    void Start()
    {
        StartCoroutine(AccidentScene());
    }

    IEnumerator AccidentScene()
    {
        SoundManager.instance.PlayCarCrashSound();
        yield return new WaitForSeconds(delay);

        cutSceneCam.SetActive(false);
        injuredPerson.SetActive(true);
        pickingSpot.SetActive(true);

        if (ShowLevelObjective != null)
            ShowLevelObjective();
    }
}
