// Stand-in for the Bmob cloud SDK (the members the game calls): an in-process table store kept in a JSON file.
// Each call re-reads the file, writes it back after a change and queues its callback for Update().
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using cn.bmob.exception;
using cn.bmob.io;
using cn.bmob.response;
using cn.bmob.tools;

namespace cn.bmob.io
{
    public abstract class BmobTable
    {
        public string objectId;

        public virtual string table { get { return GetType().Name; } }
    }

    public class BmobQuery
    {
        internal readonly Dictionary<string, string> equals = new Dictionary<string, string>();
        internal string order;
        internal int skip;
        internal int limit = 100;

        public BmobQuery WhereEqualTo(string column, object value)
        {
            equals[column] = Convert.ToString(value, CultureInfo.InvariantCulture);
            return this;
        }

        public BmobQuery Skip(int count) { skip = count; return this; }

        public BmobQuery Limit(int count) { limit = count; return this; }

        public BmobQuery OrderByDescending(string column) { order = column; return this; }
    }
}

namespace cn.bmob.response
{
    public class CreateCallbackData { public string objectId; }

    public class UpdateCallbackData { }

    public class QueryCallbackData<T> { public List<T> results = new List<T>(); }
}

namespace cn.bmob.exception
{
    public class BmobException : Exception
    {
        public BmobException(string message) : base(message) { }
    }
}

namespace cn.bmob.tools
{
    public static class BmobDebug
    {
        private static Action<object> logger;

        public static void Register(Action<object> logger) { BmobDebug.logger = logger; }

        internal static void Log(string message) { logger?.Invoke(message); }
    }
}

namespace cn.bmob.api
{
    public class BmobUnity : UnityEngine.MonoBehaviour
    {
        private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;
        private readonly Queue<Action> pending = new Queue<Action>();

        /// <summary>
        /// The Bmob SDK sends the row to the Bmob cloud, which assigns its objectId. This stub
        /// instead writes the row to a local bmob.json, makes up the id itself, and delivers the
        /// callback on a later Update.
        /// </summary>
        public void Create<T>(T data, Action<CreateCallbackData, BmobException> callback) where T : BmobTable
        {
            Run(callback, () =>
            {
                JsonObject store = Load();
                string id = new string(Enumerable.Range(0, 10)
                    .Select(i => "abcdefghijklmnopqrstuvwxyz0123456789"[Random.Shared.Next(36)]).ToArray());
                var row = new JsonObject { ["objectId"] = id };
                Fill(row, data);
                Rows(store, data.table).Add(row);
                Save(store, "create " + data.table + " " + id);
                return new CreateCallbackData { objectId = id };
            });
        }

        public void Find<T>(string table, BmobQuery query, Action<QueryCallbackData<T>, BmobException> callback)
            where T : BmobTable, new()
        {
            Run(callback, () =>
            {
                query = query ?? new BmobQuery();
                IEnumerable<JsonObject> rows = Rows(Load(), table).OfType<JsonObject>()
                    .Where(r => query.equals.All(e => Text(r[e.Key]) == e.Value));
                if (query.order != null)
                {
                    rows = rows.OrderBy(r => r[query.order], Comparer<JsonNode>.Create(Descending));
                }
                List<T> results = rows.Skip(query.skip).Take(query.limit).Select(Read<T>).ToList();
                BmobDebug.Log("Bmob find " + table + " " + results.Count);
                return new QueryCallbackData<T> { results = results };
            });
        }

        public void Update<T>(T data, Action<UpdateCallbackData, BmobException> callback) where T : BmobTable
        {
            Run(callback, () =>
            {
                JsonObject store = Load();
                JsonObject row = Rows(store, data.table).OfType<JsonObject>()
                    .FirstOrDefault(r => !string.IsNullOrEmpty(data.objectId) && Text(r["objectId"]) == data.objectId);
                if (row == null)
                {
                    throw new BmobException("object not found");
                }
                Fill(row, data);
                Save(store, "update " + data.table + " " + data.objectId);
                return new UpdateCallbackData();
            });
        }

        // Called by the engine once per frame; callbacks queued during the drain wait for the next frame.
        private void Update()
        {
            for (int count = pending.Count; count > 0; count--)
            {
                pending.Dequeue()();
            }
        }

        private void Run<R>(Action<R, BmobException> callback, Func<R> operation) where R : class
        {
            R result = null;
            BmobException error = null;
            try
            {
                result = operation();
            }
            catch (Exception e)
            {
                error = e as BmobException ?? new BmobException(e.Message);
                BmobDebug.Log("Bmob error " + error.Message);
            }
            if (callback != null)
            {
                pending.Enqueue(() => callback(result, error));
            }
        }

        private static string StorePath() => Path.Combine(UnityEngine.Application.persistentDataPath, "bmob.json");

        private static JsonObject Load()
        {
            string text = File.Exists(StorePath()) ? File.ReadAllText(StorePath()) : "";
            return string.IsNullOrWhiteSpace(text) ? new JsonObject() : JsonNode.Parse(text).AsObject();
        }

        private static void Save(JsonObject store, string what)
        {
            string path = Path.GetFullPath(StorePath()), temp = path + "." + Environment.ProcessId + ".tmp";
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(temp, store.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
            File.Move(temp, path, true);
            BmobDebug.Log("Bmob " + what);
        }

        private static JsonArray Rows(JsonObject store, string table)
        {
            if (!(store[table] is JsonArray rows))
            {
                store[table] = rows = new JsonArray();
            }
            return rows;
        }

        private static string Text(JsonNode node) =>
            node is JsonValue value && value.TryGetValue(out string text) ? text : node?.ToJsonString();

        private static IEnumerable<FieldInfo> Columns(Type type)
        {
            Type[] simple = { typeof(string), typeof(int), typeof(long), typeof(float), typeof(double), typeof(bool) };
            return type.GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => simple.Contains(f.FieldType));
        }

        // objectId is set by the store, not copied from the object.
        private static void Fill(JsonObject row, BmobTable data)
        {
            foreach (FieldInfo field in Columns(data.GetType()).Where(f => f.DeclaringType != typeof(BmobTable)))
            {
                object value = field.GetValue(data);
                row[field.Name] = JsonSerializer.SerializeToNode(value); // a typed column: text or number
            }
        }

        private static T Read<T>(JsonObject row) where T : BmobTable, new()
        {
            var item = new T();
            foreach (FieldInfo field in Columns(typeof(T)).Where(f => Text(row[f.Name]) != null))
            {
                try
                {
                    field.SetValue(item, Convert.ChangeType(Text(row[field.Name]), field.FieldType, Invariant));
                }
                catch (Exception e) when (e is FormatException || e is OverflowException)
                {
                }
            }
            return item;
        }

        // Number columns compare as numbers, text columns as text (so "9" is above "100"); missing values go last.
        private static int Descending(JsonNode a, JsonNode b)
        {
            if (a == null || b == null)
            {
                return (a == null).CompareTo(b == null);
            }
            bool numbers = a.GetValueKind() == JsonValueKind.Number && b.GetValueKind() == JsonValueKind.Number;
            return numbers ? b.GetValue<double>().CompareTo(a.GetValue<double>()) : string.CompareOrdinal(Text(b), Text(a));
        }
    }
}
