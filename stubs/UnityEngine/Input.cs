// Stand-in for UnityEngine.Input: values that the host sets (keys, mouse, tilt), as a device's
// touch screen and sensors would.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, UpArrow, DownArrow, RightArrow, LeftArrow,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly bool[] buttons = new bool[3];
        static readonly bool[] buttonsDown = new bool[3];
        static readonly bool[] buttonsUp = new bool[3];

        public static Vector3 acceleration = new Vector3(0f, -1f, 0f);
        public static Vector3 mousePosition;

        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetKey(string name) { return keys.Contains(ParseKey(name)); }
        public static bool GetMouseButton(int button) { return buttons[button]; }
        public static bool GetMouseButtonDown(int button) { return buttonsDown[button]; }
        public static bool GetMouseButtonUp(int button) { return buttonsUp[button]; }

        static KeyCode ParseKey(string name)
        {
            switch (name)
            {
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "space": return KeyCode.Space;
            }
            // An unknown key name becomes KeyCode.None here instead of failing as in Unity, which
            // throws an ArgumentException; so SetKey with an unknown name holds None down, and
            // GetKey then reports every unknown name as pressed.
            return System.Enum.TryParse(name, true, out KeyCode k) ? k : KeyCode.None;
        }

        /// Host side: holds a key down or lets it go.
        public static void SetKey(string name, bool down)
        {
            if (down) keys.Add(ParseKey(name)); else keys.Remove(ParseKey(name));
        }

        /// Host side: presses or releases a mouse button (a touch); Down and Up hold for one frame.
        public static void SetMouseButton(int button, bool down)
        {
            if (down && !buttons[button]) buttonsDown[button] = true;
            if (!down && buttons[button]) buttonsUp[button] = true;
            buttons[button] = down;
        }


        internal static void Reset()
        {
            keys.Clear();
            for (int i = 0; i < 3; i++) buttons[i] = false;
            EndFrame();
        }

        internal static void EndFrame()
        {
            for (int i = 0; i < 3; i++) buttonsDown[i] = buttonsUp[i] = false;
        }
    }
}
