/*
 * At scene start, hides every civilian on level 10. After five seconds it switches off a
 * level-specific set of traffic cars chosen by GameConstants.currentLevel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrafficHandler : MonoBehaviour {

	public GameObject[] trafficCars;
	public GameObject[] civilians;

	// Use this for initialization
	void Start () {
		StartCoroutine(HandleTrafficCars());
	}
	
	IEnumerator HandleTrafficCars () {

		if(GameConstants.currentLevel == 10)
		{
			for(int i = 0; i < civilians.Length; i++)
			{
				civilians[i].SetActive(false);
			}
		}

		yield return new WaitForSeconds(5f);

		if(GameConstants.currentLevel == 0 || GameConstants.currentLevel == 9)
		{
			// The loop starts at index 2, so the first two cars stay active on these levels.
			for(int i = 2; i < trafficCars.Length; i++)
			{
				trafficCars[i].SetActive(false);
			}
		}
		else if(GameConstants.currentLevel == 4)
		{
			trafficCars[3].SetActive(false);
		}
		else if(GameConstants.currentLevel == 6)
		{
			trafficCars[2].SetActive(false);
			trafficCars[3].SetActive(false);
			// Level 6 needs at least five entries in trafficCars, or the indexing throws.
			trafficCars[4].SetActive(false);
		}
		else if(GameConstants.currentLevel == 2)
		{
			trafficCars[0].SetActive(false);
			trafficCars[1].SetActive(false);
		}
		else if(GameConstants.currentLevel == 16)
		{
			trafficCars[2].SetActive(false);
		}

	
	}
}
