// Stand-in for the Unity engine (not the engine itself): input, set by the host for each frame.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Holds only some of Unity's key codes, numbered in order from None at zero, so their integer
    /// values differ from Unity's, where A is 97.
    /// </summary>
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Delete, End, Home, UpArrow, DownArrow, RightArrow, LeftArrow,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static Dictionary<string, float> axes = new Dictionary<string, float>();
        static bool mouseHeld;
        internal static bool mouseDown, mouseUp;

        static Vector3 mouse;

        // Screen pixels, z 0; set by the host.
        public static Vector3 mousePosition
        {
            get { return mouse; }
            set { mouse = new Vector3(value.x, value.y, 0); }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        // Any key or mouse button went down this frame.
        public static bool anyKeyDown
        {
            get { return down.Count > 0 || mouseDown; }
        }

        public static bool GetMouseButtonDown(int button)
        {
            // Only button 0 is tracked here; Unity also reports buttons 1 and 2, which always give
            // false in this stub.
            return button == 0 && mouseDown;
        }

        public static float GetAxis(string axisName)
        {
            return axes.TryGetValue(axisName, out float v) ? v : 0;
        }

        // Host: a key goes down (it counts as down for the next frame) and is held until released.
        public static void PressKey(KeyCode key)
        {
            if (held.Add(key))
            {
                down.Add(key);
            }
        }

        public static void ReleaseKey(KeyCode key)
        {
            held.Remove(key);
        }

        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        public static void PressMouse()
        {
            if (!mouseHeld)
            {
                mouseHeld = mouseDown = true;
            }
        }

        public static void ReleaseMouse()
        {
            if (mouseHeld)
            {
                mouseHeld = false;
                mouseUp = true;
            }
        }

        internal static void EndFrame()
        {
            down.Clear();
            mouseDown = mouseUp = false;
        }

        internal static void Clear()
        {
            EndFrame();
            held.Clear();
            axes.Clear();
            mouseHeld = false;
            mousePosition = new Vector3(0, 0, 0);
        }
    }
}
