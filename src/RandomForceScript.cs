using UnityEngine;

public class RandomForceScript : MonoBehaviour
{
    public Rigidbody rb;
	

	// FixedUpdate is called once per physics step
	void FixedUpdate ()
    {
       // A constant push of 100 along the current forward axis, the same each second at any frame
       // rate.
       rb.AddForce(transform.forward * 100);
    }
}
