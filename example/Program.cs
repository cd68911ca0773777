// The start: reads the settings, points the game at its servers, builds and loads the scene, then
// runs the commands of standard input (frames, click, type, send, tilt, screen, quit).
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        static string Setting(string name, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        /// <summary>Points the zone servers and the map service's IP lookup at one address.</summary>
        public static void UseServer(string baseUrl)
        {
            if (!baseUrl.EndsWith("/")) baseUrl += "/";
            NetConfig.base_apis = new[] { baseUrl + "east/", baseUrl + "north/", baseUrl + "west/", baseUrl + "south/" };
            NetConfig.GDMAP_BASE_URL = baseUrl + "v3/ip?key=";
        }

        /// <summary>Starts the GameServer stand-in, its state kept in the data folder, and points the game at it.</summary>
        public static GameServer.Server StartServer(string dataDir)
        {
            GameServer.Server server = new GameServer.Server(0, Path.Combine(dataDir, "gameserver.json"));
            server.Start();
            UseServer(server.BaseUrl);
            return server;
        }

        public static int Main()
        {
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            string dataDir = Setting("GAME_DATA_DIR", "data");
            Host.Configure(dataDir, Setting("GAME_DEVICE_ID", "device-1"),
                (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), Setting("GAME_PLATFORM", "Android")),
                Setting("GAME_MARKET", "tencent"));
            GameServer.Server server = null;
            string serverUrl = Setting("GAME_SERVER", null);
            if (serverUrl == null) server = StartServer(dataDir);
            else UseServer(serverUrl);
            SceneBuilder.Build();
            Host.Load();
            string line;
            while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
            {
                string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0 || words[0].StartsWith("#")) continue;
                if (words[0] == "quit") break;
                Run(words);
            }
            if (server != null) server.Dispose();
            return 0;
        }

        static void Run(string[] w)
        {
            string arg = w.Length > 1 ? w[1] : null, rest = w.Length > 2 ? w[2] : null;
            switch (w[0])
            {
                case "frames": Host.Frame(int.Parse(arg)); break;
                case "click": Host.Click(arg); break;
                case "type": Host.Type(arg, rest ?? ""); break;
                case "send":
                    string[] m = (rest ?? "").Split(' ', 2);
                    // Purchase results are the store's alone: the device stand-in answers unpaid.
                    if (m[0] == AssemblyCSharp.ToTheFuture.Scripts.Constants.iap_callback_fun) Console.WriteLine("refused: purchase results come from the store");
                    else Host.Send(arg, m[0], m.Length > 1 ? m[1] : null);
                    break;
                case "tilt":
                    string[] xy = (arg + " " + rest).Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    Host.Tilt(float.Parse(xy[0], CultureInfo.InvariantCulture), xy.Length > 1 ? float.Parse(xy[1], CultureInfo.InvariantCulture) : 0f);
                    break;
                case "screen": foreach (string s in Host.VisibleTexts(arg)) Console.WriteLine(s); break;
                default: Console.WriteLine("unknown command: " + w[0]); break;
            }
        }
    }
}
