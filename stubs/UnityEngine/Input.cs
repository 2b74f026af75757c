// Stand-in for the Unity engine's input: key, mouse and touch state that host/ sets (down and up last one frame).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, LeftShift = 304, Mouse0 = 323, Mouse1, Mouse2
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly List<Touch> touchList = new List<Touch>();
        static bool frameHooked;

        public static Vector3 mousePosition;
        public static Touch[] touches { get { return touchList.ToArray(); } }
        public static int touchCount { get { return touchList.Count; } }
        public static Touch GetTouch(int index) { return touchList[index]; }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetMouseButton(int button) { return held.Contains(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return down.Contains(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return up.Contains(KeyCode.Mouse0 + button); }

        static void Hook()
        {
            if (frameHooked) return;
            frameHooked = true;
            bool fresh = true;
            // What was set before a frame lasts that frame; down/up and ended touches are cleared at the next one.
            Engine.FrameStart += () =>
            {
                if (fresh) { fresh = false; return; }
                down.Clear(); up.Clear();
                touchList.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
                for (int i = 0; i < touchList.Count; i++) { Touch t = touchList[i]; t.phase = TouchPhase.Stationary; touchList[i] = t; }
                fresh = false;
            };
        }

        /// <summary>host/ and tests: press or release a key (or mouse button as Mouse0..2).</summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            Hook();
            if (pressed) { if (held.Add(key)) down.Add(key); }
            else if (held.Remove(key)) up.Add(key);
        }
        /// <summary>host/ and tests: a touch at a screen position.</summary>
        public static void SetTouch(int fingerId, Vector2 position, TouchPhase phase)
        {
            Hook();
            int i = touchList.FindIndex(t => t.fingerId == fingerId);
            var touch = new Touch { fingerId = fingerId, position = position, phase = phase };
            if (i >= 0) { touch.deltaPosition = position - touchList[i].position; touchList[i] = touch; } else touchList.Add(touch);
        }
    }
}
