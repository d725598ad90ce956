// Stand-in of the Unity engine (UnityEngine): Instantiate's deep copy, and type lookup by name for views and AddComponent.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        // Copies the game object (of a component too) with its children and components; serialized fields
        // are copied and references inside the copied tree point at the copies. The copy is a new root.
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            // Unity can copy any Object, such as a material; here anything but a game object or a
            // component throws.
            if (!(original is GameObject) && !(original is Component))
                throw new ArgumentException("Instantiate: cannot copy " + original);
            GameObject source = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(new ReferenceComparer());
            GameObject copy = CopyTree(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component)
                    CopyFields(pair.Key, pair.Value, map);
            copy.name = source.name + "(Clone)";
            if (position.HasValue)
            {
                copy.transform.localPosition = position.Value;
                copy.transform.localRotation = rotation.Value;
            }
            else
            {
                copy.transform.localPosition = source.transform.position;
                copy.transform.localRotation = source.transform.rotation;
            }
            Lifecycle.Adopt(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, true);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.m_ActiveSelf = source.m_ActiveSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.SetParentRaw(parent);
            foreach (Component c in source.m_Components)
            {
                if (c is Transform)
                    continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.m_GameObject = copy;
                copy.m_Components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.m_Children)
                CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        // The fields Unity keeps in a copy: the engine's own state, and the scripts' public or [SerializeField] fields
        // of a serializable type. The rest keeps what the constructor gave it.
        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in Serialized(t))
                    f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static Dictionary<Type, List<FieldInfo>> s_Fields = new Dictionary<Type, List<FieldInfo>>();

        internal static List<FieldInfo> Serialized(Type t)
        {
            List<FieldInfo> list;
            if (s_Fields.TryGetValue(t, out list))
                return list;
            list = new List<FieldInfo>();
            bool engine = t.Assembly == typeof(Object).Assembly;
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly && !engine)
                    continue;
                if (engine || (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType))
                    list.Add(f);
            }
            s_Fields[t] = list;
            return list;
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
                return true;
            if (t.IsArray)
                return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return Serializable(t.GetGenericArguments()[0]);
            if (t.Assembly == typeof(Object).Assembly)
                return true;
            return !t.IsAbstract && !t.IsInterface && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            // A null stays null in the copy, while Unity's serializer fills a null field of a
            // serializable class with a new instance.
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
                return value;
            Object o = value as Object;
            if (o != null)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : value;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            IList list = value as IList;
            if (list != null)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(Remap(item, map));
                return copy;
            }
            Type type = value.GetType();
            if (type.IsValueType || type.Assembly == typeof(Object).Assembly)
                return value;
            // Every field of a nested object is copied, serialized or not, and no constructor
            // runs; Unity builds a new instance and fills only its serialized fields.
            object clone = RuntimeHelpers.GetUninitializedObject(type);
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(clone, Remap(f.GetValue(value), map));
            return clone;
        }

        class ReferenceComparer : IEqualityComparer<Object>
        {
            public bool Equals(Object x, Object y)
            {
                return ReferenceEquals(x, y);
            }

            public int GetHashCode(Object o)
            {
                return RuntimeHelpers.GetHashCode(o);
            }
        }
    }

    // Finds a type by its name in the game's assemblies (Assembly-CSharp, NGUI, UnityEngine and the others loaded).
    internal static class TypeNames
    {
        static Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        internal static Type Resolve(string name)
        {
            Type found;
            if (s_Types.TryGetValue(name, out found))
                return found;
            foreach (string assembly in new string[] { "Assembly-CSharp", "NGUI" })
            {
                try { Assembly.Load(assembly); }
                catch (Exception) { }
            }
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                found = a.GetType(name, false) ?? a.GetType("UnityEngine." + name, false);
                if (found != null)
                    break;
            }
            if (found == null)
                throw new ArgumentException("No type named '" + name + "' in the loaded assemblies");
            s_Types[name] = found;
            return found;
        }
    }
}
