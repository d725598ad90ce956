// Stand-in of the Unity engine (UnityEngine): scripts, with coroutines and delayed calls (run by PlayerLoop).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_Awoken;
        [NonSerialized] internal bool m_Started;
        [NonSerialized] internal bool m_OnEnableCalled;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine);
            PlayerLoop.s_Coroutines.Add(c);
            c.Step();
            return c;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Lifecycle.FindMessage(GetType(), methodName, value);
            // A name that matches no method leaves m null, so this line throws a
            // NullReferenceException in this stub, while Unity logs an error that the coroutine
            // couldn't be started and does not throw.
            object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
            return StartCoroutine((IEnumerator)m.Invoke(this, args));
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in PlayerLoop.s_Coroutines)
                if (c.m_Owner == this)
                    c.m_Done = true;
        }

        public void Invoke(string methodName, float time)
        {
            PlayerLoop.s_Invokes.Add(new PlayerLoop.DelayedCall(this, methodName, Time.time + time, -1f));
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            PlayerLoop.s_Invokes.Add(new PlayerLoop.DelayedCall(this, methodName, Time.time + time, repeatRate));
        }

        public void CancelInvoke()
        {
            PlayerLoop.s_Invokes.RemoveAll(delegate(PlayerLoop.DelayedCall d) { return d.m_Owner == this; });
        }

        public void CancelInvoke(string methodName)
        {
            PlayerLoop.s_Invokes.RemoveAll(delegate(PlayerLoop.DelayedCall d) { return d.m_Owner == this && d.m_Method == methodName; });
        }

    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    // What a loading call returns: a coroutine that yields it waits until it is done.
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_IsDone;
    }

    public sealed class Coroutine : YieldInstruction
    {
        enum Wait { NextFrame, Seconds, EndOfFrame, Child, Async }

        internal MonoBehaviour m_Owner;
        internal bool m_Done;
        readonly IEnumerator m_Routine;
        Wait m_Wait;
        int m_Frame;
        float m_Until;
        Coroutine m_Child;
        Coroutine m_Parent;
        AsyncOperation m_Async;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Routine = routine;
        }

        // Whether it may go on in this phase of the frame (endOfFrame: after LateUpdate).
        internal bool Ready(bool endOfFrame)
        {
            switch (m_Wait)
            {
                case Wait.NextFrame: return !endOfFrame && Time.frameCount > m_Frame;
                case Wait.Seconds: return !endOfFrame && Time.time >= m_Until;
                case Wait.EndOfFrame: return endOfFrame;
                case Wait.Child: return !endOfFrame && m_Child.m_Done;
                default: return !endOfFrame && m_Async.m_IsDone;
            }
        }

        internal void Step()
        {
            if (m_Done)
                return;
            if (!m_Owner || !m_Owner.gameObject.activeInHierarchy)
            {
                m_Done = true;
                return;
            }
            object current;
            try
            {
                if (!m_Routine.MoveNext())
                {
                    m_Done = true;
                    // the coroutine that waits for this one goes on at once
                    if (m_Parent != null && !m_Parent.m_Done && m_Parent.m_Child == this)
                        m_Parent.Step();
                    return;
                }
                current = m_Routine.Current;
            }
            catch (Exception e)
            {
                m_Done = true;
                Debug.LogException(e);
                return;
            }
            m_Wait = Wait.NextFrame;
            m_Frame = Time.frameCount;
            if (current is WaitForSeconds)
            {
                m_Wait = Wait.Seconds;
                m_Until = Time.time + ((WaitForSeconds)current).m_Seconds;
            }
            else if (current is WaitForEndOfFrame)
                m_Wait = Wait.EndOfFrame;
            else if (current is AsyncOperation)
            {
                m_Wait = Wait.Async;
                m_Async = (AsyncOperation)current;
            }
            else if (current is IEnumerator)
                current = m_Owner.StartCoroutine((IEnumerator)current);
            if (current is Coroutine)
            {
                m_Wait = Wait.Child;
                m_Child = (Coroutine)current;
                m_Child.m_Parent = this;
            }
        }
    }

    // Finds the scripts' messages by name (any access, as Unity does) and calls them at the right moments.
    internal static class Lifecycle
    {
        static Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();

        internal static MethodInfo FindMessage(Type type, string name, object arg)
        {
            string key = type.AssemblyQualifiedName + ":" + name + ":" + (arg == null ? "" : arg.GetType().FullName);
            MethodInfo found;
            if (s_Methods.TryGetValue(key, out found))
                return found;
            MethodInfo none = null, one = null;
            for (Type t = type; t != null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name)
                        continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0 && none == null)
                        none = m;
                    else if (ps.Length == 1 && one == null && (arg == null || ps[0].ParameterType.IsInstanceOfType(arg)))
                        one = m;
                }
            // with an argument the method taking it comes first, without one the method taking none
            found = arg != null ? one ?? none : none ?? one;
            s_Methods[key] = found;
            return found;
        }

        internal static object Call(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                object result = m.Invoke(mb, args);
                if (result is IEnumerator && mb && mb.gameObject.activeInHierarchy)
                    mb.StartCoroutine((IEnumerator)result);
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static void Send(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMessage(mb.GetType(), name, null);
            if (m != null && m.GetParameters().Length == 0)
                Call(mb, m, null);
        }

        // A component was added to a scene object.
        internal static void Added(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null)
                return;
            PlayerLoop.s_Behaviours.Add(mb);
            if (mb.gameObject.activeInHierarchy)
                Activate(mb);
        }

        static void Activate(MonoBehaviour mb)
        {
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabled && !mb.m_OnEnableCalled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.m_OnEnableCalled = true;
                Send(mb, "OnEnable");
            }
        }

        static void Deactivate(MonoBehaviour mb)
        {
            mb.StopAllCoroutines();
            if (mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = false;
                Send(mb, "OnDisable");
            }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.m_GameObject.m_IsAsset || !mb.m_Awoken || !mb.gameObject.activeInHierarchy)
                return;
            if (mb.enabled && !mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = true;
                Send(mb, "OnEnable");
            }
            else if (!mb.enabled && mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = false;
                Send(mb, "OnDisable");
            }
        }

        // Runs a change of active flags or parents under top, then wakes or puts to sleep each object whose state changed.
        internal static void ChangeActivity(GameObject top, Action change)
        {
            List<GameObject> objects = top.Subtree();
            bool[] before = new bool[objects.Count];
            for (int i = 0; i < objects.Count; i++)
                before[i] = objects[i].activeInHierarchy;
            change();
            for (int i = 0; i < objects.Count; i++)
            {
                GameObject go = objects[i];
                if (go.m_IsAsset || go.m_Destroyed || go.activeInHierarchy == before[i])
                    continue;
                bool now = go.activeInHierarchy;
                foreach (Component c in go.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb.m_Destroyed)
                        continue;
                    if (now)
                        Activate(mb);
                    else
                        Deactivate(mb);
                }
            }
        }

        // Brings a built tree (a clone or a scene's root) into the scene: registers it and wakes what is active.
        internal static void Adopt(GameObject root)
        {
            List<GameObject> objects = root.Subtree();
            foreach (GameObject go in objects)
            {
                go.m_IsAsset = false;
                Scene.Add(go);
                foreach (Component c in go.m_Components)
                    if (c is MonoBehaviour)
                        PlayerLoop.s_Behaviours.Add((MonoBehaviour)c);
            }
            foreach (GameObject go in objects)
                if (!go.m_Destroyed && go.activeInHierarchy)
                    foreach (Component c in go.m_Components.ToArray())
                        if (c is MonoBehaviour && !c.m_Destroyed)
                            Activate((MonoBehaviour)c);
        }

        // A component goes away: OnDisable and OnDestroy as the script saw it live.
        internal static void Destroyed(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.m_Destroyed)
                return;
            Deactivate(mb);
            mb.CancelInvoke();
            if (mb.m_Awoken)
                Send(mb, "OnDestroy");
            PlayerLoop.s_Behaviours.Remove(mb);
        }
    }
}
