/*
 * Pulses the attached TrailRenderer's lifetime. Every 0.1 s a coroutine shrinks it by 0.05 down to
 * about 0.1, then steps it back and forth across that threshold, and each step starts the next
 * through showTrailEffect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrailEffectManager : MonoBehaviour {

	TrailRenderer trailRender;
	bool isMoveUp;

	// Use this for initialization
	void Start () {
	
		trailRender = gameObject.GetComponent<TrailRenderer>();

		showTrailEffect ();
	}


	void showTrailEffect()
	{

		if (isMoveUp) {
			StartCoroutine (showTrailNext());
		} 
		else {
			StartCoroutine (showTrailBack());
		}
	}

	IEnumerator showTrailBack()
	{
		if (trailRender.time > 0.1f) {
			trailRender.time -= 0.05f ;
		} else {
			// Reaching the floor only flips the direction; the time does not change on this step.
			isMoveUp = true;
		}
		yield return new WaitForSeconds (0.1f);
		showTrailEffect ();
	}
	IEnumerator showTrailNext()
	{
		if (trailRender.time < 0.1f) {
			trailRender.time += 0.05f;
		} else {
			isMoveUp = false;
		}
		yield return new WaitForSeconds (0.1f);
		showTrailEffect ();
	
	}

	// Update is called once per frame
	void Update () {
	
	}
}
