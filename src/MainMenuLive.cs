/*
 * Plays the menu intro: the flying car appears, its camera follows 0.3 s later, the fade-in
 * overlay goes off after one more second, and three seconds after that the car's roll is zeroed.
 * env is switched on both on Awake and on disable.
 */
using UnityEngine;
using System.Collections;

public class MainMenuLive : MonoBehaviour
{
    public GameObject flyingcarcam, flyingcar, fadein, env;

    private void Awake()
    {
        env.SetActive(true);
    }

    void Start()
    {
        StartCoroutine(SceneStart());
    }

    private void OnDisable()
    {
        env.SetActive(true);
    }
 
    IEnumerator SceneStart()
    {
        flyingcar.SetActive(true); 
        yield return new WaitForSeconds(0.3f);
        flyingcarcam.SetActive(true);        
        yield return new WaitForSeconds(1f);
        fadein.SetActive(false);
        yield return new WaitForSeconds(3f);
        flyingcar.transform.localRotation = Quaternion.Euler(flyingcar.transform.eulerAngles.x, flyingcar.transform.eulerAngles.y, 0);
    }
}
