/*
 * Drives the robot's legacy Animation on childRobot, cross-fading to the walking, running or idle
 * clips. It also keeps an isWalkingSound flag, which Walking raises and a one-second SoundWait
 * coroutine clears.
 */
using UnityEngine;
using System.Collections;

public class RobotController : MonoBehaviour
{
    public delegate void TORobot (int i);
    public static TORobot toRobot;

    public delegate void TOCar(int i);
    public static TOCar toCar;

    public delegate float TORobotLength();
    public static TORobotLength toRobotLength;

    
    public delegate float TOCarLength();
    public static TOCarLength toCarLength;

    
    public delegate void SetRobot(int i);
    public static SetRobot setRobot;

    public delegate void SetCar(int i);
    public static SetCar setCar;

    public GameObject TransformerRobot;


    Animation mAnimation;

    public GameObject childRobot;

    public bool isWalkingSound;
    
    void OnEnable()
    {

    }

    void OnDisable()
    {

    }
    
    void Start()
    {
      
        mAnimation = childRobot.GetComponent<Animation>();
    }

    public void Walking()
    {
        if (!isWalkingSound)
        {
            isWalkingSound = true;
            // The coroutine is started by name so Idle can stop it by the same name. While the
            // flag is set, repeated Walking calls start no new timer, so the flag cycles about
            // once a second.
            StartCoroutine("SoundWait");
        }
        mAnimation.CrossFade("walking");


    }

    public void Running()
    {
        if (!isWalkingSound)
        {
            // Running sets the flag without starting a timer, so it stays set until Idle or an
            // earlier SoundWait clears it.
            isWalkingSound = true;
        }
        mAnimation.CrossFade("running");
    }

    public void Idle()
    {
        StopCoroutine("SoundWait");
        isWalkingSound = false;
        mAnimation.CrossFade("idle");
    }

    IEnumerator SoundWait()
    {
        yield return new WaitForSeconds(1f);
        isWalkingSound = false;
    }

   
    IEnumerator IdleState(AnimationClip clip)
    {
        yield return new WaitForSeconds(clip.length);
        Idle();
    }

}
