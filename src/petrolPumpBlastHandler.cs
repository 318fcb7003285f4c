/*
 * On start, shows the explosion, plays the blast sound and swaps the repaired car for the damaged
 * one. Five seconds later it enables the picking spot, turns off the cutscene camera and raises
 * ShowLevelObjective if it has subscribers.
 */
using UnityEngine;
using System.Collections;

public class petrolPumpBlastHandler : MonoBehaviour
{
	public delegate void ShowObjective();
	
	public static event ShowObjective ShowLevelObjective;

	public GameObject explosionParticles;
	public GameObject repairedCar;
	public GameObject damagedCar;
	public GameObject pickingSpot;
	public GameObject cutSceneCam;

	void Start(){
		StartCoroutine(BlastHandler());
	}

	IEnumerator BlastHandler () {
		explosionParticles.SetActive (true);
		SoundManager.instance.PlayBlastSound();
		damagedCar.SetActive (true);
		repairedCar.SetActive (false);
		yield return new WaitForSeconds (5f);
		pickingSpot.SetActive (true);
		cutSceneCam.SetActive (false);
		if (ShowLevelObjective != null) {
			ShowLevelObjective ();
		}

	}
}
