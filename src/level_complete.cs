using UnityEngine;
using System.Collections;

/// <summary>
/// Raises LevelCompleteHandler 1 s after Update finds both obj_1 and obj_2 inactive.
/// </summary>
public class level_complete : MonoBehaviour {

	public delegate void LevelComplete ();

	public static event LevelComplete LevelCompleteHandler;

	public GameObject obj_1;
	public GameObject obj_2;
	// Both stay inactive frame after frame; the level completes once.
	bool once = false;

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(!obj_1.activeSelf && !obj_2.activeSelf && !once)
		{
			once = true;
			StartCoroutine (CompleteLevel());
		}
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
