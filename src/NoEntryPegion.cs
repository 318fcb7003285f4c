/*
 * Clears GamePlayManager.instance.downCheck while this object is inside a BankRoofNoEntry trigger
 * and sets it back on exit, logging the other collider's name on every entry.
 */
using UnityEngine;

public class NoEntryPegion : MonoBehaviour {

    public GameObject DownButton;

   void OnTriggerEnter(Collider other)
    {
        Debug.Log(other.gameObject.name);
        if (other.gameObject.CompareTag("BankRoofNoEntry"))
        {
            Debug.Log("in collider");
            GamePlayManager.instance.downCheck = false;
        }
    }
   void OnTriggerExit(Collider other)
   {
       if (other.gameObject.CompareTag("BankRoofNoEntry"))
       {
           GamePlayManager.instance.downCheck = true;
       }
   }
}
