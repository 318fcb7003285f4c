/*
 * Kicks a spawned shell forward with a random force on Awake and destroys it half a second later.
 */
using UnityEngine;
using System.Collections;

public class ShellRemover_Handler : MonoBehaviour {

    void Awake()
    {
        // Integer Random.Range excludes the maximum, so the force is 40 to 69.
        GetComponent<Rigidbody>().AddForce(transform.forward * Random.Range(40, 70));

        StartCoroutine(delayed_ObjectPool_Destroyer());
    }

    IEnumerator delayed_ObjectPool_Destroyer()
    {
        yield return new WaitForSeconds(0.5f);

        Destroy(this.gameObject);


    } // destroy the vehicle bullet after sometime.

}
