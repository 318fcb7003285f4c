/*
 * Plays the accident cut scene. After walkingDelay the pedestrian starts along its spline, and
 * after hitDelay more it stops and stumbles with an ouch sound while the car wheel animations
 * halt. Six seconds later the cut-scene camera turns off, the pickup spot and injured person
 * replace the walker, ShowLevelObjective is raised, and the traffic car returns.
 */
using UnityEngine;
using System.Collections;

public class PersonHitHandler : MonoBehaviour {

    #region Events
    public delegate void ShowObjective();
    public static event ShowObjective ShowLevelObjective;
    #endregion

    #region Variables
    public GameObject walkingPerson,pickingSpot,cutSceneCam;    
    public Animation[] wheelAnims;
    public float hitDelay, walkingDelay;
    private Animator walk;
    private SWS.splineMove walkingPersonMovement;
    public GameObject realInjuredPerson,trafficCar;
    #endregion

    #region UnityFunction
    void Awake()
    {
        // Hidden in Awake, before any Start runs, and re-enabled only at the end of PersonHit.
        trafficCar.SetActive(false);
    }
	void Start () 
    {
        walkingPersonMovement = walkingPerson.GetComponent<SWS.splineMove>();
        walk = walkingPerson.GetComponent<Animator>();
        StartCoroutine(PersonHit());
	}
    #endregion

    #region CustomFunctions
    IEnumerator PersonHit()
    {
        yield return new WaitForSeconds(walkingDelay);
        walkingPersonMovement.StartMove();
        yield return new WaitForSeconds(hitDelay);

        walkingPersonMovement.Stop();
        SoundManager.instance.PlayOuchSound();
        walk.SetBool("Stumble", true);
        for (int i = 0; i < wheelAnims.Length; i++)
        {
            wheelAnims[i].Stop();
        }

        yield return new WaitForSeconds(6f);

        cutSceneCam.SetActive(false);
        pickingSpot.SetActive(true);
        realInjuredPerson.SetActive(true);
        walkingPerson.SetActive(false);
        if (ShowLevelObjective != null)
        {
            ShowLevelObjective();
        }
        trafficCar.SetActive(true);
    }
    #endregion
}
