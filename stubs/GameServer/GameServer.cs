// Stand-in for the game's zone servers (v1/newuser/, v1/validatecode/) and the map
// service's IP lookup (v3/ip): an HttpListener on 127.0.0.1. Its users and used codes are kept in
// a state file when it is given one.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;

namespace GameServer
{
    public class Server : IDisposable
    {
        private class GiftCode
        {
            public string code;
            public int crystal, acBall, redBall, boomBall, spriBall, movBall;
        }

        private class State
        {
            public Dictionary<string, string[]> users = new Dictionary<string, string[]>(); // id -> { zone, body }
            public List<string> used = new List<string>();
        }

        private const string Text = "text/plain; charset=utf-8";
        private static readonly string[] Zones = { "east", "north", "west", "south" };
        private static readonly string[][] IpRanges =
        {
            new[] { "127.0.0.0/8", "江苏省", "南京市", "320100", "118.4,31.8;119.2,32.4" },
            new[] { "10.0.0.0/8", "北京市", "北京市", "110000", "116.0119343,39.66127144;116.7829835,40.2164962" },
            new[] { "172.16.0.0/12", "四川省", "成都市", "510100", "103.9,30.5;104.3,30.8" },
            new[] { "192.168.0.0/16", "广东省", "广州市", "440100", "113.1,22.9;113.6,23.4" },
            new[] { "202.96.0.0/12", "上海市", "上海市", "310000", "121.2,31.0;121.8,31.4" }
        };
        private static readonly JsonSerializerOptions JsonOptions =
            new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, IncludeFields = true };

        private readonly List<GiftCode> codes = new List<GiftCode>
        {
            new GiftCode { code = "GIFT2026", crystal = 100 },
            new GiftCode { code = "BALLPACK", acBall = 1, redBall = 1, boomBall = 1, spriBall = 1, movBall = 1 },
            new GiftCode { code = "VIP88888", crystal = 500, acBall = 2 }
        };
        private readonly State state = new State();
        private readonly string stateFile;
        private readonly object sync = new object();
        private readonly HttpListener listener = new HttpListener();

        public string BaseUrl { get; }

        public Server(int port = 0, string stateFile = null)
        {
            this.stateFile = stateFile;
            if (stateFile != null && File.Exists(stateFile))
            {
                state = JsonSerializer.Deserialize<State>(File.ReadAllText(stateFile), JsonOptions);
            }
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            BaseUrl = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(BaseUrl);
        }

        public void Start()
        {
            listener.Start();
            new Thread(Loop) { IsBackground = true }.Start();
        }

        public void Dispose() => listener.Close();

        private void Loop()
        {
            while (listener.IsListening)
            {
                try
                {
                    HttpListenerContext ctx = listener.GetContext();
                    lock (sync)
                    {
                        try
                        {
                            Handle(ctx.Request, ctx.Response);
                        }
                        catch (Exception e)
                        {
                            Send(ctx.Response, 500, Text, e.Message);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        private void Handle(HttpListenerRequest req, HttpListenerResponse res)
        {
            string[] p = req.Url.AbsolutePath.Trim('/').ToLowerInvariant().Split('/');
            bool zone = p.Length == 3 && Array.IndexOf(Zones, p[0]) >= 0 && p[1] == "v1";
            string route = req.HttpMethod + " " + (zone ? p[2] : string.Join("/", p));
            if (route == "GET v3/ip")
            {
                string ip = req.QueryString["ip"];
                SendJson(res, LookupIp(string.IsNullOrEmpty(ip) ? req.RemoteEndPoint.Address.MapToIPv4().ToString() : ip));
                return;
            }
            if (route != "POST newuser" && route != "POST validatecode")
            {
                Send(res, 404, Text, "");
                return;
            }
            string body = new StreamReader(req.InputStream, Encoding.UTF8).ReadToEnd();
            JsonElement json = default; // ValueKind Undefined when the body is not JSON
            try
            {
                json = JsonSerializer.Deserialize<JsonElement>(body);
            }
            catch (JsonException)
            {
            }
            if (route == "POST validatecode")
            {
                SendJson(res, Redeem(json));
            }
            else if (json.ValueKind == JsonValueKind.Undefined)
            {
                Send(res, 400, Text, "invalid json");
            }
            else
            {
                string id = Guid.NewGuid().ToString("N").Substring(0, 24);
                state.users[id] = new[] { p[0], body };
                Save();
                Send(res, 200, Text, id);
            }
        }

        private static Dictionary<string, string> LookupIp(string text)
        {
            string[] values = { "0", "INVALID_IP", "10001", "", "", "", "" };
            IPAddress addr;
            foreach (string[] range in IpRanges)
            {
                if (IPAddress.TryParse(text, out addr) && IPNetwork.Parse(range[0]).Contains(addr))
                {
                    values = new[] { "1", "OK", "10000", range[1], range[2], range[3], range[4] };
                    break;
                }
            }
            string[] keys = { "status", "info", "infocode", "province", "city", "adcode", "rectangle" };
            Dictionary<string, string> result = new Dictionary<string, string>();
            for (int i = 0; i < keys.Length; i++)
            {
                result[keys[i]] = values[i];
            }
            return result;
        }

        private Dictionary<string, string> Redeem(JsonElement json)
        {
            JsonElement el;
            string code = json.ValueKind == JsonValueKind.Object && json.TryGetProperty("code", out el)
                && el.ValueKind == JsonValueKind.String ? el.GetString() : null;
            if (string.IsNullOrEmpty(code))
            {
                return Status("3", "请求无效");
            }
            GiftCode gift = codes.Find(g => g.code == code);
            if (gift == null)
            {
                return Status("1", "兑换码不存在");
            }
            if (state.used.Contains(code))
            {
                return Status("2", "兑换码已被使用");
            }
            state.used.Add(code);
            Save();
            Dictionary<string, string> result = Status("0", "兑换成功");
            string[] names = { "crystal", "acBall", "redBall", "boomBall", "spriBall", "movBall" };
            int[] amounts = { gift.crystal, gift.acBall, gift.redBall, gift.boomBall, gift.spriBall, gift.movBall };
            for (int i = 0; i < names.Length; i++)
            {
                result[names[i] + "Amount"] = amounts[i].ToString();
            }
            return result;
        }

        private void Save()
        {
            if (stateFile != null)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(stateFile)));
                File.WriteAllText(stateFile, JsonSerializer.Serialize(state, JsonOptions));
            }
        }

        private static Dictionary<string, string> Status(string status, string message) =>
            new Dictionary<string, string> { { "status", status }, { "message", message } };

        private static void SendJson(HttpListenerResponse res, Dictionary<string, string> data) =>
            Send(res, 200, "application/json; charset=utf-8", JsonSerializer.Serialize(data, JsonOptions));

        private static void Send(HttpListenerResponse res, int status, string contentType, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            res.StatusCode = status;
            res.ContentType = contentType;
            res.ContentLength64 = bytes.Length;
            res.OutputStream.Write(bytes, 0, bytes.Length);
            res.OutputStream.Close();
        }
    }

    public class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
            using (Server server = new Server(port, args.Length > 1 ? args[1] : "gameserver.json"))
            {
                server.Start();
                Console.WriteLine("GameServer listening on " + server.BaseUrl);
                while (Console.In.ReadLine() != null)
                {
                }
            }
        }
    }
}
