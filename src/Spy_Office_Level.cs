using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spy_Office_Level : MonoBehaviour {

	public delegate void LevelComplete ();
	public static event LevelComplete LevelCompleteHandler;


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnTriggerEnter (Collider other){
		if (other.tag.Equals ("Player") || other.tag.Equals ("Vehicle")) {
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
