/*
 * Swaps the player between robot and jet forms. Each conversion copies the active form's position
 * onto the other form, hides the active form and its camera, and shows a transition object. Four
 * seconds later it shows the other form and its camera.
 */
using UnityEngine;
using System.Collections;


public class PlayerPositionSwitching : MonoBehaviour
{
    public GameObject robot;
    public GameObject jet;
    public GameObject jetcam;
    public GameObject robotcam;
    public GameObject robotToJet;
    public GameObject jetToRobot;

    void Start()
    {
    }


    public void ConvertyToJet()
    {
        // Wrapping the coroutine in a void method lets callers start the timed sequence without a
        // coroutine runner of their own.
        StartCoroutine(TransferRobotToJet());
    }

    public void ConvertyToRobot()
    {
        StartCoroutine(TransferJetToRobot());
    }

    public IEnumerator TransferRobotToJet()
    {
        GetCurrentRobotPosition();

        robot.SetActive(false);
        robotcam.SetActive(false);
        robotToJet.SetActive(true);

        yield return new WaitForSeconds(4f);

        jet.SetActive(true);
        jetcam.SetActive(true);
    }

    public IEnumerator TransferJetToRobot()
    {
        GetCurrentJetPosition();

        jet.SetActive(false);
        jetcam.SetActive(false);
        jetToRobot.SetActive(true);

        yield return new WaitForSeconds(4f);

        robot.SetActive(true);
        robotcam.SetActive(true);
    }

    public void GetCurrentRobotPosition()
    {
        // This runs before the robot is hidden, so the jet appears where the robot stood.
        jet.transform.position = robot.transform.position;
    }

    public void GetCurrentJetPosition()
    {
        robot.transform.position = jet.transform.position;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
