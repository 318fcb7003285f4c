/*
 * Switches itself off once Tutorial_Done is saved as 1. Otherwise, an entry whose root is tagged
 * PlayerCar freezes the car's rigidbody and enables the transform button's Animator.
 */
using UnityEngine;

public class Tutorial_Show_Enabler : MonoBehaviour {

	public GameObject transformButton, car;

	void Start(){
		if (PlayerPrefs.GetInt ("Tutorial_Done", 0) == 1) {
			gameObject.SetActive (false);
		}
	}

	void OnTriggerEnter(Collider col){
		if (col.transform.root.CompareTag("PlayerCar")) {
			car.GetComponent<Rigidbody> ().isKinematic = true;
			transformButton.GetComponent<Animator> ().enabled = true;
		}
	}



}
