/*
 * Switches between driving and fork controls and slides the fork object vertically while its
 * buttons are held. FL_Mode flips FL_Mode_Check, clears the animator's "PlayAnim" flag and swaps
 * which control panel is active. Entering fork mode also sends "ResetControls" to the object named
 * MAIN. Press and release method pairs set flags that Update reads every frame.
 */
using UnityEngine;
using System.Collections;

public class ForkLift_ModeScript : MonoBehaviour {
	public GameObject Forklift;
	public GameObject F_Camera;
	public GameObject mainControls;
	public GameObject forkControls;
	public bool FL_Up_press = false;
	public bool FL_Down_press = false;
	public bool FL_Mode_Check = false; //Кнопка определяющая, в режиме какого управления находимся

	IEnumerator co;


	public void FL_Mode () {
		gameObject.GetComponent<Animator>().SetBool ("PlayAnim", false);
		// True means fork controls are showing, so this call switches back to driving.
		if (FL_Mode_Check) {
			FL_Mode_Check = false;
			TruckGo();
		} else if (!FL_Mode_Check){
			FL_Mode_Check = true;
			TruckStop();
		}
	}

	IEnumerator TruckKinematicFalse() {
		yield return new WaitForSeconds(1f);
	}

	void TruckStop() {
		mainControls.SetActive (false);
		forkControls.SetActive (true);
		GameObject.Find ("MAIN").SendMessage ("ResetControls");
	}

	void TruckGo () {
		mainControls.SetActive (true);
		forkControls.SetActive (false);
	}

	public void FL_Up_1 () {
		FL_Up_press = true;
	}

	public void FL_Up_2 () {
		FL_Up_press = false;
	}

	public void FL_Down_1 () {
		FL_Down_press = true;
	}


	public void FL_Down_2 () {
		FL_Down_press = false;
	}

	// Use this for initialization
	void Start () {
		co = TruckKinematicFalse ();
	}
	
	// Update is called once per frame
	void Update () {
		if (FL_Up_press) {
			// The step is per frame, not time-scaled, and the limit is checked before stepping, so
			// 2.815 becomes 2.825.
			if (Forklift.transform.localPosition.y < 2.82f) {
				Forklift.transform.localPosition = new Vector3 (Forklift.transform.localPosition.x, Forklift.transform.localPosition.y + 0.01f, Forklift.transform.localPosition.z);
			}
		}
		// Holding both buttons moves up and down in the same frame, which cancels out between the
		// limits.
		if (FL_Down_press) {
			if (Forklift.transform.localPosition.y > 1.629f ) {
				Forklift.transform.localPosition = new Vector3 (Forklift.transform.localPosition.x, Forklift.transform.localPosition.y - 0.01f, Forklift.transform.localPosition.z);
			}
		}
	}
}
