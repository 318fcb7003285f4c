/*
 * When a Player- or Vehicle-tagged collider enters the trigger, a capture button appears until the
 * player leaves or presses it. Pressing it starts Capture, which hides the bank trigger, mutes one
 * sound and swaps to a dedicated camera. It then steps through the scanning, dot and target
 * visuals before chaining into Flash. Flash plays the capture sound and shows the side object for
 * three seconds. It then restores the original camera and objects and activates the secondary
 * dialogue and the base trigger.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class capture_picture : MonoBehaviour {

	public delegate void LevelComplete ();

	public static event LevelComplete LevelCompleteHandler;
	public GameObject Objective_Dialog;
	public GameObject camera_to_off;
	public GameObject object_to_off;
	public GameObject side_object;
	public GameObject side_object_off;
	public GameObject camera;
	public GameObject target;
	public GameObject scanning;
	public GameObject dot1;
	public GameObject dot2;
	public GameObject capture_button;
	public GameObject flash_screen;
	public AudioClip capture_sound;
	public GameObject bank_trigger;
	public GameObject base_trigger;
	public GameObject sounds;
	AudioSource audio;
	public GameObject ObjDialogSec;

	/// <summary>
	/// Starts true and is cleared on the first press, so OnTriggerEnter stops showing the button
	/// afterwards; OnTriggerExit still hides it.
	/// </summary>
	bool once=true;

	/// <summary>
	/// Reuses an existing AudioSource or adds one, so Flash has a source to play capture_sound on.
	/// </summary>
	void Start(){
		if (!audio) {
			audio = GetComponent<AudioSource> ();
			if (!audio) {
				audio = gameObject.AddComponent<AudioSource> ();
			}
		}
	}

	void OnTriggerEnter(Collider other){
		if (other.tag.Equals ("Player") || other.tag.Equals ("Vehicle")) {
			if (once) {
				capture_button.SetActive (true);
			}
		}
	}

	void OnTriggerExit(Collider other){
		if (other.tag.Equals ("Player") || other.tag.Equals ("Vehicle")) {
			capture_button.SetActive (false);
		}
	}

	public void capture_button_pressed(){
		once = false;
		capture_button.SetActive (false);
		StartCoroutine (Capture ());
	}

	IEnumerator Capture(){
		bank_trigger.GetComponent<MeshRenderer>().enabled = false;
		bank_trigger.GetComponent<BoxCollider> ().enabled = false;
		// Child 6 of sounds is muted for the sequence and set back to volume 1 at the end of
		// Flash.
		sounds.transform.GetChild (6).GetComponent<AudioSource> ().volume = 0;
		capture_button.SetActive (false);
		object_to_off.SetActive (false);
		camera_to_off.SetActive (false);
		camera.SetActive (true);
		// From the press to Flash the waits add up to 7 + 0.8 + 0.1 + 1 + 1 = 9.9 seconds.
		yield return new WaitForSeconds (7);
		scanning.SetActive (true);
		yield return new WaitForSeconds (0.8f);
		dot1.SetActive(true);
		yield return new WaitForSeconds (0.1f);
		dot2.SetActive (true);
		yield return new WaitForSeconds (1);
		scanning.SetActive (false);
		dot1.SetActive (false);
		dot2.SetActive (false);
		target.SetActive (true);
		yield return new WaitForSeconds (1);
		target.SetActive (false);
		StartCoroutine (Flash ());
	}

	IEnumerator Flash(){
		side_object_off.SetActive (false);
		audio.clip = capture_sound;
		audio.Play ();
		side_object.SetActive (true);
		yield return new WaitForSeconds(3);
		once = false;
		side_object.SetActive (false);
		object_to_off.SetActive (true);
		camera_to_off.SetActive (true);
		camera.SetActive (false);
		bank_trigger.SetActive (false);
		// Relies on the static SecondaryDialogueScript.SDS instance being set when the sequence
		// ends.
		SecondaryDialogueScript.SDS.SecondaryText(0);
		ObjDialogSec.SetActive (true);
		base_trigger.SetActive (true);
		sounds.transform.GetChild (6).GetComponent<AudioSource> ().volume = 1;
	}

	IEnumerator CompleteLevel()
	{
		yield return new WaitForSeconds(1f);

		if (LevelCompleteHandler != null)
		{
			LevelCompleteHandler();
		}
	}
}
