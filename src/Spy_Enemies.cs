/*
 * On the first Player or Vehicle entry, plays a seven-second camera cutscene and then restores the
 * main camera. It brings in the robot, the conversion object and the NPC manager, shows secondary
 * dialogue text 1 and hides this trigger. One second later CutsceneControls swaps the jet controls
 * for the robot controls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spy_Enemies : MonoBehaviour {

	public GameObject camera_to_off;
	public GameObject object_to_off;
	public GameObject side_object;
	public GameObject robot;
	public GameObject side_object_off;
	public GameObject camera;
	public GameObject npcManager;
	public GameObject roboconversion;
	public GameObject mainCam;
	public GameObject robotControls;
	public GameObject jetControls;
	public GameObject ObjDialogSec;

	bool once = true;



	void OnTriggerEnter (Collider other){

		if (other.tag.Equals ("Player") || other.tag.Equals ("Vehicle")) {
			if (once) {
				StartCoroutine (Spy ());
			}

		}

	}


	IEnumerator Spy()
	{

		// The flag is cleared before the wait, not after it, so entries during the cutscene cannot
		// start a second run.
		once = false;

		camera_to_off.SetActive (false);
		object_to_off.SetActive (false);

		camera.SetActive (true);


			yield return new WaitForSeconds (7.0f);

		camera.SetActive (false);
		mainCam.SetActive (true);
		robot.SetActive (true);
		roboconversion.SetActive (true);
		npcManager.SetActive (true);

		SecondaryDialogueScript.SDS.SecondaryText(1);

		ObjDialogSec.SetActive (true);

		GetComponent<MeshRenderer>().enabled = false;
		GetComponent<BoxCollider>().enabled = false;


		StartCoroutine (CutsceneControls ());

	}


	IEnumerator CutsceneControls()
	{
			yield return new WaitForSeconds (1f);
		robot.SetActive (true);
		robotControls.SetActive (true);
		jetControls.SetActive (false);




	}







}
