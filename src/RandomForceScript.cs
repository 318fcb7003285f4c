using UnityEngine;

public class RandomForceScript : MonoBehaviour
{
    public Rigidbody rb;
	

	// Update is called once per frame
	void Update ()
    {
       // A constant push of 100 along the current forward axis, applied once per rendered frame.
       rb.AddForce(transform.forward * 100);
    }
}
