/*
 * Turns a trigger zone into a one-shot bomb drop. A Player- or Vehicle-tagged collider entering
 * the zone shows the drop_bomb object. Calling dropbomb runs DropPackage, which hides the zone,
 * places object_to_drop under player, starts the fire and explosion effects, swaps cameras, and
 * about 8 seconds later raises LevelCompleteHandler.
 */
using UnityEngine;
using System.Collections;

public class Plant_Bomb : MonoBehaviour
{
    public delegate void LevelComplete();
    /// <summary>
    /// The event is static, so subscribers hear every Plant_Bomb at once. It is raised only when at
    /// least one handler is attached.
    /// </summary>
    public static event LevelComplete LevelCompleteHandler;

    public GameObject drop_bomb;

    public GameObject object_to_drop;

    public GameObject fire;
    public GameObject camera_to_on;
    public GameObject camera_to_off;
    public GameObject explosion_particles;
    public GameObject player;
    public GpUiManager gpUiManager;
    
    bool isInside;
    bool packageDropped;
    public float time=3000;
    bool once = true;


    void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("Player") || other.tag.Equals("Vehicle"))
        {
            if (once)
            {
                drop_bomb.SetActive(true);
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        // This runs before the tag check, so any collider leaving the zone hides the drop_bomb
        // object.
        drop_bomb.SetActive(false);

        if (other.tag.Equals("Player") || other.tag.Equals("Vehicle"))
        {
            if (!once)
            {
                isInside = false;
                once = true;
            }
        }
    }

    public void dropbomb()
    {
        StartCoroutine(DropPackage());
    }

    IEnumerator Expolsion()
    {
        yield return new WaitForSeconds(2f);

    }
    IEnumerator DropPackage()
    {
        
        // The collider and renderer are turned off first so the zone can no longer be entered or
        // seen while the sequence runs.
        gameObject.GetComponent<BoxCollider>().enabled = false;

        gameObject.GetComponent<MeshRenderer>().enabled = false;

        drop_bomb.SetActive(false);

        yield return new WaitForSeconds(0.5f);

        if (!packageDropped)
        {
            object_to_drop.SetActive(true);

            // The package goes one unit below the player: a player at (10, 5, 3) puts it at (10,
            // 4, 3). It is then turned 90 degrees about y from its current facing.
            object_to_drop.transform.position = new Vector3(player.transform.position.x, player.transform.position.y - 1f, player.transform.position.z);
            object_to_drop.transform.rotation = Quaternion.Euler(object_to_drop.transform.eulerAngles.x, object_to_drop.transform.eulerAngles.y + 90f, object_to_drop.transform.eulerAngles.z);
        }

        yield return new WaitForSeconds(0.5f);
        
        fire.SetActive(true);
        explosion_particles.SetActive(true);
        camera_to_off.SetActive(false);
        camera_to_on.SetActive(true);

        // The waits add up to 0.5 + 0.5 + 7, so the level-complete event fires 8 seconds after
        // dropbomb.
        yield return new WaitForSeconds(7f);

        if (LevelCompleteHandler != null)
            LevelCompleteHandler();
        
        packageDropped = true;
        isInside = true;

    }

  
    IEnumerator CompleteLevel()
    {
        yield return new WaitForSeconds(2f);
    }

}
