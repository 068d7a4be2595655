// Stand-in for UnityEngine.Input (Unity engine): keys, mouse, touches and axes that the host feeds for a frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        static Touch[] s_Touches = new Touch[0];

        public static Vector3 mousePosition { get; set; }
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool touchSupported { get { return true; } }
        public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
        public static int touchCount { get { return s_Touches.Length; } }
        public static Touch GetTouch(int index) { return s_Touches[index]; }
        public static bool anyKey { get { return s_Held.Count > 0; } }
        public static bool anyKeyDown { get { return s_Down.Count > 0; } }

        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
        public static bool GetKey(string name) { return GetKey(Parse(name)); }
        public static bool GetKeyDown(string name) { return GetKeyDown(Parse(name)); }
        public static bool GetKeyUp(string name) { return GetKeyUp(Parse(name)); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
        /// <summary>
        /// An unset axis reads 0 here; Unity throws for an axis not set up in the Input Manager.
        /// </summary>
        public static float GetAxis(string axisName) { return s_Axes.TryGetValue(axisName, out float v) ? v : 0f; }
        /// <summary>
        /// GetAxis does no smoothing here, so both agree; Unity smooths GetAxis for keyboard input.
        /// </summary>
        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
        public static bool GetButton(string buttonName) { return GetAxis(buttonName) != 0f; }
        /// <summary>
        /// True while the value is nonzero here; Unity gives true only in the frame of the press.
        /// </summary>
        public static bool GetButtonDown(string buttonName) { return GetButton(buttonName); }
        /// <summary>
        /// Always false here; Unity returns true in the frame the button is released.
        /// </summary>
        public static bool GetButtonUp(string buttonName) { return false; }

        static KeyCode Parse(string name)
        {
            name = name.Trim();
            if (name.Length == 1 && char.IsDigit(name[0]))
                return KeyCode.Alpha0 + (name[0] - '0');
            if (name == "enter")
                return KeyCode.Return;
            return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
        }

        /// <summary>Host: the key goes down now and up at the end of the frame (one press).</summary>
        public static void PressKey(KeyCode key)
        {
            s_Held.Add(key);
            s_Down.Add(key);
            s_PressedThisFrame.Add(key);
        }
        static readonly HashSet<KeyCode> s_PressedThisFrame = new HashSet<KeyCode>();
        /// <summary>Host: this frame's touches.</summary>
        public static void SetTouches(params Touch[] t) { s_Touches = t ?? new Touch[0]; }
        /// <summary>Host: a virtual axis or button value.</summary>
        public static void SetAxis(string axisName, float value) { s_Axes[axisName] = value; }

        internal static void EndFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
            foreach (KeyCode k in s_PressedThisFrame)
            {
                s_Held.Remove(k);
                s_Up.Add(k);
            }
            s_PressedThisFrame.Clear();
        }
        internal static void Reset()
        {
            s_Held.Clear(); s_Down.Clear(); s_Up.Clear(); s_PressedThisFrame.Clear(); s_Axes.Clear();
            s_Touches = new Touch[0];
        }
    }
}
