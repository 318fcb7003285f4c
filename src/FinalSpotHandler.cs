/*
 * Completes the level when a collider tagged Player or Vehicle enters this trigger. The once flag
 * lets only the first entry start the coroutine. After two seconds the coroutine raises
 * LevelCompleteHandler and hides the skinned mesh on this object's second child.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FinalSpotHandler : MonoBehaviour {

    public delegate void LevelComplete();

    public static event LevelComplete LevelCompleteHandler;

    private bool once = false;

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("Player") || other.tag.Equals("Vehicle"))
        {
            if (!once)
            {
                once = true;
                Debug.Log("Detected _1");
                StartCoroutine(CompleteLevel());
            }
        }
    }
    private IEnumerator CompleteLevel()
    {
        yield return new WaitForSeconds(2);
        if (LevelCompleteHandler != null)
        {
            LevelCompleteHandler();
        }
        transform.GetChild(1).GetComponent<SkinnedMeshRenderer>().enabled = false;
        
    }
}
