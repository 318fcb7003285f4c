// Stand-in for CN Controls, the touch-screen joystick package: the host sets the axes as the touch
// screen would, and the scripts read them.
using System.Collections.Generic;
using UnityEngine;

namespace CnControls
{
    public static class CnInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;

        /// <summary>The host's part: a finger moving a joystick or touch pad.</summary>
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
    }

    public class SimpleJoystick : MonoBehaviour
    {
        public string HorizontalAxisName = "Horizontal";
        public string VerticalAxisName = "Vertical";

        /// <summary>The finger lifts: the stick returns to the middle.</summary>
        public void OnPointerUp()
        {
            CnInputManager.SetAxis(HorizontalAxisName, 0f);
            CnInputManager.SetAxis(VerticalAxisName, 0f);
        }
    }
}
