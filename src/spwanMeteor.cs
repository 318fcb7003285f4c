/*
 * While a Player-tagged collider stays in the trigger, spawns a meteor, then blocks spawns for ten
 * seconds through isFiringMeteor.
 */
using UnityEngine;
using System.Collections;

public class spwanMeteor : MonoBehaviour {

	public GameObject meteor;
	public Transform spawnPoint;
	public bool isFiringMeteor;
	
	void OnTriggerStay (Collider other){
		if (other.gameObject.tag.Equals ("Player")) {
			if(!isFiringMeteor){
				SpawnMeteor ();
			}
		}
	}

	void SpawnMeteor(){
		// Source is set on the prefab before Instantiate, so the copy carries it.
		meteor.GetComponent<DigitalRuby.PyroParticles.MeteorSwarmScript> ().Source = spawnPoint;
		Instantiate (meteor, spawnPoint.position, Quaternion.identity);
		isFiringMeteor = true;
		StartCoroutine (resetMeteor());
	}

	IEnumerator resetMeteor(){
		yield return new WaitForSeconds (10);
		isFiringMeteor = false;
	}
}
