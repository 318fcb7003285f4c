/*
 * Button handler whose only action is playing the shared click sound.
 */
using UnityEngine;

public class Testing : MonoBehaviour {

	public void ButtonClicked()
	{
		SoundManager.instance.PlayButtonClickSound();
	}
}
