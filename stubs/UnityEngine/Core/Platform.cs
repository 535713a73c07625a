// Stand-in for UnityEngine's platform services: Application, Debug, Random, SystemInfo, AndroidJavaClass, Resources, TextAsset, JsonUtility, attributes, SceneManager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }
    public enum SystemLanguage { English = 10, Russian = 30 }
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        // Host switch: play Unity's play mode in the editor instead of a phone.
        public static bool isEditor;
        public static bool isMobilePlatform => !isEditor;
        /// <summary>
        /// This is always true in this stub, while Unity gives false outside play mode in the
        /// editor.
        /// </summary>
        public static bool isPlaying => true;
        public static string persistentDataPath, version, cloudProjectId;
        public static SystemLanguage systemLanguage;
        public static NetworkReachability internetReachability;
        public static int targetFrameRate;
        static bool logging;
        internal static void Log(string msg, string stack, LogType type)
        {
            Console.WriteLine(type == LogType.Log ? msg : $"[{type}] {msg}");
            if (logging) return;
            logging = true;
            try { logMessageReceived?.Invoke(msg, stack, type); } finally { logging = false; }
        }
        static Application()
        {
            persistentDataPath = Path.Combine(Path.GetTempPath(), "game-data"); version = "1.0"; cloudProjectId = ""; targetFrameRate = -1; systemLanguage = SystemLanguage.English;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool allowSceneActivation = true;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    public class Logger { public bool logEnabled = true; }

    public static class Debug
    {
        public static Logger logger { get; } = new Logger();
        public static bool isDebugBuild => true;
        static void Put(object m, LogType t, string stack = "") { if (logger.logEnabled) Application.Log(m?.ToString() ?? "Null", stack, t); }
        public static void Log(object message) => Put(message, LogType.Log);
        public static void LogWarning(object message) => Put(message, LogType.Warning);
        public static void LogError(object message) => Put(message, LogType.Error);
        public static void LogWarningFormat(string format, params object[] args) => Put(string.Format(format, args), LogType.Warning);
        public static void LogErrorFormat(string format, params object[] args) => Put(string.Format(format, args), LogType.Error);
        public static void LogException(Exception e) => Put($"{e.GetType().Name}: {e.Message}", LogType.Exception, e.StackTrace ?? "");
    }

    public static class Random
    {
        /// <summary>
        /// The generator is seeded with 1, so every run draws the same numbers, while Unity seeds
        /// its generator differently on each start.
        /// </summary>
        static System.Random rng = new(1);
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        /// <summary>
        /// This stub never returns max, as NextDouble stays below 1, while Unity's float Range
        /// includes max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
    }

    /// <summary>
    /// This stub gives a fixed string, while Unity reports the real device model.
    /// </summary>
    public static class SystemInfo { public static string deviceModel => "Stand-in Android phone"; }

    // There is no Android here: a call is logged and nothing answers it; Dispose has no Java reference to release.
    public class AndroidJavaClass : IDisposable
    {
        readonly string cls;
        public AndroidJavaClass(string className) => cls = className;
        public void CallStatic(string methodName, params object[] args) => Debug.Log($"AndroidJavaClass {cls}.{methodName}({string.Join(", ", args)})");
        public void Dispose() { }
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) => this.text = text;
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new();
        static readonly Dictionary<(string, Type), Object> blanks = new();
        // Folder that holds the Resources data files; by default the nearest Assets/Resources above the current directory.
        public static string Root;
        static string FindRoot()
        {
            for (var d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
                if (Directory.Exists(Path.Combine(d.FullName, "Assets", "Resources"))) return Path.Combine(d.FullName, "Assets", "Resources");
            return Path.Combine("Assets", "Resources");
        }
        // Registers an asset by path. A GameObject becomes a prefab: out of the scene, no messages, cloned by Instantiate.
        // Register a prefab before adding its components so that they do not wake up.
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject g) g.transform.Root.gameObject.prefab = true;
            assets[path] = asset;
        }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (assets.TryGetValue(path, out var a) && systemTypeInstance.IsInstanceOfType(a)) return a;
            // Only a .txt file becomes a TextAsset in this stub, while Unity also loads text
            // assets from other extensions such as .json or .bytes.
            var file = Path.Combine(Root ??= FindRoot(), path + ".txt");
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) && File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            if (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(TextAsset)) return null;
            // Missing art: a blank of the requested type, the same one for each load of the path.
            if (blanks.TryGetValue((path, systemTypeInstance), out var b)) return b;
            // A missing asset of any type other than Object or TextAsset yields this blank in the
            // stub, while Unity's Resources.Load returns null.
            if (systemTypeInstance == typeof(GameObject)) { var g = new GameObject(Path.GetFileName(path)); g.prefab = true; b = g; }
            else { b = (Object)Activator.CreateInstance(systemTypeInstance, true); b.name = Path.GetFileName(path); }
            return blanks[(path, systemTypeInstance)] = b;
        }
    }

    public static class JsonUtility
    {
        class Fields : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type t)
            {
                var l = new List<MemberInfo>();
                for (; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                    l.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Cloner.Serializable(f.FieldType, false)));
                return l;
            }
            protected override JsonProperty CreateProperty(MemberInfo m, MemberSerialization s)
            {
                var p = base.CreateProperty(m, s);
                p.Readable = p.Writable = true;
                if (!p.PropertyType.IsValueType && p.PropertyType != m.DeclaringType) p.ValueProvider = new NoNull(p.ValueProvider, p.PropertyType);
                return p;
            }
        }
        // Unity writes a null string, list or nested object as an empty one.
        class NoNull : IValueProvider
        {
            readonly IValueProvider inner; readonly Type t;
            public NoNull(IValueProvider inner, Type t) { this.inner = inner; this.t = t; }
            public void SetValue(object target, object value) => inner.SetValue(target, value);
            public object GetValue(object target) => inner.GetValue(target)
                ?? (t == typeof(string) ? "" : t.IsAbstract ? null : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : Activator.CreateInstance(t, true));
        }
        static readonly JsonSerializerSettings settings = new()
        {
            ContractResolver = new Fields(), ObjectCreationHandling = ObjectCreationHandling.Replace,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor, ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        };
        public static string ToJson(object obj, bool prettyPrint = false) =>
            obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);
        // As Unity, reads the whole text before it writes a field: a text that does not parse leaves the object as it was.
        public static void FromJsonOverwrite(string json, object objectToOverwrite) =>
            JsonSerializer.Create(settings).Populate(Newtonsoft.Json.Linq.JToken.ReadFrom(new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None }).CreateReader(), objectToOverwrite);
    }

    public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    /// <summary>
    /// These attributes drop their constructor arguments, while Unity's keep them in public fields
    /// such as header, tooltip, min, max and lines.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class MultilineAttribute : Attribute { public MultilineAttribute(int lines) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute { public readonly string menuItem; public ContextMenu(string itemName) => menuItem = itemName; }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public readonly Type m_Type0; public RequireComponent(Type requiredComponent) => m_Type0 = requiredComponent; }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly List<(string name, Action build)> scenes = new();
        static readonly List<(AsyncOperation op, int index)> pending = new();
        // The host registers each scene as a builder; the build index is the registration order.
        public static void Register(string name, Action build) => scenes.Add((name, build));
        static int Index(string name) => scenes.FindIndex(s => s.name == name) is int i and >= 0 ? i : throw new ArgumentException($"Scene '{name}' is not registered");
        /// <summary>
        /// This stub builds the scene at once, within this call, while Unity's LoadScene completes
        /// the load in the next frame.
        /// </summary>
        public static void LoadScene(string sceneName) => Load(Index(sceneName));
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            pending.Add((op, Index(sceneName)));
            return op;
        }
        // Async loads finish at the end of a frame: first loaded (progress 0.9), then activated when allowed.
        internal static void Pending()
        {
            foreach (var (op, i) in pending.ToArray())
            {
                if (!op.allowSceneActivation || op.progress < 0.9f) { op.progress = 0.9f; continue; }
                pending.Remove((op, i));
                Load(i);
                op.progress = 1; op.isDone = true;
            }
        }
        static void Load(int index)
        {
            foreach (var g in Engine.objects.ToArray())
                if (!g.dead && g.transform.par is null && !g.keep && !g.prefab) Object.DestroyImmediate(g);
            scenes[index].build();
            Engine.LevelLoaded(index);
        }
    }
}
