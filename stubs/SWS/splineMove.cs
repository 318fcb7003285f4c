// Stand-in for Simple Waypoint System (SWS): a mover along a path that keeps whether it runs; the path
// itself is not followed.
using UnityEngine;

namespace SWS
{
    public class splineMove : MonoBehaviour
    {
        public bool isMoving { get; private set; }

        public void StartMove() => isMoving = true;

        /// <summary>Stops for this many seconds, or until Resume when 0.</summary>
        public void Pause(float seconds = 0f)
        {
            isMoving = false;
            if (seconds > 0f) Invoke("Resume", seconds);
        }

        public void Resume() => isMoving = true;

        public void Stop() => isMoving = false;
    }
}
