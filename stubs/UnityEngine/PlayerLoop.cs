// Stand-in of the Unity engine (UnityEngine): the frame loop; RunFrame runs one frame of every active script.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Holds the frame loop's shared state in static lists that other engine classes fill
    /// (behaviours, coroutines, delayed calls, pending destructions, end-of-frame operations) and
    /// drains them in a fixed order each frame. The clock advances first and a requested level
    /// loads last, after due destructions, so a load asked for mid-frame happens at that frame's
    /// end, and a second request in the same frame replaces the first. The behaviour, delayed-call,
    /// coroutine and destruction passes iterate over a copy of their list, so scripts may add or
    /// remove entries while they run. Reset empties all of this between tests.
    /// </summary>
    public static class PlayerLoop
    {
        internal class DelayedCall
        {
            internal MonoBehaviour m_Owner;
            internal string m_Method;
            internal float m_Time;
            internal float m_Repeat;

            internal DelayedCall(MonoBehaviour owner, string method, float time, float repeat)
            {
                m_Owner = owner;
                m_Method = method;
                m_Time = time;
                m_Repeat = repeat;
            }
        }

        class PendingDestroy
        {
            internal Object m_Object;
            internal float m_Time;
        }

        internal static List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static List<DelayedCall> s_Invokes = new List<DelayedCall>();
        static List<PendingDestroy> s_Destroys = new List<PendingDestroy>();
        static List<AsyncOperation> s_EndOfFrameOps = new List<AsyncOperation>();
        static AsyncOperation s_LevelOp;
        static bool s_LevelAdditive;
        static int s_RequestedLevel = -1;

        // Names of the scenes in build order (index = level); set by the player.
        public static string[] SceneNames = new string[0];

        // Builds the root objects of the scene with that index (one of SceneNames); set by the player.
        public static Action<int> SceneBuilder;

        // Whether the code has called Application.Quit.
        public static bool QuitRequested
        {
            get { return Application.s_QuitRequested; }
        }

        // The level that the code has asked for and that is not loaded yet (-1: none).
        public static int RequestedLevel
        {
            get { return s_RequestedLevel; }
        }

        // Runs one frame: Start, Update, delayed calls, coroutines, animation, LateUpdate, culling (the renderers' visibility
        // messages), end of frame, destruction, level load.
        public static void RunFrame(float deltaTime)
        {
            Time.Advance(deltaTime);
            Input.BeginFrame();
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (Runs(mb) && !mb.m_Started)
                {
                    mb.m_Started = true;
                    Lifecycle.Send(mb, "Start");
                }
            Physics.Step();
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (Runs(mb) && mb.m_Started)
                    Lifecycle.Send(mb, "Update");
            RunInvokes();
            RunCoroutines(false);
            Animation.Step(Time.deltaTime);
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (Runs(mb) && mb.m_Started)
                    Lifecycle.Send(mb, "LateUpdate");
            Renderer.Cull();
            RunCoroutines(true);
            foreach (AsyncOperation op in s_EndOfFrameOps)
                op.m_IsDone = true;
            s_EndOfFrameOps.Clear();
            RunDestroys();
            LoadRequestedLevel();
        }

        static bool Runs(MonoBehaviour mb)
        {
            return !mb.m_Destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        static void RunInvokes()
        {
            foreach (DelayedCall d in s_Invokes.ToArray())
            {
                if (d.m_Time > Time.time || !s_Invokes.Contains(d))
                    continue;
                if (!d.m_Owner)
                {
                    s_Invokes.Remove(d);
                    continue;
                }
                if (d.m_Repeat > 0f)
                    d.m_Time += d.m_Repeat;
                else
                    s_Invokes.Remove(d);
                Lifecycle.Send(d.m_Owner, d.m_Method);
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
                if (!c.m_Done && c.Ready(endOfFrame))
                    c.Step();
            s_Coroutines.RemoveAll(delegate(Coroutine c) { return c.m_Done; });
        }

        static void RunDestroys()
        {
            foreach (PendingDestroy d in s_Destroys.ToArray())
            {
                if (d.m_Time > Time.time)
                    continue;
                s_Destroys.Remove(d);
                if (d.m_Object)
                    d.m_Object.DestroyNow();
            }
        }

        internal static void ScheduleDestroy(Object obj, float time)
        {
            PendingDestroy d = new PendingDestroy();
            d.m_Object = obj;
            d.m_Time = time;
            s_Destroys.Add(d);
        }

        // An operation that completes at the end of the current frame.
        internal static AsyncOperation EndOfFrameOperation()
        {
            AsyncOperation op = new AsyncOperation();
            s_EndOfFrameOps.Add(op);
            return op;
        }

        internal static AsyncOperation RequestLevel(int index, bool additive)
        {
            s_RequestedLevel = index;
            s_LevelAdditive = additive;
            s_LevelOp = new AsyncOperation();
            return s_LevelOp;
        }

        internal static int LevelIndex(string name)
        {
            int index = Array.IndexOf(SceneNames, name);
            if (index < 0)
                throw new ArgumentException("Level '" + name + "' is not in the player's scene list");
            return index;
        }

        static void LoadRequestedLevel()
        {
            // A level the player does not know stays requested: the player stops there.
            if (s_RequestedLevel < 0 || s_RequestedLevel >= SceneNames.Length || SceneBuilder == null)
                return;
            int index = s_RequestedLevel;
            if (!s_LevelAdditive)
            {
                foreach (GameObject go in Scene.Objects())
                    if (go && go.transform.parent == null && !go.m_DontDestroyOnLoad)
                        go.DestroyNow();
            }
            s_RequestedLevel = -1;
            SceneBuilder(index);
            s_LevelOp.m_IsDone = true;
            foreach (GameObject go in Scene.Objects())
                go.Deliver("OnLevelWasLoaded", index);
        }

        // Forgets the scene, the time, every pending call and the player preferences (between tests).
        public static void Reset()
        {
            Scene.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_Destroys.Clear();
            s_EndOfFrameOps.Clear();
            s_RequestedLevel = -1;
            Application.s_LogCallback = null;
            Application.s_QuitRequested = false;
            Time.Reset();
            PlayerPrefs.DeleteAll();
            Physics.Reset();
            Animation.Reset();
            Renderer.Reset();
        }
    }
}
