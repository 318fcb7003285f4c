/*
 * Fires once, when the Player enters this trigger. It shows finalSpot, hides the skinned mesh on
 * the second child and the map marker, then raises OnPickingPosition.
 */
using UnityEngine;

public class PickUpHandler : MonoBehaviour {

    public delegate void PickUpPerson();
    public static event PickUpPerson OnPickingPosition;
    public GameObject finalSpot, mapPoint;
    /// <summary>
    /// Latched after the first Player entry, so re-entering the trigger never raises the event
    /// again.
    /// </summary>
    private bool once=false;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("Player") && !once)
        {
            once = true;
            finalSpot.SetActive(true);
            transform.GetChild(1).GetComponent<SkinnedMeshRenderer>().enabled = false;
            mapPoint.SetActive(false);
            if (OnPickingPosition != null)
            {
                OnPickingPosition();
            }
        }
    }
}
