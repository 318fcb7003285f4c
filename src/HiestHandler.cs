using UnityEngine;
using System.Collections;

/// <summary>
/// Opening of the bank heist level: the robbers' getaway plays under the cutscene camera; after delay
/// the camera ends, the dummy robbers give way to the real criminals and the objective is raised.
/// </summary>
public class HiestHandler : MonoBehaviour
{
    public delegate void ShowObjective();
    public static event ShowObjective ShowLevelObjective;

    public GameObject cutSceneCam;
    public GameObject dummyRobbers;
    public GameObject realCriminals;
    public float delay;

    void Start()
    {
        StartCoroutine(HeistScene());
    }

    IEnumerator HeistScene()
    {
        SoundManager.instance.SetCarEngineSound(true);
        yield return new WaitForSeconds(delay);

        SoundManager.instance.SetCarEngineSound(false);
        cutSceneCam.SetActive(false);
        dummyRobbers.SetActive(false);
        realCriminals.SetActive(true);

        if (ShowLevelObjective != null)
            ShowLevelObjective();
    }
}
