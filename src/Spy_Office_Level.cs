/*
 * Ends the level once: the first Player or Vehicle entry waits one second and then raises the
 * static LevelCompleteHandler event, if anything has subscribed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spy_Office_Level : MonoBehaviour {

	public delegate void LevelComplete ();
	/// <summary>
	/// The event is static, so subscribers hear every instance of this trigger.
	/// </summary>
	public static event LevelComplete LevelCompleteHandler;

	// The player and a vehicle can both enter, or the player can leave and come back: the level
	// completes once.
	private bool once = false;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnTriggerEnter (Collider other){
		if ((other.tag.Equals ("Player") || other.tag.Equals ("Vehicle")) && !once) {
			once = true;
			StartCoroutine (CompleteLevel ());
		}
	}

	IEnumerator CompleteLevel(){
		yield return new WaitForSeconds (1f);
		if (LevelCompleteHandler != null) {
			LevelCompleteHandler ();
		}
	}
}
