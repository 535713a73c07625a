// Stand-in for UnityEngine's Object, Component, Behaviour, MonoBehaviour and GameObject: null rule, cloning, life cycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] string nm;
        [NonSerialized] internal bool dead;
        public virtual string name { get => nm; set => nm = value; }
        static bool Null(Object o) => o is null || o.dead;
        public static bool operator ==(Object a, Object b) => Null(a) || Null(b) ? Null(a) && Null(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Null(o);
        public override bool Equals(object o) => o is Object x ? this == x : o is null && dead;
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => $"{name} ({GetType().FullName})";

        public static T Instantiate<T>(T original) where T : Object => Clone(original, null, false, null);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays = false) where T : Object => Clone(original, parent, worldPositionStays, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object => Clone(original, parent, false, (position, rotation));

        static T Clone<T>(T original, Transform parent, bool stays, (Vector3 p, Quaternion r)? at) where T : Object
        {
            if (Null(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? (original as Component)?.gameObject;
            if (src is null)
            {
                // Any Object that is neither a GameObject nor a Component gets a shallow
                // MemberwiseClone here, so its lists, arrays and class fields stay shared with the
                // original; Unity's Instantiate copies such objects through its serializer.
                var copy = (Object)original.MemberwiseClone();
                copy.name = original.name + "(Clone)";
                return (T)copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            var g = CloneTree(src, map, pairs);
            foreach (var (a, b) in pairs) Cloner.CopyFields(a, b, map);
            g.name = src.name + "(Clone)";
            if (parent is not null) g.transform.Attach(parent);
            if (at.HasValue) { g.transform.position = at.Value.p; g.transform.rotation = at.Value.r; }
            else if (stays || parent is null)
            {
                g.transform.position = src.transform.position; g.transform.rotation = src.transform.rotation;
            }
            GameObject.Refresh(g);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var g = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            g.tag = src.tag; g.layer = src.layer; g.active = src.active;
            map[src] = g;
            foreach (var c in src.comps)
            {
                var n = c is Transform ? g.transform : (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is not Transform) g.Attach(n);
                map[c] = n; pairs.Add((c, n));
            }
            foreach (var k in src.transform.kids) CloneTree(k.gameObject, map, pairs).transform.Attach(g.transform);
            return g;
        }

        public static void Destroy(Object obj) { if (!Null(obj)) Engine.doomed.Add(obj); }
        /// <summary>
        /// A Transform passes neither typed branch and is only marked dead here; Unity refuses to
        /// destroy a Transform and logs an error.
        /// </summary>
        public static void DestroyImmediate(Object obj)
        {
            if (Null(obj)) return;
            if (obj is GameObject g)
            {
                var all = g.Tree().ToList();
                var ms = all.SelectMany(x => x.comps).OfType<MonoBehaviour>().ToList();
                foreach (var m in ms) m.Kill(false);
                foreach (var m in ms) m.Kill(true);
                foreach (var x in all) { x.dead = true; foreach (var c in x.comps) c.dead = true; }
                g.transform.par?.kids.Remove(g.transform);
                g.transform.par = null;
            }
            else if (obj is Component c && c is not Transform)
            {
                if (c is MonoBehaviour m) { m.Kill(false); m.Kill(true); }
                c.dead = true; c.gameObject.comps.Remove(c);
            }
            else obj.dead = true;
        }
        /// <summary>
        /// Given a child object or its component, this keeps the child's root; Unity applies
        /// DontDestroyOnLoad only to root GameObjects and warns otherwise.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            var g = target as GameObject ?? (target as Component)?.gameObject;
            if (g is not null) g.transform.Root.gameObject.keep = true;
        }
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static Object[] FindObjectsOfType(Type type) =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps.Prepend<Object>(g)).Where(type.IsInstanceOfType).ToArray();
    }

    public class Component : Object
    {
        [NonSerialized] GameObject go;
        public GameObject gameObject { get => go; internal set => go = value; }
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        /// <summary>
        /// Read-only here; Unity's Component.tag can also set the GameObject's tag.
        /// </summary>
        public string tag => go.tag;
        public bool CompareTag(string t) => go.tag == t;
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        bool en = true;
        public bool enabled { get => en; set { if (en != value) { en = value; (this as MonoBehaviour)?.Sync(); } } }
        public bool isActiveAndEnabled => en && gameObject.activeInHierarchy;
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> comps = new();
        [NonSerialized] internal bool active = true, keep, prefab;
        public Transform transform { get; private set; }
        public GameObject gameObject => this;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            Attach(transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            Engine.objects.Add(this);
            foreach (var t in components) AddComponent(t);
        }
        internal void Attach(Component c) { c.gameObject = this; comps.Add(c); if (c is MonoBehaviour m) Engine.behaviours.Add(m); }

        public bool activeSelf => active;
        internal bool ActiveChain => active && (transform.par is null || transform.par.gameObject.ActiveChain);
        public bool activeInHierarchy => !dead && ActiveChain && !transform.Root.gameObject.prefab;
        public void SetActive(bool value) { if (active != value) { active = value; Refresh(this); } }
        internal IEnumerable<GameObject> Tree() => transform.kids.ToArray().SelectMany(k => k.gameObject.Tree()).Prepend(this);
        internal static void Refresh(GameObject g)
        {
            foreach (var c in g.comps.ToArray()) (c as MonoBehaviour)?.Sync();
            foreach (var k in g.transform.kids.ToArray()) Refresh(k.gameObject);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (var r in type.GetCustomAttributes<RequireComponent>(true))
                if (GetComponent(r.m_Type0) is null) AddComponent(r.m_Type0);
            if (type == typeof(RectTransform)) return transform = transform.ToRect();
            if (type == typeof(Transform)) return transform;
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            (c as MonoBehaviour)?.Sync();
            return c;
        }
        public Component GetComponent(Type type) => comps.FirstOrDefault(type.IsInstanceOfType);
        public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            Tree().Where(g => includeInactive || g.ActiveChain).SelectMany(g => g.comps.OfType<T>()).ToArray();
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t is not null; t = t.par)
                if (t.gameObject.ActiveChain && t.gameObject.GetComponent<T>() is T c) return c;
            return default;
        }
        static IEnumerable<GameObject> Live => Engine.objects.Where(g => g.activeInHierarchy);
        public static GameObject Find(string name)
        {
            var parts = name.Split('/');
            bool rooted = name.StartsWith("/");
            return Live.FirstOrDefault(g =>
            {
                var t = g.transform;
                for (int i = parts.Length - 1; i >= (rooted ? 1 : 0); i--, t = t.par)
                    if (t is null || t.gameObject.name != parts[i]) return false;
                return !rooted || t is null;
            });
        }
        public static GameObject FindGameObjectWithTag(string tag) => Live.FirstOrDefault(g => g.tag == tag);
        /// <summary>
        /// A Plane gets a flat 10 by 10 BoxCollider here where Unity gives it a MeshCollider; this
        /// PrimitiveType has only Cube and Plane.
        /// </summary>
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var g = new GameObject(type.ToString());
            g.AddComponent<MeshFilter>(); g.AddComponent<MeshRenderer>();
            if (type == PrimitiveType.Plane) g.AddComponent<BoxCollider>().size = new Vector3(10, 0, 10);
            else g.AddComponent<BoxCollider>();
            return g;
        }
    }

    public enum PrimitiveType { Cube = 3, Plane = 4 }

    // Copies a component's fields into its clone the way Unity's serializer does.
    static class Cloner
    {
        static readonly Assembly Stubs = typeof(Object).Assembly;
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth = 0)
        {
            for (var t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(All))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (t.Assembly != Stubs && (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsInitOnly || !Serializable(f.FieldType))) continue;
                    f.SetValue(dst, Copy(f.GetValue(src), map, depth));
                }
        }

        // Unity's rule for serialized field types; `objects` says whether engine-object references count.
        internal static bool Serializable(Type t, bool objects = true) =>
            typeof(Object).IsAssignableFrom(t) ? objects : t.IsPrimitive || t.IsEnum || t == typeof(string) || t.Assembly == Stubs
            || (t.IsArray ? Serializable(t.GetElementType(), objects)
                : t.IsGenericType ? t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0], objects)
                : t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly);

        static object Copy(object v, Dictionary<object, object> map, int depth)
        {
            switch (v)
            {
                // A null field stays null in the clone; Unity's serializer fills a null field of a
                // [Serializable] plain class with a new default instance.
                case null: return null;
                case Object o: return map.TryGetValue(o, out var r) ? r : o;
                case string or ValueType: return v;
                case Delegate d:
                    return Delegate.Combine(d.GetInvocationList().Select(x =>
                        x.Target is not null && map.TryGetValue(x.Target, out var nt) ? Delegate.CreateDelegate(x.GetType(), nt, x.Method) : x).ToArray());
            }
            if (depth > 8) return v;
            var t = v.GetType();
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
                return na;
            }
            if (t.IsGenericType && t.Namespace == "System.Collections.Generic")
            {
                var n = Activator.CreateInstance(t);
                if (v is IDictionary d) foreach (DictionaryEntry e in d) ((IDictionary)n)[Copy(e.Key, map, depth + 1)] = Copy(e.Value, map, depth + 1);
                else if (v is IList l) foreach (var e in l) ((IList)n).Add(Copy(e, map, depth + 1));
                else return v;
                return n;
            }
            if (t.Assembly != Stubs && !t.IsDefined(typeof(SerializableAttribute), false)) return v;
            if (t.Assembly == typeof(object).Assembly) return v;
            object c;
            try { c = Activator.CreateInstance(t, true); } catch { c = RuntimeHelpers.GetUninitializedObject(t); }
            CopyFields(v, c, map, depth + 1);
            return c;
        }
    }
}
