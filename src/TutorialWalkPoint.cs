/*
 * On the first Player entry only, calls tutorialHandler's FinalPointReached or
 * JoyStickTutorialEnd, chosen by isLevelComplete.
 */
using UnityEngine;

public class TutorialWalkPoint : MonoBehaviour {

	bool once = false;
	public TutorialHandler tutorialHandler; 
	public bool isLevelComplete;
	void OnTriggerEnter(Collider other)
	{
		if(other.tag.Equals("Player") && !once)
		{
			once = true;
			if (isLevelComplete) {
				tutorialHandler.FinalPointReached ();
			} else {
				tutorialHandler.JoyStickTutorialEnd ();
			}

		}
	}


}
