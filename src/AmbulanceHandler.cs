/*
 * Plays a scripted ambulance breakdown. A coroutine started from Start plays an ignition-failure
 * sound while pausing and then stopping the spline-driven ambulance. After a short wait it swaps
 * the cutscene for the gameplay objects and raises the static ShowLevelObjective event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SWS;

public class AmbulanceHandler : MonoBehaviour {

    public delegate void ShowObjective();

    public static event ShowObjective ShowLevelObjective;

    public GameObject patient;
    public GameObject ambulanceDriver;
    public GameObject cutSceneCam;
    public GameObject pickingSpot;
    public splineMove ambulance;
    public GameObject dummyAmbulance;

    void Start()
    {
        StartCoroutine(StartAmbulanceScene());
    }
    IEnumerator StartAmbulanceScene()
    {
        // Counting the two 0.4-second gaps and the three-second wait, the handover to gameplay
        // happens about 8.8 seconds after Start.
        yield return new WaitForSeconds(5);

        SoundManager.instance.SetIgnitionFailureSound(true);

        ambulance.Pause(0);
        yield return new WaitForSeconds(0.4f);

        ambulance.Pause(0);
        yield return new WaitForSeconds(0.4f);

        ambulance.Stop();

        SoundManager.instance.SetIgnitionFailureSound(false);

        yield return new WaitForSeconds(3);



        // The moving ambulance is hidden and a dummy is shown in its place.
        cutSceneCam.SetActive(false);
        patient.SetActive(true);
        ambulanceDriver.SetActive(true);
        pickingSpot.SetActive(true);
        dummyAmbulance.SetActive(true);
        ambulance.gameObject.SetActive(false);

        if(ShowLevelObjective != null)
        {
            ShowLevelObjective();
        }
    }
}
