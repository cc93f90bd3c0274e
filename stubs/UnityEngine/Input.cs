// Stand-in of the Unity engine: Input, Touch, TouchPhase and KeyCode. The host sets the state each frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
        A = 97,
        R = 114
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        // The pointer (left mouse button), the keys pressed this frame and the touches on the screen.
        internal static Vector3 pointerPosition;
        internal static bool pointerHeld;
        internal static bool pointerDownThisFrame;
        internal static bool pointerUpThisFrame;
        internal static readonly HashSet<KeyCode> keysDownThisFrame = new HashSet<KeyCode>();
        internal static readonly List<Touch> currentTouches = new List<Touch>();

        public static Vector3 mousePosition => pointerPosition;

        public static bool GetMouseButtonDown(int button) => button == 0 && pointerDownThisFrame;

        public static bool GetMouseButton(int button) => button == 0 && pointerHeld;

        public static bool GetMouseButtonUp(int button) => button == 0 && pointerUpThisFrame;

        public static bool GetKeyDown(KeyCode key) => keysDownThisFrame.Contains(key);

        public static int touchCount => currentTouches.Count;

        public static Touch GetTouch(int index) => currentTouches[index];

        /// <summary>Called by the engine after each frame: presses and releases last one frame.</summary>
        internal static void EndFrame()
        {
            pointerDownThisFrame = false;
            pointerUpThisFrame = false;
            keysDownThisFrame.Clear();
        }
    }
}
