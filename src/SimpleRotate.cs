using UnityEngine;

public class SimpleRotate : MonoBehaviour {

	public int speed = 50;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// speed is degrees per second about Y. At 50, one full turn takes 7.2 s.
		transform.Rotate (0, Time.deltaTime * speed, 0);
	}
}
