// Stand-in for Unity's Input (UnityEngine.Input, KeyCode): reads what the host holds for the frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None, Space, LeftArrow, RightArrow, F12 }

    public static class Input
    {
        internal static HashSet<string> s_Next = new HashSet<string>(), s_Held = new HashSet<string>(), s_Before = new HashSet<string>();

        internal static void BeginFrame()
        {
            s_Before = s_Held;
            s_Held = new HashSet<string>(s_Next);
        }

        internal static bool Held(string name) => s_Held.Contains(name);
        internal static bool Down(string name) => s_Held.Contains(name) && !s_Before.Contains(name);
        internal static bool Up(string name) => !s_Held.Contains(name) && s_Before.Contains(name);

        public static bool GetButton(string buttonName) => Held(buttonName);
        public static bool GetButtonDown(string buttonName) => Down(buttonName);
        public static bool GetButtonUp(string buttonName) => Up(buttonName);
        public static bool GetKey(KeyCode key) => Held(key.ToString());
        public static bool GetKeyDown(KeyCode key) => Down(key.ToString());
        public static bool GetKeyUp(KeyCode key) => Up(key.ToString());
        public static bool GetMouseButton(int button) => Held("Mouse" + button);

        /// <summary>
        /// Only the Horizontal axis is read here, and only from the arrow keys, while any other
        /// name gives 0; Unity reads every axis set up in the Input Manager and throws for a name
        /// that is not set up.
        /// </summary>
        public static float GetAxisRaw(string axisName)
            => axisName == "Horizontal" ? (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0) : 0;
    }
}
