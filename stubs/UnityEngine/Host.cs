// Stand-in for the Unity engine (UnityEngine): the scene, the frame loop that the host drives
// (Awake, Start, FixedUpdate, Update, coroutines, tweens, late destroys), Instantiate and Destroy,
// taps on UI objects, messages to named objects, and what the screen shows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<Object> pendingDestroy = new List<Object>();
        internal static bool loaded;
        static List<Coroutine> coroutines = new List<Coroutine>();
        static Queue<string[]> messages = new Queue<string[]>();
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static double fixedTime;

        /// <summary>Where the host's lines go: Debug.Log, the device's calls, sounds, refusals.</summary>
        public static Action<string> Output = Console.WriteLine;
        /// <summary>Exceptions that escaped a script, as Unity logs them and goes on.</summary>
        public static readonly List<string> Errors = new List<string>();
        /// <summary>Set when the program is asked to end (Application.Quit, the device's exitGame).</summary>
        public static bool QuitRequested;
        /// <summary>Raised once a frame after the Updates with the scaled and unscaled frame time.</summary>
        public static event Action<float, float> Ticked;

        public static void Print(string line) { Output(line); }

        /// <summary>Unloads the scene and sets the device up: its data folder, id, platform and channel.</summary>
        public static void Configure(string dataPath, string deviceId, RuntimePlatform platform, string market)
        {
            foreach (GameObject go in roots.ToArray()) DestroyNow(go);
            roots.Clear(); pendingDestroy.Clear(); coroutines.Clear(); messages.Clear(); Errors.Clear();
            loaded = false; QuitRequested = false; fixedTime = 0;
            Time.Reset();
            Input.acceleration = new Vector3(0, 0, -1);
            Application.persistentDataPath = dataPath;
            Application.platform = platform;
            SystemInfo.deviceUniqueIdentifier = deviceId;
            Device.market = market;
            PlayerPrefs.Reload();
        }

        /// <summary>Loads the scene built so far: every active object's Awake, then the device's start.</summary>
        public static void Load()
        {
            loaded = true;
            foreach (GameObject go in roots.ToArray()) WakeTree(go);
            Device.Started();
        }

        public static void Frame(int count = 1)
        {
            for (int n = 0; n < count && !QuitRequested; n++)
            {
                Time.Advance();
                while (messages.Count > 0)
                {
                    string[] m = messages.Dequeue();
                    Send(m[0], m[1], m[2]);
                }
                List<MonoBehaviour> all = Behaviours();
                foreach (MonoBehaviour b in all)
                {
                    if (!Live(b) || b.started) continue;
                    b.started = true;
                    Call(b, "Start");
                }
                fixedTime += Time.deltaTime;
                while (fixedTime >= Time.fixedDeltaTime - 1e-6)
                {
                    fixedTime -= Time.fixedDeltaTime;
                    Time.inFixedStep = true;
                    foreach (MonoBehaviour b in all) if (Live(b) && b.started) Call(b, "FixedUpdate");
                    Time.inFixedStep = false;
                }
                foreach (MonoBehaviour b in all) if (Live(b) && b.started) Call(b, "Update");
                foreach (Coroutine co in coroutines.ToArray()) Resume(co);
                coroutines.RemoveAll(co => co.done);
                if (Ticked != null) Ticked(Time.deltaTime, Time.unscaledDeltaTime);
                FlushDestroy();
            }
        }

        static bool Live(MonoBehaviour b) { return b && b.enabled && b.gameObject.activeInHierarchy; }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in ActiveObjects()) list.AddRange(go.components.OfType<MonoBehaviour>());
            return list;
        }

        internal static List<GameObject> ActiveObjects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in roots.ToArray()) Walk(go.transform, list);
            return list;
        }

        static void Walk(Transform t, List<GameObject> list)
        {
            if (t.gameObject.destroyed || !t.gameObject.activeSelf) return;
            list.Add(t.gameObject);
            foreach (Transform c in t.children.ToArray()) Walk(c, list);
        }

        internal static void Wake(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null || b.awoken) return;
            b.awoken = true;
            // Only Awake runs here. Unity also calls OnEnable right after Awake on an enabled
            // behaviour, and this code never does.
            Call(b, "Awake");
        }

        internal static void WakeTree(GameObject go)
        {
            if (!loaded || !go.activeInHierarchy) return;
            List<GameObject> list = new List<GameObject>();
            Walk(go.transform, list);
            foreach (GameObject g in list) foreach (Component c in g.components.ToArray()) if (g.activeInHierarchy) Wake(c);
        }

        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            string key = type.FullName + "." + name + "/" + args;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                MethodInfo[] ms = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1).ToArray();
                found = ms.FirstOrDefault(m => m.GetParameters().Length == (args == 1 ? 1 : 0)) ?? ms.FirstOrDefault();
            }
            methods[key] = found;
            return found;
        }

        static void Call(MonoBehaviour b, string name)
        {
            MethodInfo m = FindMethod(b.GetType(), name, 0);
            if (m != null && m.GetParameters().Length == 0) Invoke(b, m, null);
        }

        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            return null;
        }

        internal static void Report(Exception e)
        {
            Errors.Add(e.ToString());
            Print("exception: " + e.GetType().Name + ": " + e.Message + " " + (e.StackTrace ?? "").Split('\n')[0].Trim());
        }

        // ---- Instantiate and Destroy ----

        internal static Object Clone(Object original)
        {
            GameObject src = original is Component ? ((Component)original).gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(src, null, map);
            copy.name = src.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> p in map.ToArray())
                if (p.Key is Component) CopyFields((Component)p.Key, (Component)p.Value, map);
            WakeTree(copy);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = src.transform is RectTransform ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
            go.tag = src.tag;
            go.layer = src.layer;
            go.activeSelfValue = src.activeSelfValue;
            map[src] = go;
            map[src.transform] = go.transform;
            if (parent != null)
            {
                roots.Remove(go);
                go.transform.parentRef = parent;
                parent.children.Add(go.transform);
            }
            foreach (Component c in src.components.Skip(1))
            {
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(n);
                map[c] = n;
            }
            foreach (Transform child in src.transform.children) CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        // Engine components copy all their state; scripts copy their public and [SerializeField] fields.
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            Object mapped;
            if (!ReferenceEquals(o, null)) return map.TryGetValue(o, out mapped) ? mapped : o;
            Array a = value as Array;
            if (a != null)
            {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            IList list = value as IList;
            if (list != null && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object x in list) copy.Add(Remap(x, map));
                return copy;
            }
            // Unity's Instantiate copies serializable plain class instances by value. Here any
            // value that is not a UnityEngine Object, an array or a generic list keeps its
            // reference, so the clone and the original share that instance.
            return value;
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            GameObject go = obj as GameObject;
            Component c = obj as Component;
            if (go != null)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component k in go.components.ToArray()) if (!(k is Transform)) DestroyNow(k);
                go.destroyed = true;
                go.transform.destroyed = true;
                Transform p = go.transform.parent;
                if (p == null) roots.Remove(go); else p.children.Remove(go.transform);
            }
            else if (c is Transform) DestroyNow(c.gameObject);
            else if (c != null)
            {
                // Unity calls OnDisable before OnDestroy on an enabled, active behaviour; this
                // stub skips OnDisable and goes straight to OnDestroy.
                if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) Call((MonoBehaviour)c, "OnDestroy");
                c.destroyed = true;
                c.owner.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void FlushDestroy()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
        }

        // ---- Coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Resume(Coroutine co)
        {
            if (co.done) return;
            if (!co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; return; }
            if (co.lastFrame == Time.frameCount) return;
            object w = co.wait;
            bool ready = w is WaitForSeconds ? Time.time >= co.resumeAt
                : w is WaitForSecondsRealtime ? Time.unscaledTime >= co.resumeAt
                : w is AsyncOperation ? ((AsyncOperation)w).isDone
                : w is Coroutine ? ((Coroutine)w).done
                : true;
            if (ready) Step(co);
        }

        static void Step(Coroutine co)
        {
            co.lastFrame = Time.frameCount;
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Report(e); co.done = true; return; }
                if (!moved) { co.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
                co.wait = y;
                if (y is WaitForSeconds) co.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
                if (y is WaitForSecondsRealtime) co.resumeAt = Time.unscaledTime + ((WaitForSecondsRealtime)y).seconds;
                return;
            }
            co.done = true;
        }

        // ---- What the host delivers: taps, typed text, messages, tilt ----

        /// <summary>A message to a named object, as the device's UnitySendMessage does.</summary>
        public static void Send(string objectName, string method, string arg)
        {
            GameObject go = GameObject.Find(objectName);
            if (go == null) Print("refused: no active object " + objectName + " for " + method);
            else go.SendMessage(method, arg);
            FlushDestroy();
        }

        /// <summary>The device's messages arrive at the start of the next frame.</summary>
        internal static void Post(string objectName, string method, string arg)
        {
            messages.Enqueue(new[] { objectName, method, arg });
        }

        /// <summary>Taps the object at path; false, with a line saying why, when the tap can't land.</summary>
        public static bool Click(string path)
        {
            GameObject go = GameObject.Find(path);
            string why = go == null ? "not found or inactive" : null;
            for (Transform t = go == null ? null : go.transform; t != null && why == null; t = t.parent)
            {
                CanvasGroup g = t.GetComponent<CanvasGroup>();
                if (g == null || !g.enabled) continue;
                if (!g.blocksRaycasts) why = "blocked by the CanvasGroup on " + t.name;
                if (g.ignoreParentGroups) break;
            }
            Button button = go == null ? null : go.GetComponent<Button>();
            if (why == null && button != null && !button.enabled) why = "button disabled";
            if (why != null)
            {
                Print("refused: click " + path + " (" + why + ")");
                return false;
            }
            PointerEventData data = new PointerEventData();
            Execute<IPointerDownHandler>(go, h => h.OnPointerDown(data));
            Execute<IPointerUpHandler>(go, h => h.OnPointerUp(data));
            Execute<IPointerClickHandler>(go, h => h.OnPointerClick(data));
            FlushDestroy();
            return true;
        }

        static void Execute<T>(GameObject go, Action<T> action)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                T[] handlers = t.gameObject.components.OfType<T>().Where(h => !(h is Behaviour) || ((Behaviour)(object)h).enabled).ToArray();
                if (handlers.Length == 0) continue;
                foreach (T h in handlers)
                {
                    try { action(h); }
                    catch (Exception e) { Report(e); }
                }
                return;
            }
        }

        public static bool Type(string path, string text)
        {
            GameObject go = GameObject.Find(path);
            InputField field = go == null ? null : go.GetComponent<InputField>();
            if (field == null)
            {
                Print("refused: type " + path + " (no active InputField)");
                return false;
            }
            field.text = text;
            return true;
        }

        public static void Tilt(float x, float y)
        {
            Input.acceleration = new Vector3(x, y, -1);
        }

        /// <summary>Every visible, non-empty Text under path (all roots when null), as "path: text".</summary>
        public static List<string> VisibleTexts(string path = null)
        {
            List<string> lines = new List<string>();
            IEnumerable<GameObject> tops = path == null ? roots.ToArray() : new[] { GameObject.Find(path) }.Where(g => g != null);
            foreach (GameObject top in tops)
                foreach (Text text in top.GetComponentsInChildren<Text>())
                    if (text.enabled && !string.IsNullOrEmpty(text.text) && Visible(text.transform))
                        lines.Add(PathOf(text.transform) + ": " + text.text);
            return lines;
        }

        static bool Visible(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                CanvasGroup g = t.GetComponent<CanvasGroup>();
                if (g == null || !g.enabled) continue;
                if (g.alpha <= 0.001f) return false;
                if (g.ignoreParentGroups) return true;
            }
            return true;
        }

        static string PathOf(Transform t)
        {
            return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float resumeAt;
        internal int lastFrame;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal float seconds;
        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public static class Time
    {
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime * (timeScale > 0 ? 1 : 0) : unscaledDeltaTime * timeScale; } }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float timeScale = 1f;
        /// <summary>
        /// Unity's default fixed step is 0.02 s. Here it is 1/60 s, the same as the frame time
        /// Advance uses, so at timeScale 1 each Frame runs exactly one FixedUpdate; the 1e-6 in
        /// Frame absorbs the float rounding of 1/60.
        /// </summary>
        public static float fixedDeltaTime = 1f / 60f;
        public static int frameCount { get; private set; }
        internal static bool inFixedStep;

        internal static void Reset()
        {
            unscaledDeltaTime = 0; time = 0; unscaledTime = 0; timeScale = 1f; frameCount = 0;
        }

        internal static void Advance()
        {
            frameCount++;
            // Every frame lasts exactly 1/60 s of unscaled time, whatever real time passes, where
            // Unity measures the real elapsed time. Sixty Frame calls at timeScale 1 therefore
            // move time and unscaledTime on by 1 s.
            unscaledDeltaTime = 1f / 60f;
            unscaledTime += unscaledDeltaTime;
            time += unscaledDeltaTime * timeScale;
        }
    }
}
