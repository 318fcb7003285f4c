using UnityEngine;

/// <summary>
/// The drop zone: the player entering it raises OnDropingPosition.
/// </summary>
public class DropPerson : MonoBehaviour
{
    public delegate void DropingPosition();
    public static event DropingPosition OnDropingPosition;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("Player") && OnDropingPosition != null)
        {
            OnDropingPosition();
        }
    }
}
