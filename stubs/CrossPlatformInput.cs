// Stand-in for the Standard Assets cross-platform input: named virtual axes set by on-screen controls.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        // 0 until the axis is set.
        public static float GetAxis(string name)
        {
            float value;
            axes.TryGetValue(name, out value);
            return value;
        }

        public static void SetAxisValue(string name, float value)
        {
            axes[name] = value;
        }
    }

    // A scrollbar (the throttle lever) driving an axis: 0..1 maps to -1..1, so 0.5 is neutral.
    public class InputAxisScrollbar : MonoBehaviour
    {
        public string axis = "Vertical";

        public void HandleInput(float value)
        {
            CrossPlatformInputManager.SetAxisValue(axis, value * 2 - 1);
        }
    }
}
