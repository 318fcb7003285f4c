/*
 * Halts a spline-driven car and its wheel animations while a Player, Enemy or Vehicle collider is
 * in this trigger, and resumes both when one leaves.
 */
using UnityEngine;

public class TrafficController : MonoBehaviour {
	public SWS.splineMove car;
	public Animation[] wheelAnims;

    void OnTriggerEnter(Collider other)
    {
		if (other.tag.Equals("Player") || other.tag.Equals("Enemy") || other.tag.Equals("Vehicle"))
		{
			car.Pause(0);
			for (int i = 0; i < wheelAnims.Length; i++)
			{
				wheelAnims[i].Stop();
			}
		}
    }
    void OnTriggerStay(Collider other)
    {
		// Repeating the pause on every physics step keeps the car stopped even after another
		// tagged collider's exit has resumed it.
		if (other.tag.Equals("Player") || other.tag.Equals("Enemy") || other.tag.Equals("Vehicle"))
		{
			car.Pause(0);
			for (int i = 0; i < wheelAnims.Length; i++)
			{
				wheelAnims[i].Stop();
			}
		}
    }

    void OnTriggerExit(Collider other)
    {
		if (other.tag.Equals("Player") || other.tag.Equals("Enemy") || other.tag.Equals("Vehicle"))
		{
			car.Resume();
			for (int i = 0; i < wheelAnims.Length; i++)
			{
				wheelAnims[i].Play();
			}
		}
    }
}
