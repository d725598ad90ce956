// Stand-in of the Unity player (a host): builds the scenes, runs the frames, follows a script of inputs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;

namespace UnityPlayer
{
    public static class Player
    {
        public const float FrameTime = 1f / 30f;

        // The root views of each scene, in the build order of ssSceneLoader.SceneNames, as paths under
        // Resources/Scenes/ (engine scenes are not written: the player builds their root objects from these views).
        static readonly string[][] SceneRoots =
        {
            new string[] { "Entry_Clean/Entry_Clean" },         // Entry_Clean: loads level 1
            new string[] { "Entry/ssGame", "Entry/ViewSplash" }, // Entry: the game's singleton, the splash and sign-in
            new string[] { "Loading/LoadingScene" },             // Loading: loads the scene asked for on top of itself
            new string[] { "Garage/ViewGarage", "Garage/Garage" }, // Garage: the garage's menus and its showroom
            new string[] { "Game/ssGameWorld" },                 // Game: the race's world (it loads UI/ViewInGame)
            new string[] { "Tutorial/ssGameWorld" },             // Tutorial: the race's world on the tutorial's track
        };

        static bool s_ScriptQuit;

        // As a scene loads: every root object is there (each inactive in its view, then named as in the scene)
        // before the first of them wakes.
        static void BuildScene(int index)
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (string path in SceneRoots[index])
            {
                GameObject root = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Scenes/" + path));
                root.name = Path.GetFileName(path);
                roots.Add(root);
            }
            foreach (GameObject root in roots)
                root.SetActive(true);
        }

        public static void Start()
        {
            // The device's Java side: the game's platform plugin answers the AndroidJNI calls.
            SSGamePlugin.SSGamePluginManager.Register();
            // A new process: no delayed call of the game's waits (CoroutineManager's are static; a race's start that a test
            // left would load the race over the next sign-in).
            CoroutineManager.Clear();
            s_ScriptQuit = false;
            PlayerLoop.SceneNames = ssSceneLoader.SceneNames;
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
                if (s_ScriptQuit)
                    return "the script quit";
                if (PlayerLoop.RequestedLevel >= SceneRoots.Length)
                    return "the game asked for level " + PlayerLoop.RequestedLevel + ", which the player does not know";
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
        //   wait <seconds>   waitfor <object name or path> [seconds]   frames <count>   tap <object name or path>
        //   type <object name or path> <text>   key <KeyCode>   labels   quit   # comment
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
                    case "waitfor":
                        WaitFor(arg, realTime);
                        break;
                    case "frames":
                        Frames(int.Parse(arg), realTime);
                        break;
                    case "tap":
                        GameObject target = GameObject.Find(arg);
                        if (target == null)
                            Console.WriteLine("tap: no active object named " + arg);
                        else
                        {
                            // NGUI's touch: the press, a frame later the release and the click
                            target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
                            Frame(realTime);
                            target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
                            target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                        }
                        Frame(realTime);
                        break;
                    case "type":
                        // the keyboard's text into the object's input field
                        int cut = arg.IndexOf(' ');
                        string field = cut < 0 ? arg : arg.Substring(0, cut);
                        GameObject typed = GameObject.Find(field);
                        UIInput input = typed == null ? null : typed.GetComponent<UIInput>();
                        if (input == null)
                            Console.WriteLine("type: no active object named " + field + " with an input field");
                        else
                            input.text = cut < 0 ? "" : arg.Substring(cut + 1);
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
                    case "quit":
                        s_ScriptQuit = true;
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

        // Frames until the object is active, at most the seconds given (60 when none), else says that it did not come.
        static void WaitFor(string arg, bool realTime)
        {
            string name = arg;
            float seconds;
            int cut = arg.LastIndexOf(' ');
            if (cut > 0 && float.TryParse(arg.Substring(cut + 1), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
                name = arg.Substring(0, cut).Trim();
            else
                seconds = 60f;
            int frames = 0;
            while (Stopped == null && GameObject.Find(name) == null && frames * FrameTime < seconds)
            {
                Frame(realTime);
                frames++;
            }
            if (GameObject.Find(name) == null)
                Console.WriteLine("waitfor: " + name + " did not come in " + seconds + " s");
            else
                Console.WriteLine("waitfor: " + name + " came after " + (frames * FrameTime).ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + " s");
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
