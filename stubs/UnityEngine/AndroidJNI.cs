// Stand-in of the Unity engine (UnityEngine): the Java bridge. No Java here: a call goes to the stand-in registered
// for the Java class it names (RegisterClass), else it gives back the default value. Handles stand for classes,
// methods, fields, strings and the objects that stand-ins give back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // A stand-in of one Java class: its static (instance null) and instance methods, and its fields.
    public interface IJavaClass
    {
        object Call(object instance, string method, string signature, object[] args);
        object GetField(object instance, string field, string signature);
    }

#pragma warning disable CS8981 // Unity's own name
    /// <summary>
    /// Only i and l are here, unlike Unity's jvalue, which also holds the other Java primitive
    /// kinds; Call hands every non-object argument over as i.
    /// </summary>
    public struct jvalue
    {
        public int i;
        public IntPtr l;
    }
#pragma warning restore CS8981

    public static class AndroidJNI
    {
        class Member
        {
            internal string m_Class;
            internal string m_Name;
            internal string m_Signature;
        }

        static Dictionary<string, IJavaClass> s_Classes = new Dictionary<string, IJavaClass>();
        static Dictionary<IntPtr, object> s_Handles = new Dictionary<IntPtr, object>();
        static long s_NextHandle = 1;

        public static void RegisterClass(string className, IJavaClass javaClass)
        {
            s_Classes[className] = javaClass;
        }

        static IntPtr NewHandle(object value)
        {
            if (value == null)
                return IntPtr.Zero;
            IntPtr h = new IntPtr(s_NextHandle++);
            s_Handles[h] = value;
            return h;
        }

        static object Resolve(IntPtr handle)
        {
            object value;
            return s_Handles.TryGetValue(handle, out value) ? value : null;
        }

        public static IntPtr FindClass(string name)
        {
            return NewHandle(name);
        }

        /// <summary>
        /// Unlike JNI, an ID is made for any class and name, found or not, and static method,
        /// instance method and field IDs are all made the same way; a missing one only shows when
        /// it is used.
        /// </summary>
        public static IntPtr GetStaticMethodID(IntPtr clazz, string name, string sig)
        {
            return GetMethodID(clazz, name, sig);
        }

        public static IntPtr GetMethodID(IntPtr clazz, string name, string sig)
        {
            Member m = new Member();
            m.m_Class = (string)Resolve(clazz);
            m.m_Name = name;
            m.m_Signature = sig;
            return NewHandle(m);
        }

        public static IntPtr GetFieldID(IntPtr clazz, string name, string sig)
        {
            return GetMethodID(clazz, name, sig);
        }

        public static IntPtr NewStringUTF(string bytes)
        {
            return NewHandle(bytes);
        }

        // Reads the arguments as the signature's parameter list says: objects (L…; or [) from l, the rest from i.
        static object Call(IntPtr obj, IntPtr methodID, jvalue[] args)
        {
            Member m = Resolve(methodID) as Member;
            IJavaClass target;
            if (m == null || m.m_Class == null || !s_Classes.TryGetValue(m.m_Class, out target))
                return null;
            List<object> values = new List<object>();
            string sig = m.m_Signature;
            for (int p = 1, n = 0; p < sig.Length && sig[p] != ')'; p++, n++)
            {
                int start = p;
                while (sig[p] == '[')
                    p++;
                if (sig[p] == 'L')
                    p = sig.IndexOf(';', p);
                bool isObject = sig[start] == '[' || sig[start] == 'L';
                values.Add(isObject ? Resolve(args[n].l) : (object)args[n].i);
            }
            return target.Call(Resolve(obj), m.m_Name, sig, values.ToArray());
        }

        static object Field(IntPtr obj, IntPtr fieldID)
        {
            Member m = Resolve(fieldID) as Member;
            IJavaClass target;
            if (m == null || m.m_Class == null || !s_Classes.TryGetValue(m.m_Class, out target))
                return null;
            return target.GetField(Resolve(obj), m.m_Name, m.m_Signature);
        }

        public static void CallStaticVoidMethod(IntPtr clazz, IntPtr methodID, jvalue[] args)
        {
            Call(IntPtr.Zero, methodID, args);
        }

        public static int CallStaticIntMethod(IntPtr clazz, IntPtr methodID, jvalue[] args)
        {
            return Convert.ToInt32(Call(IntPtr.Zero, methodID, args));
        }

        public static bool CallStaticBooleanMethod(IntPtr clazz, IntPtr methodID, jvalue[] args)
        {
            return Convert.ToBoolean(Call(IntPtr.Zero, methodID, args));
        }

        public static IntPtr CallStaticObjectMethod(IntPtr clazz, IntPtr methodID, jvalue[] args)
        {
            return NewHandle(Call(IntPtr.Zero, methodID, args));
        }

        public static void CallVoidMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
        {
            Call(obj, methodID, args);
        }

        public static int CallIntMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
        {
            return Convert.ToInt32(Call(obj, methodID, args));
        }

        public static double CallDoubleMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
        {
            return Convert.ToDouble(Call(obj, methodID, args));
        }

        public static IntPtr CallObjectMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
        {
            return NewHandle(Call(obj, methodID, args));
        }

        public static int GetIntField(IntPtr obj, IntPtr fieldID)
        {
            return Convert.ToInt32(Field(obj, fieldID));
        }

        public static string GetStringField(IntPtr obj, IntPtr fieldID)
        {
            return (string)Field(obj, fieldID);
        }
    }
}
