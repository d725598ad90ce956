/*
 * Runs delayed reflective method calls and IEnumerator coroutines on a private clock, sTime, which
 * advances only by the real-time deltas passed to Update while not paused. Init must be called
 * first with the current real time; otherwise the first Update adds everything since the last base
 * value. Invoke and StartCoroutine stamp each item with a due time on that clock. Update fires due
 * invokes and steps due coroutines, and Step sets each coroutine's next due time from what it
 * yields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// 按真实时间执行的延时调用和协程 (ssGame.Update 每帧传入 Time.realtimeSinceStartup)
/// 暂停时时间不走; 协程里 yield return 秒数 表示等待这么久, 其它值等到下一次 Update
/// </summary>
public static class CoroutineManager
{
    private class InvokeItem
    {
        public object target;
        public string method;
        public object[] args;
        public float time;
    }

    private class CoroutineItem
    {
        public IEnumerator routine;
        public string name;
        public float time;
    }

    private static List<InvokeItem> sInvokes = new List<InvokeItem>();
    private static List<CoroutineItem> sCoroutines = new List<CoroutineItem>();

    // 自 Init 以来不算暂停走过的时间
    private static float sTime = 0f;
    /// <summary>
    /// Paused frames still move this forward in Update, so the length of a pause is never added to
    /// sTime on resume.
    /// </summary>
    private static float sLastRealTime = 0f;
    private static bool sPaused = false;

    public static void Init(float realTime)
    {
        sLastRealTime = realTime;
    }

    public static void SetPause(bool bPause)
    {
        sPaused = bPause;
    }

    public static void Clear()
    {
        sInvokes.Clear();
        sCoroutines.Clear();
    }

    public static void Update(float realTime)
    {
        float delta = realTime - sLastRealTime;
        sLastRealTime = realTime;
        // A delta of zero or less is skipped, and since sLastRealTime has already moved, the next
        // frame measures from here.
        if (sPaused || delta <= 0f)
        {
            return;
        }
        sTime += delta;

        // The loop works on a snapshot, so callbacks may add or remove items. Remove returning
        // false means RemoveInvoke already took the item out earlier this frame, so it is not
        // called.
        foreach (InvokeItem item in sInvokes.ToArray())
        {
            if (item.time <= sTime && sInvokes.Remove(item))
            {
                Call(item);
            }
        }

        foreach (CoroutineItem item in sCoroutines.ToArray())
        {
            // Contains skips coroutines removed during this frame. A coroutine started during this
            // frame is not in the snapshot and waits for the next Update.
            if (item.time <= sTime && sCoroutines.Contains(item))
            {
                Step(item);
            }
        }
    }

    /// <summary>
    /// delay 秒后调用 target 的方法 (target 是 Type 时调用静态方法)
    /// </summary>
    public static void Invoke(object target, string method, float delay, params object[] args)
    {
        InvokeItem item = new InvokeItem();
        item.target = target;
        item.method = method;
        item.args = args;
        // Example: at sTime 10 with delay 2, the call is due once sTime reaches 12. A delay of 0
        // fires on the next running Update, not immediately.
        item.time = sTime + delay;
        sInvokes.Add(item);
    }

    public static void RemoveInvoke(object target, string method)
    {
        sInvokes.RemoveAll(delegate(InvokeItem item) { return item.target == target && item.method == method; });
    }

    public static void StartCoroutine(IEnumerator routine, string name = null)
    {
        CoroutineItem item = new CoroutineItem();
        item.routine = routine;
        item.name = name;
        item.time = sTime;
        sCoroutines.Add(item);
        // The first step runs at once, up to the routine's first yield.
        Step(item);
    }

    public static void RemoveCoroutine(string name)
    {
        sCoroutines.RemoveAll(delegate(CoroutineItem item) { return item.name == name; });
    }

    private static void Call(InvokeItem item)
    {
        UnityEngine.Object unityObject = item.target as UnityEngine.Object;
        // A destroyed Unity object compares as false through its overloaded operator, so the call
        // is dropped silently.
        if (item.target is UnityEngine.Object && !unityObject)
        {
            // 对象已经销毁
            return;
        }

        Type type = item.target as Type;
        object instance = item.target;
        BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic;
        if (type != null)
        {
            instance = null;
            flags |= BindingFlags.Static;
        }
        else
        {
            type = item.target.GetType();
            flags |= BindingFlags.Instance | BindingFlags.Static;
        }

        int argCount = item.args == null ? 0 : item.args.Length;
        // Searches from the target's type up through its base types. The first method with a
        // matching name and parameter count wins; parameter types are not checked.
        for (Type t = type; t != null; t = t.BaseType)
        {
            foreach (MethodInfo m in t.GetMethods(flags | BindingFlags.DeclaredOnly))
            {
                if (m.Name == item.method && m.GetParameters().Length == argCount)
                {
                    m.Invoke(instance, argCount == 0 ? null : item.args);
                    return;
                }
            }
        }
        ssLogger.LogError("CoroutineManager: no method " + item.method + " in " + type.Name);
    }

    private static void Step(CoroutineItem item)
    {
        if (!item.routine.MoveNext())
        {
            sCoroutines.Remove(item);
            return;
        }

        object current = item.routine.Current;
        // Example: yield return 1.5f at sTime 4 resumes once sTime reaches 5.5. Yielding null or
        // any other object resumes on the next running Update.
        if (current is float)
        {
            item.time = sTime + (float)current;
        }
        else if (current is int)
        {
            item.time = sTime + (int)current;
        }
        else if (current is double)
        {
            item.time = sTime + (float)(double)current;
        }
        else
        {
            item.time = sTime;
        }
    }
}
