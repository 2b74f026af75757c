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
        static readonly HashSet<KeyCode> newDown = new HashSet<KeyCode>(), newUp = new HashSet<KeyCode>();
        static readonly List<Touch> touchList = new List<Touch>();
        static readonly HashSet<int> touched = new HashSet<int>();
        static bool frameHooked;

        public static Vector3 mousePosition;
        public static Touch[] touches { get { return touchList.ToArray(); } }
        public static int touchCount { get { return touchList.Count; } }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetMouseButton(int button) { return held.Contains(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return down.Contains(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return up.Contains(KeyCode.Mouse0 + button); }

        // What was set before a frame is seen during that frame: a key down or up, a touch's phase; at the next frame
        // ended touches are gone and the others stand still.
        static void NextFrame()
        {
            down.Clear(); up.Clear();
            down.UnionWith(newDown); up.UnionWith(newUp);
            newDown.Clear(); newUp.Clear();
            touchList.RemoveAll(t => !touched.Contains(t.fingerId) && (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled));
            for (int i = 0; i < touchList.Count; i++)
                if (!touched.Contains(touchList[i].fingerId)) { Touch t = touchList[i]; t.phase = TouchPhase.Stationary; t.deltaPosition = Vector2.zero; touchList[i] = t; }
            touched.Clear();
        }
        static void Hook()
        {
            if (!frameHooked) Engine.FrameStart += NextFrame;
            frameHooked = true;
        }

        /// <summary>host/ and tests: press or release a key (or mouse button as Mouse0..2).</summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            Hook();
            if (pressed) { if (held.Add(key)) newDown.Add(key); }
            else if (held.Remove(key)) newUp.Add(key);
        }
        /// <summary>host/ and tests: a touch at a screen position.</summary>
        public static void SetTouch(int fingerId, Vector2 position, TouchPhase phase)
        {
            Hook();
            touched.Add(fingerId);
            int i = touchList.FindIndex(t => t.fingerId == fingerId);
            var touch = new Touch { fingerId = fingerId, position = position, phase = phase };
            if (i >= 0) { touch.deltaPosition = position - touchList[i].position; touchList[i] = touch; } else touchList.Add(touch);
        }
    }
}
