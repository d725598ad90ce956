// Stand-in of the game's server (a host): the start; reads its settings and listens until stopped.
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        // dotnet run --project stubs/GameServer [settings file]; the default is settings.txt beside the program
        public static void Main(string[] args)
        {
            string settings = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "settings.txt");
            int port = 17800;
            string data = "data";
            foreach (string line in File.ReadAllLines(settings))
            {
                string text = line.Trim();
                int eq = text.IndexOf('=');
                if (text.StartsWith("#") || eq < 0)
                {
                    continue;
                }
                string key = text.Substring(0, eq).Trim();
                string value = text.Substring(eq + 1).Trim();
                if (key == "port")
                {
                    port = int.Parse(value);
                }
                else if (key == "data")
                {
                    data = value;
                }
            }

            // data: one folder of answers, or several separated by commas (a later one's answer replaces an earlier one's)
            string[] dataDirs = data.Split(',');
            for (int i = 0; i < dataDirs.Length; i++)
            {
                dataDirs[i] = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(settings)), dataDirs[i].Trim());
            }
            Server server = new Server(port, dataDirs);
            server.Start();
            Console.WriteLine("GameServer: listening on 127.0.0.1:" + server.Port + ", answers from " + string.Join(", ", dataDirs));
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
