// Stand-in for the Unity engine (UnityEngine): the application and device facts, input, PlayerPrefs
// kept in a file, JsonUtility, Resources and the web requests (UnityEngine.Networking, real HTTP).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static string persistentDataPath = "data";
        public static bool isMobilePlatform
        {
            get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; }
        }
        /// <summary>Nothing is rendered, so the capture is a blank image; as on a phone it goes into the data folder.</summary>
        public static void CaptureScreenshot(string filename)
        {
            Directory.CreateDirectory(persistentDataPath);
            File.WriteAllBytes(Path.Combine(persistentDataPath, filename),
                Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII="));
        }
        public static void Quit()
        {
            // Unity's Quit ends the player; this only sets a flag. The current frame runs to its
            // end, and Host.Frame starts no further frame.
            Host.Print("application: quit");
            Host.QuitRequested = true;
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier = "device-1";
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        public static Vector3 acceleration = new Vector3(0, 0, -1);
        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int index) { throw new ArgumentException("no touch " + index); }
        // The keyboard axes follow the tilt, so the desktop path steers as the phone does.
        public static float GetAxis(string axisName)
        {
            // Any other axis name gives 0 here, where Unity throws an ArgumentException for an
            // axis that is not set up.
            float v = axisName == "Horizontal" ? acceleration.x : axisName == "Vertical" ? acceleration.y : 0f;
            return Math.Max(-1f, Math.Min(1f, v));
        }
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        // Each device keeps its own prefs, even when two share one data folder.
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs-" + SystemInfo.deviceUniqueIdentifier + ".json"); } }

        internal static void Reload()
        {
            values = File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                : new Dictionary<string, string>();
        }

        static string Get(string key, char type)
        {
            if (values == null) Reload();
            string v;
            return values.TryGetValue(key, out v) && v.Length > 1 && v[0] == type ? v.Substring(2) : null;
        }

        static void Set(string key, char type, string value)
        {
            if (values == null) Reload();
            values[key] = type + ":" + value;
            Directory.CreateDirectory(Application.persistentDataPath);
            // Each Set rewrites the whole file at once, where Unity keeps changes in memory until
            // PlayerPrefs.Save or quit.
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values, JsonUtility.Options));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string v = Get(key, 'i');
            return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
        }
        public static float GetFloat(string key, float defaultValue = 0f)
        {
            string v = Get(key, 'f');
            return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
        }
        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key, 's') ?? defaultValue;
        }
        public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, 's', value); }
    }

    public static class JsonUtility
    {
        internal static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            IncludeFields = true,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowReadingFromString
        };
        /// <summary>
        /// System.Text.Json writes public fields and public properties but skips private
        /// [SerializeField] fields. Unity's JsonUtility writes public and [SerializeField] fields
        /// and no properties.
        /// </summary>
        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), Options); }
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, Options); }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    /// <summary>Loads from the Resources folder beside the program (src/Resources is copied there).</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            // Any type other than TextAsset gives null here, where Unity also loads sprites,
            // prefabs and other assets.
            if (typeof(T) != typeof(TextAsset) || !Directory.Exists(dir)) return null;
            foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
                return (T)(Object)new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
            return null;
        }
    }
}

namespace UnityEngine.Networking
{
    public class UploadHandler { internal byte[] data; }
    public class UploadHandlerRaw : UploadHandler { public UploadHandlerRaw(byte[] data) { this.data = data; } }
    public class DownloadHandler { public string text { get; internal set; } }
    public class DownloadHandlerBuffer : DownloadHandler { }

    /// <summary>Real HTTP; the request completes within Send, and the coroutine goes on next frame.</summary>
    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        public string url, method;
        public UploadHandler uploadHandler;
        public DownloadHandler downloadHandler;
        public string error { get; private set; }

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public static UnityWebRequest Get(string url)
        {
            return new UnityWebRequest(url, "GET") { downloadHandler = new DownloadHandlerBuffer() };
        }

        public void SetRequestHeader(string name, string value) { headers[name] = value; }

        /// <summary>Lets go of the handlers, as the engine's request does when it is disposed.</summary>
        public void Dispose() { uploadHandler = null; downloadHandler = null; }

        public AsyncOperation Send()
        {
            try
            {
                HttpRequestMessage req = new HttpRequestMessage(new HttpMethod(method), url);
                if (uploadHandler != null)
                {
                    req.Content = new ByteArrayContent(uploadHandler.data);
                    string type;
                    if (headers.TryGetValue("Content-Type", out type)) req.Content.Headers.TryAddWithoutValidation("Content-Type", type);
                }
                HttpResponseMessage resp = client.Send(req);
                string body = new StreamReader(resp.Content.ReadAsStream(), Encoding.UTF8).ReadToEnd();
                if (downloadHandler != null) downloadHandler.text = body;
                if (!resp.IsSuccessStatusCode) error = "HTTP/1.1 " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e is HttpRequestException || e is System.Threading.Tasks.TaskCanceledException ? "Cannot connect to destination host" : e.Message;
            }
            return new AsyncOperation { isDone = true };
        }
    }
}
