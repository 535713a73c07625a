// Stand-in for UnityEngine's Input, Touch, Screen, Camera, colliders, Physics, RaycastHit and LayerMask.
using System;
using System.Collections.Generic;
using System.Linq;
namespace UnityEngine
{
    public struct Touch { public Vector2 position; }

    // The host sets the pointer, buttons, keys and touches before each Engine.Frame(); down/up last one frame.
    public static class Input
    {
        static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
        static readonly HashSet<string> keysDown = new();
        static Touch[] touchList = Array.Empty<Touch>();
        static GameObject pressed;
        public static Vector3 mousePosition { get; set; }
        public static bool multiTouchEnabled = true;
        public static bool GetMouseButton(int b) => held[b];
        public static bool GetMouseButtonDown(int b) => down[b];
        public static bool GetMouseButtonUp(int b) => up[b];
        /// <summary>
        /// A key name that Unity does not know gives false in this stub, while Unity throws an
        /// ArgumentException for it.
        /// </summary>
        public static bool GetKeyDown(string name) => keysDown.Contains(name);
        public static int touchCount => touchList.Length;
        public static Touch GetTouch(int i) => touchList[i];

        public static void SetMouseButton(int b, bool pressed)
        {
            if (held[b] == pressed) return;
            held[b] = pressed;
            (pressed ? down : up)[b] = true;
        }
        public static void PressKey(string name) => keysDown.Add(name);
        public static void SetTouches(params Vector2[] positions) => touchList = positions.Select(p => new Touch { position = p }).ToArray();

        // OnMouseDown/OnMouseUp/OnMouseOver for the collider under the pointer, as Unity sends them before Update.
        internal static void MouseMessages()
        {
            var cam = Camera.main;
            GameObject over = null;
            if (cam != null && Physics.Raycast(cam.ScreenPointToRay(mousePosition), out var hit, Mathf.Infinity, Physics.DefaultRaycastLayers))
                over = hit.collider.gameObject;
            if (over != null) Send(over, "OnMouseOver");
            if (down[0] && over != null) Send(pressed = over, "OnMouseDown");
            if (up[0] && pressed != null) { Send(pressed, "OnMouseUp"); pressed = null; }
        }
        static void Send(GameObject g, string msg)
        {
            foreach (var m in g.GetComponents<MonoBehaviour>()) if (m.onNow) Engine.Send(m, msg);
        }
        internal static void EndFrame() { Array.Clear(down); Array.Clear(up); keysDown.Clear(); }
    }

    public static class Screen
    {
        /// <summary>
        /// This stub fixes the screen at 1080 by 1920 at 420 dpi, whatever the display, unlike
        /// Unity, which reports the real screen.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
        public static float dpi => 420;
    }

    public class Camera : Behaviour
    {
        const float Near = 0.3f;
        public float fieldOfView = 60;
        public RenderTexture targetTexture;
        public static Camera main => Engine.objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
        float Tan => MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2);
        float Aspect => (float)Screen.width / Screen.height;
        public Ray ScreenPointToRay(Vector3 p)
        {
            var d = transform.rotation * new Vector3((p.x / Screen.width * 2 - 1) * Tan * Aspect, (p.y / Screen.height * 2 - 1) * Tan, 1);
            return new Ray(transform.position + d * Near, d);
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            var l = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            return new Vector3((l.x / l.z / (Tan * Aspect) + 1) / 2 * Screen.width, (l.y / l.z / Tan + 1) / 2 * Screen.height, l.z);
        }
        // There is no renderer here; a render leaves targetTexture as it is.
        public void Render() { }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform => collider?.transform;
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        internal virtual Bounds Box => new Bounds(transform.position, Vector3.zero);
        public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = default;
            if (!enabled || !gameObject.activeInHierarchy || !Hit(ray, out float t, out var n) || t > maxDistance) return false;
            hit = new RaycastHit { point = ray.GetPoint(t), normal = n, distance = t, collider = this };
            return true;
        }
        // The world-space box of the collider, hit with the slab method.
        internal virtual bool Hit(Ray r, out float t, out Vector3 n)
        {
            var b = Box; t = 0; n = Vector3.zero;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float o = r.origin[i], d = r.direction[i], lo = b.min[i], hi = b.max[i];
                if (MathF.Abs(d) < 1e-9f) { if (o < lo || o > hi) return false; continue; }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > near) { near = t1; n = Vector3.zero; n[i] = d > 0 ? -1 : 1; }
                far = MathF.Min(far, t2);
            }
            if (near > far || far < 0) return false;
            // In this stub a ray that starts inside the box hits it at distance 0, unlike Unity,
            // where a ray cast from inside a collider does not hit that collider.
            if (near < 0) { near = 0; n = -r.direction; }
            t = near;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        /// <summary>
        /// A rotated box is tested as the axis-aligned box around its eight corners, so it can be
        /// hit where Unity's oriented box would be missed.
        /// </summary>
        internal override Bounds Box
        {
            get
            {
                Vector3 lo = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), hi = -lo;
                for (int i = 0; i < 8; i++)
                {
                    var c = transform.TransformPoint(center + Vector3.Scale(size / 2, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1)));
                    lo = Vector3.Min(lo, c); hi = Vector3.Max(hi, c);
                }
                return new Bounds((lo + hi) / 2, hi - lo);
            }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        float R { get { var s = transform.lossyScale; return radius * MathF.Max(MathF.Abs(s.x), MathF.Max(MathF.Abs(s.y), MathF.Abs(s.z))); } }
        internal override Bounds Box => new Bounds(transform.TransformPoint(center), Vector3.one * 2 * R);
        internal override bool Hit(Ray r, out float t, out Vector3 n)
        {
            Vector3 c = transform.TransformPoint(center), oc = r.origin - c;
            float b = Vector3.Dot(oc, r.direction), q = b * b - (Vector3.Dot(oc, oc) - R * R);
            t = 0; n = Vector3.zero;
            if (q < 0) return false;
            t = -b - MathF.Sqrt(q);
            // The same holds for a sphere: an origin inside it gives a hit at distance 0, which
            // Unity does not report.
            if (t < 0) t = -b + MathF.Sqrt(q) < 0 ? -1 : 0;
            if (t < 0) return false;
            n = (r.GetPoint(t) - c).normalized;
            return true;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static bool queriesHitTriggers = true;
        static IEnumerable<Collider> Live(int mask) => Engine.objects.Where(g => g.activeInHierarchy && (mask & (1 << g.layer)) != 0)
            .SelectMany(g => g.comps.OfType<Collider>()).Where(c => c.enabled && (queriesHitTriggers || !c.isTrigger));
        public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) => Raycast(ray, out _, maxDistance, layerMask);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            bool any = false;
            foreach (var c in Live(layerMask))
                if (c.Raycast(ray, out var h, maxDistance) && (!any || h.distance < hitInfo.distance)) { hitInfo = h; any = true; }
            return any;
        }
        /// <summary>
        /// This stub ignores orientation and compares each collider by its axis-aligned bounds,
        /// while Unity tests the rotated box against the actual collider shapes.
        /// </summary>
        public static bool CheckBox(Vector3 center, Vector3 halfExtents, Quaternion orientation = default, int layermask = DefaultRaycastLayers)
        {
            Vector3 lo = center - halfExtents, hi = center + halfExtents;
            return Live(layermask).Any(c =>
            {
                var b = c.Box;
                return b.min.x <= hi.x && b.max.x >= lo.x && b.min.y <= hi.y && b.max.y >= lo.y && b.min.z <= hi.z && b.max.z >= lo.z;
            });
        }
    }

    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Ground", "InputAggregator", "IgnoreRayCastCustom" };
        public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName);
    }
}
