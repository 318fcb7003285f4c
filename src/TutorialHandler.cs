using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Drives the tutorial as a chain of coroutines and UI callbacks. Start plays gp, fades to black,
/// moves the player to StartPosition and fades back into the joystick step. The walk point's
/// JoyStickTutorialEnd then fades and resets again into the touch-pad step, which ends on the fly
/// button. The first fly press shows the flying hints and then the map. FinalPointReached brings
/// the fly button back, and the second press completes the level. tutorialTexts must hold at least
/// seven entries, indexed 0 to 6 in this order.
/// </summary>
public class TutorialHandler : MonoBehaviour {


	public delegate void JoyStickManager ();
	public delegate void LevelComplete ();

	public static event JoyStickManager DisableJoyStick;
	public static event LevelComplete LevelCompleteHandler;


	public string[] tutorialTexts;

	public GameObject joyStickButton;
	public GameObject FlyButton;
	public GameObject[] touchDetails;


	public Text tutorialTextField;
	public GameObject tutorialHeading;

	public Transform StartPosition;


	public Image blackImage;
	Color temp;
	public float fadeDelay;
	public float fadeAmount;

	public Transform myPlayer;

	public GameObject pointerToFly;
	public GameObject playerPoint;

	public GameObject mapData;
	public GameObject secondPosition;

	/// <summary>
	/// Tells FlyButtonClicked whether this is the first press, which starts the flying step, or the
	/// second, which finishes the tutorial.
	/// </summary>
	bool isFlying;



	// Use this for initialization
	void Start () {

		SoundManager.instance.SetGp (true);

		StartCoroutine (StartTutorial());
	}
	
	void JoyStickTutorial(bool check)
	{
		tutorialHeading.SetActive (check);
		// Text 0 is set even when the step is being hidden, so callers that hide it set their own
		// text afterwards.
		tutorialTextField.text = tutorialTexts [0];
		joyStickButton.SetActive (check);
	}

	void ResetPosition()
	{
		myPlayer.position = StartPosition.position;
		myPlayer.rotation = StartPosition.rotation;
	}
	public void JoyStickTutorialEnd()
	{
		playerPoint.SetActive (false);
		JoyStickTutorial (false);
		// Releases the stick as if the finger had lifted, before the joystick is disabled.
		joyStickButton.GetComponent<CnControls.SimpleJoystick>().OnPointerUp();
		if (DisableJoyStick != null) {
			DisableJoyStick ();
		}


		StartCoroutine (FadeInOut());
	}

	public void FlyButtonClicked()
	{
		// The button hides on every press; FinalPointReached shows it again for the second press.
		FlyButton.SetActive(false);
		if(!isFlying)
		{
			isFlying = true;
			tutorialTextField.text = tutorialTexts [3];
			touchDetails [0].SetActive (true);

			pointerToFly.SetActive (true);
			StartCoroutine(PointerToFlyHandler());
		}
		else
		{
			tutorialHeading.SetActive (false);
			StartCoroutine (CompleteLevel());
		}
	}


	public void FinalPointReached()
	{
		mapData.SetActive (false);
		secondPosition.SetActive (false);

		JoyStickTutorial (false);
		joyStickButton.GetComponent<CnControls.SimpleJoystick>().OnPointerUp();
		if (DisableJoyStick != null) {
			DisableJoyStick ();
		}
		tutorialHeading.SetActive (true);
		tutorialTextField.text = tutorialTexts [6];
		FlyButton.SetActive(true);
	}

	IEnumerator StartTutorial()
	{
		blackImage.gameObject.SetActive (true);
		temp.a = 0f;
		blackImage.color = temp;
		blackImage.gameObject.SetActive (true);
		yield return new WaitForSeconds (0.5f);
		// fadeAmount must be positive or this loop never ends; the player is moved only once the
		// screen is nearly opaque.
		while (temp.a <= 0.9f) {
			temp = blackImage.color;
			temp.a += fadeAmount;
			blackImage.color = temp;
			yield return new WaitForSeconds (fadeDelay);
		}

		yield return new WaitForSeconds (0.5f);

		ResetPosition ();

		yield return new WaitForSeconds (0.5f);

		while (temp.a >= 0.01f) {
			temp = blackImage.color;
			temp.a -= fadeAmount;
			blackImage.color = temp;
			yield return new WaitForSeconds (fadeDelay);
		}
		blackImage.gameObject.SetActive (false);
		JoyStickTutorial (true);
	}

	IEnumerator CompleteLevel(){
		yield return new WaitForSeconds (4f);
		if (LevelCompleteHandler != null) {
			LevelCompleteHandler ();
		}
		yield return new WaitForSeconds (1f);
		// Deactivating the object also stops any of its coroutines that are still running.
		gameObject.SetActive (false);
	}

	IEnumerator PointerToFlyHandler()
	{
		yield return new WaitForSeconds(6f);
		tutorialTextField.text = tutorialTexts [4];
		pointerToFly.SetActive(false);
		joyStickButton.SetActive(true);
		// Both waits count from the first fly press, so the map appears 12 s after it whatever the
		// player does.
		yield return new WaitForSeconds(6f);
		tutorialTextField.text = tutorialTexts [5];
		mapData.SetActive (true);
		secondPosition.SetActive (true);
	}

	IEnumerator TouchPadTutorial()
	{
		tutorialHeading.SetActive (true);
		tutorialTextField.text = tutorialTexts [1];
		for(int i = 0; i < touchDetails.Length; i++)
		{
			touchDetails [i].SetActive (true);
		}
		yield return new WaitForSeconds (6f);
		for(int i = 0; i < touchDetails.Length; i++)
		{
			touchDetails [i].SetActive (false);
		}
		tutorialTextField.text = tutorialTexts [2];
		FlyButton.SetActive(true);
	}

	IEnumerator FadeInOut()
	{
		temp.a = 0f;
		blackImage.color = temp;
		blackImage.gameObject.SetActive (true);
		yield return new WaitForSeconds (0.5f);
		while (temp.a <= 0.9f) {
			temp = blackImage.color;
			temp.a += fadeAmount;
			blackImage.color = temp;
			yield return new WaitForSeconds (fadeDelay);
		}

		yield return new WaitForSeconds (0.5f);

		ResetPosition ();

		yield return new WaitForSeconds (0.5f);

		while (temp.a >= 0.01f) {
			temp = blackImage.color;
			temp.a -= fadeAmount;
			blackImage.color = temp;
			yield return new WaitForSeconds (fadeDelay);
		}
		blackImage.gameObject.SetActive (false);
		// Unlike StartTutorial, this fade ends by starting the touch-pad step.
		StartCoroutine (TouchPadTutorial ());
	}
}
