/*
 * On each Player or Vehicle entry, waits one second and then has gpUiManager show the level-fail
 * dialogue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WaterLevelFail : MonoBehaviour {

	public GpUiManager gpUiManager;

	void OnTriggerEnter(Collider other)
	{
		if (other.tag.Equals("Player") || other.tag.Equals("Vehicle"))
		{
			StartCoroutine (FailLevel ());
		} 
	}
		
	IEnumerator FailLevel()
	{
		yield return new WaitForSeconds(1f);
		gpUiManager.ShowLevelFailDialogue();
	}
}
