// Stand-in of the Unity engine (UnityEngine): the log goes to standard output.
using System;

namespace UnityEngine
{
    public class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }
}
