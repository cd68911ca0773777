/*
 * Checks the leaderboard, profile registration with its region zone, and gift-code redemption
 * against a local game server that keeps its data in a per-test directory. Each test starts the
 * game through Game.Start, drives it with taps, device messages and frames, then reads on-screen
 * texts, PlayerPrefs, logged lines or the server's JSON files. A restart with the same dataDir
 * keeps the server data, which is how once-only behaviour is checked.
 */
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using AssemblyCSharp.ToTheFuture.Scripts;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class BackendTests
    {
        /// <summary>
        /// Taps the rank button and runs five frames, after which the tests expect the list and the
        /// player's rank to be filled in.
        /// </summary>
        static void OpenLeaderboard()
        {
            Game.Click("MainMenu/Panel/RankButton");
            Game.Frames(5);
        }

        /// <summary>The records go up as numbers: as text, 452.04 would rank above 1051.5.</summary>
        [Fact]
        public void TwoDevicesOnOneStoreRankAgainstEachOther()
        {
            string dir = Game.NewDataDir();
            string[] devices = { "phone-a", "phone-b" };
            float[] records = { 452.04f, 1051.5f };
            // Four starts on one store with alternating devices: i = 0 and 2 are phone-a, 1 and 3
            // are phone-b. Only each device's first start sets a record, and the last start is
            // phone-b, so its rank is the one YourRankText shows.
            for (int i = 0; i < 4; i++)
            {
                Game.Start("telecom", dataDir: dir, device: devices[i % 2]);
                Game.Frames(5);
                if (i < 2) PlayerPrefs.SetFloat(Constants.classic_level_record_names[3], records[i]);
            }
            OpenLeaderboard();
            // Shown distances round up: 1051.5 shows as 1052 and 452.04 as 453.
            Assert.Equal("1. phone-b  1052米", Game.Text("OutlineRankView/List/Row0"));
            Assert.Equal("2. phone-a  453米", Game.Text("OutlineRankView/List/Row1"));
            Assert.Equal(LanguageManager.your_rank + " 1", Game.Text("OutlineRankView/YourRankText"));
            // Four starts still leave only one Rank row per device in the store.
            Assert.Equal(2, JsonNode.Parse(File.ReadAllText(Path.Combine(dir, "bmob.json")))["Rank"].AsArray().Count);
        }

        [Fact]
        public void TheRankIsSoughtPageByPage()
        {
            string dir = Game.NewDataDir();
            Directory.CreateDirectory(dir);
            JsonArray rows = new JsonArray();
            // Records 1000 to 1999 belong to other0 to other999, and none to this player, so the
            // player's rank is one past all of them: 1001.
            for (int i = 0; i < 1000; i++)
                rows.Add(new JsonObject { ["objectId"] = "r" + i, ["user_id"] = "other" + i, ["endless_level_record"] = 1000 + i });
            File.WriteAllText(Path.Combine(dir, "bmob.json"), new JsonObject { ["Rank"] = rows }.ToJsonString());
            Game.Start("telecom", dataDir: dir);
            OpenLeaderboard();
            Assert.Equal(LanguageManager.your_rank + " 1001", Game.Text("OutlineRankView/YourRankText"));
            Assert.Equal("1. other999  1999米", Game.Text("OutlineRankView/List/Row0"));
            // Without the player's row the search ends at the last page; a failed query changes nothing.
            string store = Path.Combine(dir, "bmob.json");
            File.WriteAllText(store, new JsonObject { ["Rank"] = new JsonArray() }.ToJsonString());
            Game.Click("OutlineRankView/CloseButton");
            Game.Lines.Clear();
            OpenLeaderboard();
            Game.Frames(30);
            // Once the store is empty, only two find queries go out.
            Assert.Equal(2, Game.Lines.Count(l => l.Contains("Bmob find Rank")));
            // An unparsable store makes the query fail; no exception is logged and the rank text
            // stays at the loading text.
            File.WriteAllText(store, "{");
            Game.Click("OutlineRankView/CloseButton");
            OpenLeaderboard();
            Assert.False(Game.Said("exception:"), string.Join("\n", Game.Lines));
            Assert.Equal(LanguageManager.being_geting, Game.Text("OutlineRankView/YourRankText"));
        }

        [Fact]
        public void TheProfileIsRegisteredOnceWithItsZone()
        {
            Game.Start("telecom");
            // The device passes the user info to the Users object; the profile gets a 24-hex-digit
            // _id and the adcode 32.
            Host.Send("Users", "GetUserInfoFromClient", "{\"userId\":\"u1\",\"userName\":\"Li\"}");
            Game.Frames(3);
            string id = PlayerPrefs.GetString("_id");
            Assert.Matches("^[0-9a-f]{24}$", id);
            Assert.Equal("32", PlayerPrefs.GetString("adcode"));
            // A second user info, even with another userId, keeps the stored _id and only logs
            // that it exists.
            Host.Send("Users", "GetUserInfoFromClient", "{\"userId\":\"u2\"}");
            Game.Frames(3);
            Assert.Equal(id, PlayerPrefs.GetString("_id"));
            Assert.True(Game.Said("_id exists, dont need to save again"));
        }

        [Fact]
        public void WithoutTheMapServiceTheProfileGoesToTheFallbackRegion()
        {
            Game.Start("telecom");
            // Port 1 on loopback is unreachable, so the adcode falls back to 11 and the profile is
            // still registered.
            NetConfig.GDMAP_BASE_URL = "http://127.0.0.1:1/v3/ip?key=";
            Host.Send("Users", "GetUserInfoFromClient", "{\"userId\":\"u1\"}");
            Game.Frames(3);
            Assert.Equal("11", PlayerPrefs.GetString("adcode"));
            Assert.True(Game.Said("current adcode is 11"));
            Assert.NotEqual("", PlayerPrefs.GetString("_id"));
            // An address that the map service cannot place: no adcode, and the south zone takes the profile.
            Game.Start("telecom");
            // Puts an ip parameter ahead of key in the lookup URL. For that address no adcode is
            // stored, and gameserver.json records the profile under the south zone.
            NetConfig.GDMAP_BASE_URL = NetConfig.GDMAP_BASE_URL.Replace("?", "?ip=8.8.8.8&");
            Host.Send("Users", "GetUserInfoFromClient", "{\"userId\":\"u2\"}");
            Game.Frames(3);
            Assert.Equal("", PlayerPrefs.GetString("adcode"));
            Assert.NotEqual("", PlayerPrefs.GetString("_id"));
            Assert.Contains("\"south\"", File.ReadAllText(Path.Combine(Game.DataDir, "gameserver.json")));
        }

        [Fact]
        public void ZonesFollowTheStoredRegionAndFallBackToTheSouth()
        {
            Game.Start("telecom");
            ApiHelper api = new ApiHelper();
            // Codes 32, 11, 65 and 44 map to east, north, west and south; an unknown code such as
            // 99, or an empty one, gives south.
            string[] codes = { "32", "11", "65", "44", "99", "" };
            string[] zones = { "east/", "north/", "west/", "south/", "south/", "south/" };
            for (int i = 0; i < codes.Length; i++)
            {
                PlayerPrefs.SetString("adcode", codes[i]);
                Assert.EndsWith(zones[i] + NetConfig.SUFFIX_NEW_USER, api.GetNewUserUrl());
            }
        }

        /// <summary>
        /// Types the code, confirms, runs three frames and returns whatever the info popup then
        /// shows.
        /// </summary>
        static string Redeem(string code)
        {
            Host.Type("ExchangeMenu/Panel/InputField", code);
            Game.Click("ExchangeMenu/Panel/Confirm");
            Game.Frames(3);
            return Game.Text("InfoPopup/Text");
        }

        [Fact]
        public void AGiftCodeGrantsItsAmountsOnce()
        {
            Game.Start("telecom");
            Game.Click("MainMenu/Panel/ExchangeButton");
            Game.Frames(20);
            int crystals = Game.Pref("crystal");
            Assert.Equal(LanguageManager.exchange_success, Redeem("VIP88888"));
            Assert.Equal(crystals + 500, Game.Pref("crystal"));
            Assert.Equal(2, Game.Pref("acce_ball"));
            Game.Start("telecom", dataDir: Game.DataDir); // the server's next start keeps the used code
            Game.Click("MainMenu/Panel/ExchangeButton");
            Game.Frames(20);
            // The restarted server refuses the same code as already used, and the crystal count
            // stays as it was.
            Assert.Equal("兑换码已被使用", Redeem("VIP88888"));
            Assert.Equal(crystals + 500, Game.Pref("crystal"));
        }

        [Fact]
        public void BadGiftCodesAreRefused()
        {
            Game.Start("telecom");
            Game.Click("MainMenu/Panel/ExchangeButton");
            Game.Frames(20);
            Assert.Equal(LanguageManager.exchange_code_empty, Redeem(""));
            // Three characters are too short and ten too long; the eight-character unknown code
            // passes the length check and is refused by the server.
            Assert.Equal(LanguageManager.exchange_code_short, Redeem("ABC"));
            Assert.Equal(LanguageManager.exchange_code_long, Redeem("ABCDEFGHIJ"));
            Assert.Equal("兑换码不存在", Redeem("NOPE1234"));
            // Pointing the client at an unreachable server and then calling Init on the web layer
            // makes the next request fail, which shows some_error.
            Example.Program.UseServer("http://127.0.0.1:1/");
            AssemblyCSharp.ToTheFuture.Scripts.Net.Web.Instance.Init();
            Assert.Equal(LanguageManager.some_error, Redeem("NOPE5678"));
        }
    }
}
