// Stand-in for the Unity engine: keyboard input from the state the host sets each frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Space, Comma, Period, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, D, G, H, S, W, UpArrow, DownArrow, RightArrow, LeftArrow
    }

    public static class Input
    {
        /// <summary>Keys held this frame and the frame before; Engine.Frame moves held to previous.</summary>
        public static HashSet<KeyCode> held = new HashSet<KeyCode>(), previous = new HashSet<KeyCode>();
        /// <summary>Axis name to the keys that give -1 and +1, as in the input settings.</summary>
        public static readonly Dictionary<string, (KeyCode negative, KeyCode positive)> axes = new Dictionary<string, (KeyCode, KeyCode)>();
        /// <summary>The characters typed this frame.</summary>
        public static string inputString = "";

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !previous.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && previous.Contains(key);
        public static float GetAxisRaw(string axisName) => (GetKey(axes[axisName].positive) ? 1 : 0) - (GetKey(axes[axisName].negative) ? 1 : 0);
    }
}
