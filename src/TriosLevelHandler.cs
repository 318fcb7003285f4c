/*
 * Runs a police-station cutscene on enable and a fade-covered relocation on request.
 * PoliceStationHandling swaps the real criminals for dummies under a cutscene camera and plays the
 * shot civilian and the fleeing criminals. It then shows the first picking position and the real
 * civilian and raises ShowLevelObjective. ShowCriminals brings in the real criminals and the
 * second civilian, fades to black, and raises OnExitPickingPosition and SetPickUpPosition with the
 * second picking position while the screen is dark.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TriosLevelHandler : MonoBehaviour {

public delegate void ExitPickingPosition ();
	public delegate void PickingUpPosition (Transform pickPoint);
	public static event ExitPickingPosition OnExitPickingPosition;
	public static event PickingUpPosition SetPickUpPosition;

	public GameObject cutSceneCam;
	public GameObject dummyCriminals;
	public GameObject dummyCivilians;
	public GameObject pickingPosition1;
	public GameObject realCivilian;
	public GameObject realCriminals;
	public GameObject pickingPosition2;
	public GameObject realCivilian2;

	public float delayTime;
	public float fadeAmount;
	public float fadeDelay;
	public delegate void ShowObjective ();
	public static event ShowObjective ShowLevelObjective;

	public Image blackImage;
	Color temp;

	void OnEnable()
	{
		StartCoroutine (PoliceStationHandling ());
	}
	IEnumerator PoliceStationHandling()
	{
		SetSound(true);
		realCriminals.SetActive (false);
		dummyCriminals.SetActive (true);
		cutSceneCam.SetActive (true);

		// The three waits add up to delayTime; for example, 6 gives 3.5 + 1 + 1.5 s. Below 2.5 the
		// first wait is effectively skipped.
		yield return new WaitForSeconds (delayTime - 2.5f);

		dummyCivilians.transform.GetChild (0).GetComponent<Animation> ().Play("GotShot");

		yield return new WaitForSeconds (1f);

		// Children 0 and 1 of dummyCriminals must each carry a splineMove and an Animation with a
		// run clip.
		dummyCriminals.transform.GetChild (0).GetComponent<SWS.splineMove> ().StartMove();
		dummyCriminals.transform.GetChild (1).GetComponent<SWS.splineMove> ().StartMove();

		dummyCriminals.transform.GetChild (0).GetComponent<Animation> ().Play("run");
		dummyCriminals.transform.GetChild (1).GetComponent<Animation> ().Play("run");
	
		yield return new WaitForSeconds (1.5f);

		cutSceneCam.SetActive (false);
		dummyCriminals.SetActive (false);
		dummyCivilians.SetActive (false);

		pickingPosition1.SetActive(true);
		realCivilian.SetActive (true);
		SetSound (false);
		if (ShowLevelObjective != null) {
			ShowLevelObjective ();
		}
	}
	IEnumerator FadeInOutHandler()
	{
		blackImage.gameObject.SetActive (true);
		// Only alpha is reset here. The RGB values come from temp, which is black by default or
		// holds the image colour left by an earlier fade.
		temp.a = 0f;
		blackImage.color = temp;
		blackImage.gameObject.SetActive (true);
		yield return new WaitForSeconds (0.5f);
		// fadeAmount must be positive for this loop to end; with 0.1, ten steps take alpha from 0
		// to about 1.
		while (temp.a <= 0.9f) {
			temp = blackImage.color;
			temp.a += fadeAmount;
			blackImage.color = temp;
			yield return new WaitForSeconds (fadeDelay);
		}
		if (OnExitPickingPosition != null) {
			OnExitPickingPosition ();
		}
		if (SetPickUpPosition != null) {
			SetPickUpPosition (pickingPosition2.transform);
		}
		yield return new WaitForSeconds (1f);
		while (temp.a >= 0.01f) {
			temp = blackImage.color;
			temp.a -= fadeAmount;
			blackImage.color = temp;
			yield return new WaitForSeconds (fadeDelay);
		}
		blackImage.gameObject.SetActive (false);
	}
	void SetSound(bool check)
	{

	}

	public void ShowCriminals()
	{
		StartCoroutine (FadeInOutHandler ());
		// The real characters are switched on at the start of the fade, not once the screen is
		// dark.
		realCivilian2.SetActive (true);
		realCriminals.SetActive (true);
	}
	public void ShowPickingPosition()
	{
		pickingPosition2.SetActive (true);
	}
}
