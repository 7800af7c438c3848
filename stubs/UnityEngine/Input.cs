// A plain stand-in for the Unity engine: the input held in the current frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        R,
        Escape,
    }

    public static class Input
    {
        static HashSet<string> held = new HashSet<string>(), before = new HashSet<string>();
        static Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>Sets the buttons, keys and axes held in the next frame.</summary>
        public static void Hold(IEnumerable<string> buttons, Dictionary<string, float> axisValues)
        {
            before = held;
            held = new HashSet<string>(buttons);
            axes = axisValues;
        }

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
        public static bool GetButtonDown(string buttonName) => held.Contains(buttonName) && !before.Contains(buttonName);
        public static bool GetButtonUp(string buttonName) => !held.Contains(buttonName) && before.Contains(buttonName);
        public static bool GetKeyDown(KeyCode key) => GetButtonDown(key.ToString());
        public static bool anyKeyDown => held.Any(word => !before.Contains(word));
    }
}
