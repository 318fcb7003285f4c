/*
 * Moves this object to the position and rotation of the first child of the level selected by
 * GameConstants.currentLevel.
 */
using UnityEngine;

public class StartPositionChanger : MonoBehaviour {


	public GameObject levels;

	// Use this for initialization
	void Start ()
	{
		gameObject.transform.position = levels.transform.GetChild (GameConstants.currentLevel).GetChild (0).transform.position;
		gameObject.transform.rotation = levels.transform.GetChild (GameConstants.currentLevel).GetChild (0).transform.rotation;
	}
}
