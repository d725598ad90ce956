// Stand-in of the Java platform plugin (SSGamePlugin): UnityPlayer.UnitySendMessage as the plugin calls it, a message
// with a text to a game object by name, delivered by the main loop after the call that caused it (the next Update, or
// the first after a delay that stands for a round trip to a store).
using System.Collections.Generic;
using UnityEngine;

namespace SSGamePlugin
{
    internal sealed class UnityMessages : MonoBehaviour
    {
        const string CarrierName = "UnitySendMessage";

        class Message
        {
            internal string m_Object;
            internal string m_Method;
            internal string m_Text;
            internal float m_Due;
        }

        static List<Message> s_Queue = new List<Message>();

        internal static void Send(string objectName, string method, string text)
        {
            Send(objectName, method, text, 0f);
        }

        internal static void Send(string objectName, string method, string text, float delay)
        {
            Message m = new Message();
            m.m_Object = objectName;
            m.m_Method = method;
            m.m_Text = text;
            m.m_Due = Time.realtimeSinceStartup + delay;
            s_Queue.Add(m);
            if (GameObject.Find(CarrierName) == null)
            {
                GameObject carrier = new GameObject(CarrierName);
                carrier.AddComponent<UnityMessages>();
                DontDestroyOnLoad(carrier);
            }
        }

        internal static void Clear()
        {
            s_Queue.Clear();
        }

        void Update()
        {
            List<Message> due = s_Queue.FindAll(delegate(Message m) { return m.m_Due <= Time.realtimeSinceStartup; });
            s_Queue.RemoveAll(delegate(Message m) { return due.Contains(m); });
            foreach (Message m in due)
            {
                GameObject target = GameObject.Find(m.m_Object);
                if (target == null)
                    Debug.LogError("UnitySendMessage: object " + m.m_Object + " not found");
                else
                    target.SendMessage(m.m_Method, m.m_Text, SendMessageOptions.RequireReceiver);
            }
        }
    }
}
