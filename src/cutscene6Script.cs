/*
 * On start, waits four seconds and swaps the dummy car for the animated robot, then deactivates
 * its own object three seconds later.
 */
using UnityEngine;
using System.Collections;

public class cutscene6Script : MonoBehaviour {

	public GameObject car_dummy;
	public GameObject robo_animated;

	void Start () {
		StartCoroutine (CutsceneActive ());
	}
	
	IEnumerator CutsceneActive(){
		yield return new WaitForSeconds (4f);
		robo_animated.SetActive (true);
		car_dummy.SetActive (false);
		yield return new WaitForSeconds (3f);
		gameObject.SetActive (false);
	}
}
