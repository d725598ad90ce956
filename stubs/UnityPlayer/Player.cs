// Stand-in of the Unity player (a host): builds the scenes, runs the frames, follows a script of inputs.
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;

namespace UnityPlayer
{
    public static class Player
    {
        public const float FrameTime = 1f / 30f;

        // The scenes in build order. Only scene 0 so far: the scenes after it come with the issues that bring
        // their scripts in; a load of a later level stops the player.
        static readonly string[] Scenes = { "Entry_Clean" };

        // Scene 0 is the start: a root object holding the Entry_Clean behaviour.
        static void BuildScene(int index)
        {
            switch (index)
            {
                case 0:
                    new GameObject("Entry_Clean").AddComponent<Entry_Clean>();
                    break;
            }
        }

        public static void Start()
        {
            // The device's Java side: the game's platform plugin answers the AndroidJNI calls.
            SSGamePlugin.SSGamePluginManager.Register();
            PlayerLoop.SceneNames = Scenes;
            PlayerLoop.SceneBuilder = BuildScene;
            BuildScene(0);
        }

        // Why the player stops, or null while the game goes on.
        public static string Stopped
        {
            get
            {
                if (PlayerLoop.QuitRequested)
                    return "the game quit";
                if (PlayerLoop.RequestedLevel >= Scenes.Length)
                    return "the game asked for level " + PlayerLoop.RequestedLevel + "; the player knows scenes up to "
                        + (Scenes.Length - 1) + " (" + string.Join(", ", Scenes) + ") so far";
                return null;
            }
        }

        static void Frame(bool realTime)
        {
            DateTime start = DateTime.UtcNow;
            PlayerLoop.RunFrame(FrameTime);
            if (realTime)
            {
                TimeSpan left = TimeSpan.FromSeconds(FrameTime) - (DateTime.UtcNow - start);
                if (left > TimeSpan.Zero)
                    Thread.Sleep(left);
            }
        }

        static void Frames(int count, bool realTime)
        {
            for (int i = 0; i < count && Stopped == null; i++)
                Frame(realTime);
        }

        // Runs the script's lines, then frames until the player stops.
        //   wait <seconds>   frames <count>   tap <object name or path>   key <KeyCode>   labels   # comment
        public static void Run(TextReader script, bool realTime)
        {
            Frame(realTime);
            string line;
            while (Stopped == null && script != null && (line = script.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                Console.WriteLine("> " + line);
                int space = line.IndexOf(' ');
                string command = space < 0 ? line : line.Substring(0, space);
                string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
                switch (command)
                {
                    case "wait":
                        Frames((int)Math.Ceiling(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture) / FrameTime), realTime);
                        break;
                    case "frames":
                        Frames(int.Parse(arg), realTime);
                        break;
                    case "tap":
                        GameObject target = GameObject.Find(arg);
                        if (target == null)
                            Console.WriteLine("tap: no active object named " + arg);
                        else
                            target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                        Frame(realTime);
                        break;
                    case "key":
                        KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), arg);
                        Input.SetKey(key, true);
                        Frame(realTime);
                        Input.SetKey(key, false);
                        Frame(realTime);
                        break;
                    case "labels":
                        PrintLabels();
                        break;
                    default:
                        Console.WriteLine("unknown command: " + command);
                        break;
                }
            }
            while (Stopped == null)
                Frame(realTime);
            Console.WriteLine("player stopped: " + Stopped);
        }

        // The texts of the active UI labels (NGUI's UILabel), with their objects' paths.
        static void PrintLabels()
        {
            foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(Behaviour)))
            {
                Behaviour label = (Behaviour)o;
                if (label.GetType().Name != "UILabel" || !label.enabled)
                    continue;
                PropertyInfo text = label.GetType().GetProperty("text");
                Console.WriteLine("  " + PathOf(label.transform) + ": " + (text == null ? "" : text.GetValue(label, null)));
            }
        }

        static string PathOf(Transform t)
        {
            return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
        }
    }

    static class Program
    {
        // UnityPlayer [script]: the script comes from the file, else from standard input when it is redirected.
        static void Main(string[] args)
        {
            TextReader script = null;
            if (args.Length > 0)
                script = new StreamReader(args[0]);
            else if (Console.IsInputRedirected)
                script = Console.In;
            Player.Start();
            Player.Run(script, true);
        }
    }
}
