// Stand-in of the Unity engine (UnityEngine): sound holds what is set and plays nothing; animation plays only the
// clips that carry keys or events (a .anim file of "length", "key" and "event" lines, see AnimationClip): each frame,
// between Update and LateUpdate, an enabled state of such a clip advances by its speed, the weighted keys set the
// object's local position and rotation, and its events are sent to the object's scripts. Other clips hold what is set.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public class Animation : Behaviour, IEnumerable
    {
        // the clips as the prefab lists them (a state each, by the clip's name)
        [SerializeField] AnimationClip[] m_Animations;
        // each copy makes its own states from the clips
        [NonSerialized] List<AnimationState> m_States = new List<AnimationState>();
        // the animations that hold a clip with keys or events
        static List<Animation> s_Playing = new List<Animation>();

        void MakeStates()
        {
            if (m_Animations == null)
                return;
            foreach (AnimationClip clip in m_Animations)
                if (clip != null && GetClip(clip.name) == null)
                    AddClip(clip, clip.name);
        }

        // A state asked for by name comes into being with a clip of that name.
        public AnimationState this[string name]
        {
            get
            {
                MakeStates();
                foreach (AnimationState s in m_States)
                    if (s.m_Name == name)
                        return s;
                AnimationClip clip = new AnimationClip();
                clip.name = name;
                AddClip(clip, name);
                return m_States[m_States.Count - 1];
            }
        }

        public IEnumerator GetEnumerator()
        {
            MakeStates();
            return m_States.ToArray().GetEnumerator();
        }

        public int GetClipCount()
        {
            MakeStates();
            return m_States.Count;
        }

        public AnimationClip GetClip(string name)
        {
            foreach (AnimationState s in m_States)
                if (s.m_Name == name)
                    return s.clip;
            return null;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            AnimationState state = new AnimationState();
            state.clip = clip;
            state.m_Name = newName;
            m_States.Add(state);
            if (clip.Plays && !s_Playing.Contains(this))
                s_Playing.Add(this);
        }

        public bool Play()
        {
            if (m_States.Count == 0)
                return false;
            return Play(m_States[0].m_Name);
        }

        public bool Play(string animation)
        {
            foreach (AnimationState s in m_States)
                s.enabled = false;
            AnimationState state = this[animation];
            state.enabled = true;
            state.weight = 1f;
            state.time = 0f;
            return true;
        }

        public void Blend(string animation, float targetWeight)
        {
            AnimationState state = this[animation];
            state.enabled = true;
            state.weight = targetWeight;
        }

        public void Stop()
        {
            foreach (AnimationState s in m_States)
                s.enabled = false;
        }

        public void Stop(string name)
        {
            this[name].enabled = false;
        }

        // Sets the object's pose from the enabled states at their times.
        public void Sample()
        {
            Vector3 position = Vector3.zero;
            Vector3 euler = Vector3.zero;
            float total = 0f;
            foreach (AnimationState s in m_States)
            {
                if (!s.enabled || s.weight <= 0f || s.clip.m_Keys.Count == 0)
                    continue;
                Vector3 p, e;
                s.clip.Evaluate(Mathf.Clamp(s.time, 0f, s.clip.length), out p, out e);
                position += p * s.weight;
                euler += e * s.weight;
                total += s.weight;
            }
            if (total <= 0f)
                return;
            transform.localPosition = position / total;
            transform.localEulerAngles = euler / total;
        }

        // One frame of the animations that play (the player loop calls it between Update and LateUpdate): the enabled
        // states advance, the pose is set, the events passed are sent; a state at its clip's end stops.
        internal static void Step(float deltaTime)
        {
            foreach (Animation a in s_Playing.ToArray())
            {
                if (!a)
                {
                    s_Playing.Remove(a);
                    continue;
                }
                if (!a.enabled || !a.gameObject.activeInHierarchy)
                    continue;
                List<KeyValuePair<AnimationState, float>> passed = new List<KeyValuePair<AnimationState, float>>();
                foreach (AnimationState s in a.m_States)
                {
                    if (!s.enabled || !s.clip.Plays)
                        continue;
                    passed.Add(new KeyValuePair<AnimationState, float>(s, s.time));
                    s.time += deltaTime * s.speed;
                }
                if (passed.Count == 0)
                    continue;
                a.Sample();
                foreach (KeyValuePair<AnimationState, float> p in passed)
                {
                    AnimationState s = p.Key;
                    foreach (KeyValuePair<float, string> e in s.clip.m_Events)
                        if (e.Key > p.Value && e.Key <= s.time && a && a.gameObject.activeInHierarchy)
                            a.gameObject.SendMessage(e.Value);
                    if (s.enabled && s.time >= s.clip.length)
                    {
                        s.enabled = false;
                        s.time = 0f;
                    }
                }
            }
        }

        internal static void Reset()
        {
            s_Playing.Clear();
        }
    }

    // A clip without keys or events is a second long (normalizedTime is the time) and plays nothing.
    public class AnimationState
    {
        internal string m_Name;
        public bool enabled;
        public float weight;
        public float speed = 1f;
        public float time;
        public AnimationClip clip;

        public float length
        {
            get { return clip != null && clip.Plays ? clip.length : 1f; }
        }

        public float normalizedTime
        {
            get { return time / length; }
            set { time = value * length; }
        }
    }

    // A clip's file: "length <seconds>", "key <time> <x> <y> <z> <euler x> <euler y> <euler z>" (the local position and
    // rotation at that time, linear between keys), "event <time> <method>"; other lines are a placeholder's text.
    public class AnimationClip : Object
    {
        float m_Length = 1f;
        internal List<float[]> m_Keys = new List<float[]>();
        internal List<KeyValuePair<float, string>> m_Events = new List<KeyValuePair<float, string>>();

        public float length
        {
            get { return m_Length; }
        }

        internal bool Plays
        {
            get { return m_Keys.Count > 0 || m_Events.Count > 0; }
        }

        internal static AnimationClip Read(string text)
        {
            AnimationClip clip = new AnimationClip();
            foreach (string line in text.Split('\n'))
            {
                string[] words = line.Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 2 && words[0] == "length")
                    clip.m_Length = float.Parse(words[1], CultureInfo.InvariantCulture);
                else if (words.Length == 8 && words[0] == "key")
                {
                    float[] key = new float[7];
                    for (int i = 0; i < 7; i++)
                        key[i] = float.Parse(words[i + 1], CultureInfo.InvariantCulture);
                    clip.m_Keys.Add(key);
                }
                else if (words.Length == 3 && words[0] == "event")
                    clip.m_Events.Add(new KeyValuePair<float, string>(float.Parse(words[1], CultureInfo.InvariantCulture), words[2]));
            }
            return clip;
        }

        internal void Evaluate(float time, out Vector3 position, out Vector3 euler)
        {
            int next = 0;
            while (next < m_Keys.Count - 1 && m_Keys[next][0] < time)
                next++;
            float[] b = m_Keys[next];
            float[] a = next > 0 ? m_Keys[next - 1] : b;
            float t = b[0] > a[0] ? Mathf.Clamp01((time - a[0]) / (b[0] - a[0])) : 1f;
            position = Vector3.Lerp(new Vector3(a[1], a[2], a[3]), new Vector3(b[1], b[2], b[3]), t);
            euler = Vector3.Lerp(new Vector3(a[4], a[5], a[6]), new Vector3(b[4], b[5], b[6]), t);
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;
        public float volume = 1f;
        public float pitch = 1f;
        bool m_Playing;

        // Clips have no length here: only a looping one goes on playing.
        public bool isPlaying
        {
            get { return m_Playing && loop; }
        }

        public void Play()
        {
            m_Playing = clip != null;
        }

        public void Stop()
        {
            m_Playing = false;
        }
    }

    public class ParticleSystem : Component
    {
        public bool playOnAwake = true;
        public bool loop = true;
        bool m_Playing;

        // Clips have no length here: only a looping one goes on playing.
        public bool isPlaying
        {
            get { return m_Playing && loop; }
        }

        public void Play()
        {
            m_Playing = true;
        }

        public void Stop()
        {
            m_Playing = false;
        }
    }
}
