// Stand-in for the Android device behind UnityEngine's AndroidJavaClass("com.unity3d.player.UnityPlayer")
// and its currentActivity. It prints each call that reaches it ("device: startPay {...}") and answers
// like a phone where nobody pays, signs in or shares: by a message to the callback object and method
// that the request names, delivered on the next frame. At start it reports the market channel.
using System;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject
    {
        public void Call(string methodName, params object[] args)
        {
            if (methodName == "runOnUiThread") ((AndroidJavaRunnable)args[0])();
            else Device.Handle(methodName, args.Length > 0 ? Convert.ToString(args[0]) : null);
        }

        public T GetStatic<T>(string fieldName)
        {
            if (fieldName == "currentActivity") return (T)(object)new AndroidJavaObject();
            throw new ArgumentException("no static field " + fieldName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }

    public static class Device
    {
        /// <summary>The channel this build was made for; the Android side tells the game at start.</summary>
        public static string market = "tencent";
        /// <summary>The object and method on the game's side that receive the channel.</summary>
        const string MarketReceiver = "GameManager", MarketMethod = "SetMarket";

        internal static void Started()
        {
            Host.Print("device: market " + market);
            Host.Post(MarketReceiver, MarketMethod, market);
        }

        internal static void Handle(string method, string json)
        {
            Host.Print("device: " + method + (json == null ? "" : " " + json));
            JsonObject req = json == null ? null : JsonNode.Parse(json) as JsonObject;
            switch (method)
            {
                case "startPay":
                    JsonObject pay = new JsonObject { ["id"] = (string)req["id"], ["result"] = "fail" };
                    Host.Post((string)req["callbackobj"], (string)req["callbackfun"], pay.ToJsonString());
                    break;
                case "login":
                    req["ret"] = 1;
                    Host.Post((string)req["loginObj"], (string)req["loginFun"], req.ToJsonString(JsonUtility.Options));
                    break;
                case "share":
                    req["ret"] = 1;
                    Host.Post((string)req["obj"], (string)req["fun"], req.ToJsonString(JsonUtility.Options));
                    break;
                case "exitGame":
                    Application.Quit();
                    break;
            }
        }
    }
}
