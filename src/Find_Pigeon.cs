/*
 * Tests each collider entering this object's trigger for the Player tag.
 */
using UnityEngine;

public class Find_Pigeon : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
        }
    }

}
