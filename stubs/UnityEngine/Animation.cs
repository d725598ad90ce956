// Stand-in of the Unity engine (UnityEngine): animation and sound hold what is set and play nothing.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour, IEnumerable
    {
        List<AnimationState> m_States = new List<AnimationState>();

        // A state asked for by name comes into being with a clip of that name.
        public AnimationState this[string name]
        {
            get
            {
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
            return m_States.ToArray().GetEnumerator();
        }

        public int GetClipCount()
        {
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

        public void Sample()
        {
        }
    }

    // Clips are one second long here: normalizedTime is the time.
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
            get { return 1f; }
        }

        public float normalizedTime
        {
            get { return time; }
            set { time = value; }
        }
    }

    public class AnimationClip : Object
    {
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
