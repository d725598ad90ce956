// Stand-in of the Unity engine (UnityEngine): input, fed by the player (keys); no touch screen and no accelerometer here.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_Next = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_Released = new HashSet<KeyCode>();

        // The player holds (true) or lets go of (false) a key from the next frame on.
        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
                s_Next.Add(key);
            else
                s_Next.Remove(key);
        }

        internal static void BeginFrame()
        {
            s_Released = new HashSet<KeyCode>(s_Held);
            s_Released.ExceptWith(s_Next);
            s_Held = new HashSet<KeyCode>(s_Next);
        }

        public static bool GetKey(KeyCode key)
        {
            return s_Held.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return s_Released.Contains(key);
        }

        public static bool anyKey
        {
            get { return s_Held.Count > 0; }
        }

        public static int touchCount
        {
            get { return 0; }
        }

        public static Touch[] touches
        {
            get { return new Touch[0]; }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static Vector3 acceleration
        {
            get { return Vector3.zero; }
        }
    }

    /// <summary>
    /// In this stub these are plain writable fields, while Unity's Touch gives read-only properties
    /// and more of them, such as fingerId.
    /// </summary>
    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
        public Vector2 deltaPosition;
        public float deltaTime;
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    /// <summary>
    /// This stub has only six of Unity's key codes, at Unity's numbers, so no other key can be
    /// named.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        RightArrow = 275,
        LeftArrow = 276,
        H = 104,
        P = 112
    }
}
