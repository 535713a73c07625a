// Stand-in for UnityEngine's rendering types (renderers, meshes, materials, textures, sprites, TextMesh, Canvas, QualitySettings): plain holders, nothing is drawn.
using System.Collections.Generic;
namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>(), scales = new Dictionary<string, Vector2>();
        internal Renderer owner;
        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            offsets = new Dictionary<string, Vector2>(source.offsets);
            scales = new Dictionary<string, Vector2>(source.scales);
        }
        public void SetTextureOffset(string prop, Vector2 v) => offsets[prop] = v;
        public void SetTextureScale(string prop, Vector2 v) => scales[prop] = v;
        public Vector2 mainTextureOffset { get => offsets.TryGetValue("_MainTex", out var v) ? v : Vector2.zero; set => offsets["_MainTex"] = value; }
        public Vector2 mainTextureScale { get => scales.TryGetValue("_MainTex", out var v) ? v : new Vector2(1, 1); set => scales["_MainTex"] = value; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        // Like Unity, reading .material gives this renderer its own copy of the shared material the first time.
        public Material material
        {
            get
            {
                if (sharedMaterial != null && sharedMaterial.owner != this)
                    sharedMaterial = new Material(sharedMaterial) { owner = this, name = sharedMaterial.name + " (Instance)" };
                return sharedMaterial;
            }
            set => sharedMaterial = value;
        }
    }
    public class MeshRenderer : Renderer { }

    public class Mesh : Object
    {
        Vector3[] v = new Vector3[0];
        public Vector3[] vertices { get => (Vector3[])v.Clone(); set => v = (Vector3[])value.Clone(); }
        public int vertexCount => v.Length;
        public void CombineMeshes(CombineInstance[] combine)
        {
            var all = new List<Vector3>();
            foreach (var c in combine)
                if (c.mesh != null) foreach (var p in c.mesh.v) all.Add(c.transform.MultiplyPoint(p));
            v = all.ToArray();
        }
    }
    public struct CombineInstance { public Mesh mesh; public int subMeshIndex; public Matrix4x4 transform; }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
    }

    public class Texture : Object
    {
        Color[] px;
        public int width { get; }
        public int height { get; }
        protected Texture(int width, int height) { this.width = width; this.height = height; px = new Color[width * height]; }
        /// <summary>
        /// Coordinates outside the texture are always clamped to the edge here. In Unity, GetPixel
        /// follows the texture's wrap mode, and with the default Repeat mode the coordinates wrap
        /// around.
        /// </summary>
        int At(int x, int y) => Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1);
        public Color GetPixel(int x, int y) => px.Length == 0 ? Color.clear : px[At(x, y)];
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) px[At(x, y)] = c; }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        public RenderTexture(int width, int height, int depth) : base(width, height) { }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : base(width, height) { }
        // Copies the rect from the active render texture (nothing there reads as clear, like an empty screen).
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    SetPixel(destX + x, destY + y, RenderTexture.active == null ? Color.clear : RenderTexture.active.GetPixel((int)source.x + x, (int)source.y + y));
        }
        /// <summary>
        /// Apply does nothing here, because SetPixel already writes into the stored array. In
        /// Unity, Apply is what uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            if (texture == null || rect.x < 0 || rect.y < 0 || rect.x + rect.width > texture.width || rect.y + rect.height > texture.height)
            {
                Debug.LogError("Could not create sprite: the rect lies outside the texture");
                return null;
            }
            return new Sprite { texture = texture, rect = rect, pivot = pivot };
        }
    }

    public class TextMesh : Component { public string text = ""; }

    public class Canvas : Behaviour { public float referencePixelsPerUnit = 100; }

    public enum ShadowQuality { Disable, HardOnly, All }
    public enum ShadowResolution { Low, Medium, High, VeryHigh }
    public enum ShadowProjection { CloseFit, StableFit }

    public static class QualitySettings
    {
        const int Levels = 6;
        static int level = Levels - 1;
        public static ShadowQuality shadows = ShadowQuality.All;
        public static ShadowResolution shadowResolution = ShadowResolution.Medium;
        public static ShadowProjection shadowProjection = ShadowProjection.StableFit;
        public static float shadowDistance = 150;
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index) => level = Mathf.Clamp(index, 0, Levels - 1);
    }
}
