// Stand-in of the Unity engine (UnityEngine): game objects, their components, activity, tags and messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> m_Components = new List<Component>();
        [NonSerialized] internal Transform m_Transform;
        [NonSerialized] internal bool m_ActiveSelf = true;
        // An asset (a loaded view or a clone under construction) is outside the scene: no lifecycle, not found.
        [NonSerialized] internal bool m_IsAsset;

        /// <summary>
        /// Any string is taken as a tag and any number as a layer here; Unity rejects a tag that is
        /// not defined and a layer outside 0 to 31.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            m_IsAsset = asset;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (!asset)
                Scene.Add(this);
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        internal bool activeInHierarchy
        {
            get
            {
                if (!m_ActiveSelf)
                    return false;
                Transform p = m_Transform.m_Parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        // Unity 4's obsolete `active`: reads whether the object is active in the hierarchy, sets its own flag.
        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
                return;
            Lifecycle.ChangeActivity(this, delegate { m_ActiveSelf = value; });
        }

        public void SetActiveRecursively(bool state)
        {
            List<GameObject> all = Subtree();
            Lifecycle.ChangeActivity(this, delegate
            {
                foreach (GameObject go in all)
                    go.m_ActiveSelf = state;
            });
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        // This object and every descendant, parents before children.
        internal List<GameObject> Subtree()
        {
            List<GameObject> list = new List<GameObject>();
            CollectSubtree(list);
            return list;
        }

        void CollectSubtree(List<GameObject> list)
        {
            list.Add(this);
            foreach (Transform child in m_Transform.m_Children.ToArray())
                child.gameObject.CollectSubtree(list);
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type componentType)
        {
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.m_Type) == null)
                    AddComponent(req.m_Type);
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            if (!m_IsAsset)
                Lifecycle.Added(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        internal Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (type.IsInstanceOfType(c))
                    return c;
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components)
                for (Type t = c.GetType(); t != null; t = t.BaseType)
                    if (t.Name == type)
                        return c;
            return null;
        }

        internal Component[] GetComponents(Type type)
        {
            List<Component> list = new List<Component>();
            foreach (Component c in m_Components)
                if (type.IsInstanceOfType(c))
                    list.Add(c);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return (T)(object)GetComponentInChildren(typeof(T));
        }

        internal Component GetComponentInChildren(Type type)
        {
            if (!activeInHierarchy)
                return null;
            Component c = GetComponent(type);
            if (c != null)
                return c;
            foreach (Transform child in m_Transform.m_Children)
            {
                c = child.gameObject.GetComponentInChildren(type);
                if (c != null)
                    return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> list = new List<T>();
            foreach (GameObject go in Subtree())
                if (go.activeInHierarchy)
                    foreach (Component c in go.GetComponents(typeof(T)))
                        list.Add((T)(object)c);
            return list.ToArray();
        }

        // ---- the components Unity 4 reaches by name ----

        public Animation animation
        {
            get { return GetComponent<Animation>(); }
        }

        public Camera camera
        {
            get { return GetComponent<Camera>(); }
        }

        public Collider collider
        {
            get { return GetComponent<Collider>(); }
        }

        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }

        public AudioSource audio
        {
            get { return GetComponent<AudioSource>(); }
        }

        public Rigidbody rigidbody
        {
            get { return GetComponent<Rigidbody>(); }
        }

        // ---- messages ----

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // Calls the method on every script of this (active) object; true if one had it. An effect's placeholder (its
        // Animation or ParticleSystem standing for the art's own player) answers Play.
        internal bool Deliver(string methodName, object value)
        {
            if (!activeInHierarchy || m_Destroyed)
                return false;
            bool received = false;
            foreach (Component c in m_Components.ToArray())
            {
                // Unity sends messages only to MonoBehaviour scripts, so there a "Play" message
                // never starts an Animation or ParticleSystem.
                if (methodName == "Play" && value == null && (c is Animation || c is ParticleSystem))
                {
                    if (c is Animation)
                        ((Animation)c).Play();
                    else
                        ((ParticleSystem)c).Play();
                    received = true;
                    continue;
                }
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed)
                    continue;
                MethodInfo m = Lifecycle.FindMessage(mb.GetType(), methodName, value);
                if (m == null)
                    continue;
                received = true;
                Lifecycle.Call(mb, m, m.GetParameters().Length == 0 ? null : new object[] { value });
            }
            return received;
        }

        // ---- finding ----

        // An active object by name, or by a path of names ("A/B": B under A; "/A/B": A a root).
        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject go in Scene.Objects())
            {
                if (!go.activeInHierarchy)
                    continue;
                Transform t = go.m_Transform;
                int i = parts.Length - 1;
                for (; i >= 0 && t != null && t.name == parts[i]; i--)
                    t = t.m_Parent;
                if (i < 0 && (t == null || !name.StartsWith("/")))
                    return go;
            }
            return null;
        }

        /// <summary>
        /// A tag that is not defined gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Scene.Objects())
                if (go.tag == tag && go.activeInHierarchy)
                    return go;
            return null;
        }

        internal override void DestroyNow()
        {
            if (m_Destroyed)
                return;
            Lifecycle.ChangeActivity(this, delegate { m_ActiveSelf = false; });
            List<GameObject> all = Subtree();
            foreach (GameObject go in all)
                foreach (Component c in go.m_Components.ToArray())
                    Lifecycle.Destroyed(c);
            m_Transform.SetParentRaw(null);
            foreach (GameObject go in all)
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components)
                    c.m_Destroyed = true;
                Scene.Remove(go);
            }
        }
    }

    // The objects of the running scene (and those kept across loads), in order of creation.
    internal static class Scene
    {
        static List<GameObject> s_Objects = new List<GameObject>();

        internal static void Add(GameObject go)
        {
            s_Objects.Add(go);
        }

        // By reference: a destroyed object compares equal to every other destroyed one.
        internal static void Remove(GameObject go)
        {
            s_Objects.RemoveAt(s_Objects.FindIndex(delegate(GameObject o) { return ReferenceEquals(o, go); }));
        }

        internal static GameObject[] Objects()
        {
            return s_Objects.ToArray();
        }

        // A restart: the old scene's objects are gone (a reference kept to one compares equal to null).
        internal static void Clear()
        {
            foreach (GameObject go in s_Objects)
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components)
                    c.m_Destroyed = true;
            }
            s_Objects.Clear();
        }
    }
}
