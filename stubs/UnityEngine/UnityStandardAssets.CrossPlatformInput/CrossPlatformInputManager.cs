// Stand-in for UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager (standard-assets virtual joystick and buttons): a registry of named virtual axes and buttons.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, VirtualAxis> axes = new Dictionary<string, VirtualAxis>();
        static readonly Dictionary<string, VirtualButton> buttons = new Dictionary<string, VirtualButton>();

        /// <summary>Adds the axis; a name already taken keeps its first axis and logs an error.</summary>
        public static void RegisterVirtualAxis(VirtualAxis axis)
        {
            if (axes.ContainsKey(axis.name)) Debug.LogError("There is already a virtual axis named " + axis.name + " registered.");
            else axes.Add(axis.name, axis);
        }

        public static void RegisterVirtualButton(VirtualButton button)
        {
            if (buttons.ContainsKey(button.name)) Debug.LogError("There is already a virtual button named " + button.name + " registered.");
            else buttons.Add(button.name, button);
        }

        /// <summary>The registered axis, or null.</summary>
        public static VirtualAxis VirtualAxisReference(string name)
        {
            VirtualAxis a;
            return axes.TryGetValue(name, out a) ? a : null;
        }

        public static VirtualButton VirtualButtonReference(string name)
        {
            VirtualButton b;
            return buttons.TryGetValue(name, out b) ? b : null;
        }

        public class VirtualAxis
        {
            public string name { get; private set; }
            float value;

            public VirtualAxis(string name) { this.name = name; }

            public void Update(float value) { this.value = value; }

            public float GetValue { get { return value; } }
        }

        /// <summary>A button held between Pressed and Released; Down/Up are true in the frame of the change.</summary>
        public class VirtualButton
        {
            public string name { get; private set; }
            int pressedFrame = -5, releasedFrame = -5;
            bool pressed;

            public VirtualButton(string name) { this.name = name; }

            public void Pressed()
            {
                if (pressed) return;
                pressed = true;
                pressedFrame = Time.frameCount;
            }

            public void Released()
            {
                if (!pressed) return;
                pressed = false;
                releasedFrame = Time.frameCount;
            }

            public bool GetButton { get { return pressed; } }
            /// <summary>
            /// Here Down and Up are true in the same frame as Pressed or Released; in Standard
            /// Assets they are true in the frame after.
            /// </summary>
            public bool GetButtonDown { get { return pressedFrame == Time.frameCount; } }
            public bool GetButtonUp { get { return releasedFrame == Time.frameCount; } }
        }
    }
}
