// Starts the game as the example does (settings, scene, load) and drives it: taps, frames, the
// device's messages. The statics that a real start of the app would find fresh are reset here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AssemblyCSharp.ToTheFuture.Scripts;
using Example;
using UnityEngine;
using UnityEngine.UI;
using VelnoLia.TunnelRush;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public static class Game
    {
        static GameServer.Server server;
        public static readonly List<string> Lines = new List<string>();
        public static string DataDir;

        public static GameManager Manager { get { return GameObject.Find("GameManager").GetComponent<GameManager>(); } }

        public static string NewDataDir()
        {
            return Path.Combine(Path.GetTempPath(), "tunnelrush-tests", Guid.NewGuid().ToString("N"));
        }

        /// <summary>A fresh start of the app on a phone of the given channel.</summary>
        public static GameManager Start(string market = "tencent", RuntimePlatform platform = RuntimePlatform.Android,
            string dataDir = null, string device = "device-1")
        {
            DataDir = dataDir ?? NewDataDir();
            if (server != null) server.Dispose();
            server = Program.StartServer(DataDir);
            Lines.Clear();
            Host.Output = Lines.Add;
            BmobManager.NeedLogin = BmobManager.LoginReady = BmobManager.Connecting = false;
            Constants.current_shop_tab = Constants.shop_tab_item;
            Host.Configure(DataDir, device, platform, market);
            SceneBuilder.Build();
            Host.Load();
            Host.Frame(3);
            return Manager;
        }

        public static void Frames(int n) { Host.Frame(n); }

        /// <summary>Runs frames until the condition holds; false when max frames pass first.</summary>
        public static bool Until(Func<bool> condition, int max = 3000)
        {
            for (int i = 0; i < max; i++)
            {
                if (condition()) return true;
                Host.Frame();
            }
            return condition();
        }

        public static void Click(string path)
        {
            Assert.True(Host.Click(path), string.Join("\n", Lines.TakeLast(3)));
        }

        public static string Text(string path) { return GameObject.Find(path).GetComponent<Text>().text; }

        public static int Pref(string key) { return PlayerPrefs.GetInt(key); }

        public static bool Said(string line) { return Lines.Any(l => l.Contains(line)); }

        /// <summary>Taps a level in the level choice and its GO: panel 0 classic, 1 creative, 2 bonus.</summary>
        public static void Play(int panel, string levelId)
        {
            Click("MainMenu/Panel/StartButton");
            string[] tabs = { "NormalMode", "CreateMode", "BonusMode" };
            Click("LevelChooseMenu/Panel/" + tabs[panel]);
            Frames(30);
            Click("LevelChooseMenu/Panel/" + Constants.level_panels[panel] + "/" + levelId + "_Level");
            Frames(30);
            Click("DetailView/SureGet");
            Frames(30);
        }

        /// <summary>A paid answer from the store, which only a test gives.</summary>
        public static void Paid(int product)
        {
            Host.Send(Constants.iap_callback_obj, Constants.iap_callback_fun,
                "{\"id\":\"" + Constants.product_ids[product] + "\",\"result\":\"success\"}");
        }
    }
}
