// Stand-in for the Unity engine: rendering (cameras, renderers, materials, textures, meshes, particles, lightmaps).
// Nothing is drawn: each object keeps the values it is given; the camera's projection is real math.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12 }
    public enum MeshTopology { Triangles = 0, Quads = 2, Lines = 3, LineStrip = 4, Points = 5 }
    public enum LightmapsMode { Single = 0, Dual = 1, Directional = 2, NonDirectional = 0, CombinedDirectional = 1, SeparateDirectional = 2 }
    public enum ColorSpace { Uninitialized = -1, Gamma = 0, Linear = 1 }

    public class Shader : Object
    {
        /// <summary>
        /// Always builds a new Shader with the given name, so it never gives null; Unity's
        /// Shader.Find gives null when no shader of that name exists.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        // A copy made by Instantiate shares this box at first; the copy then takes properties of its own.
        sealed class Box { public Material owner; public Dictionary<string, object> map = new Dictionary<string, object>(); }
        Box box;
        Dictionary<string, object> props
        {
            get
            {
                if (box == null) box = new Box { owner = this };
                else if (box.owner != (object)this) box = new Box { owner = this, map = new Dictionary<string, object>(box.map) };
                return box.map;
            }
        }
        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader; renderQueue = source.renderQueue;
            foreach (var p in source.props) props[p.Key] = p.Value;
        }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Vector2 mainTextureOffset { get => Get("_MainTex_offset", Vector2.zero); set => SetTextureOffset("_MainTex", value); }
        public void SetTextureOffset(string n, Vector2 v) => props[n + "_offset"] = v;
        T Get<T>(string n, T def) => props.TryGetValue(n, out object v) && v is T t ? t : def;
        public bool HasProperty(string n) => props.ContainsKey(n);
        public void SetColor(string n, Color c) => props[n] = c;
        public Color GetColor(string n) => Get(n, Color.white);
        public void SetFloat(string n, float v) => props[n] = v;
        public float GetFloat(string n) => Get(n, 0f);
        public void SetVector(string n, Vector4 v) => props[n] = v;
        public void SetTexture(string n, Texture t) => props[n] = t;
        public Texture GetTexture(string n) => Get<Texture>(n, null);
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
        /// <summary>
        /// format and mipmap are ignored and no pixel memory is kept; only width and height are
        /// stored.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width; this.height = height;
        }
        // Reads the size from a PNG or JPEG header; the picture itself is not decoded (nothing draws it).
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24) return false;
            if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                width = BE(data, 16, 4); height = BE(data, 20, 4);
                return true;
            }
            if (data[0] == 0xFF && data[1] == 0xD8)
            {
                for (int i = 2; i + 9 < data.Length;)
                {
                    if (data[i] != 0xFF) { i++; continue; }
                    int m = data[i + 1];
                    if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
                    {
                        height = BE(data, i + 5, 2); width = BE(data, i + 7, 2);
                        return true;
                    }
                    i += 2 + BE(data, i + 2, 2);
                }
            }
            return false;
        }
        static int BE(byte[] d, int o, int n) { int v = 0; for (int i = 0; i < n; i++) v = (v << 8) | d[o + i]; return v; }
    }

    public struct BoneWeight
    {
        public int boneIndex0, boneIndex1, boneIndex2, boneIndex3;
        public float weight0, weight1, weight2, weight3;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector4[] tangents { get; set; } = new Vector4[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public int[] triangles { get; set; } = new int[0];
        public BoneWeight[] boneWeights { get; set; } = new BoneWeight[0];
        public Matrix4x4[] bindposes { get; set; } = new Matrix4x4[0];
        public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; tangents = new Vector4[0]; uv = new Vector2[0]; colors = new Color[0]; triangles = new int[0]; boneWeights = new BoneWeight[0]; }
        /// <summary>
        /// topology and submesh are ignored and the indices simply replace triangles, whereas Unity
        /// keeps indices and topology for each submesh.
        /// </summary>
        public void SetIndices(int[] indices, MeshTopology topology, int submesh) => triangles = indices;
        public void MarkDynamic() { }
    }

    public class MeshFilter : Component
    {
        Mesh meshValue;
        bool owned;
        public Mesh sharedMesh { get => meshValue; set { meshValue = value; owned = false; } }
        // Reading mesh gives this filter its own copy, as the engine does.
        public Mesh mesh
        {
            get
            {
                if (meshValue == null) meshValue = new Mesh();
                else if (!owned) meshValue = Instantiate(meshValue);
                owned = true;
                return meshValue;
            }
            set { meshValue = value; owned = true; }
        }
    }

    public class Renderer : Component
    {
        Material[] mats = new Material[0];
        public bool enabled { get; set; } = true;
        public bool castShadows { get; set; } = true;
        public bool receiveShadows { get; set; } = true;
        public bool useLightProbes { get; set; }
        /// <summary>
        /// True whenever the renderer is enabled and its object is active in the hierarchy; Unity's
        /// isVisible is true only while some camera actually renders it.
        /// </summary>
        public bool isVisible => enabled && gameObject != null && gameObject.activeInHierarchy;
        public Material sharedMaterial { get => mats.Length > 0 ? mats[0] : null; set { mats = new[] { value }; owned = false; } }
        public Material[] sharedMaterials { get => (Material[])mats.Clone(); set { mats = (Material[])(value ?? new Material[0]).Clone(); owned = false; } }
        // Reading material gives this renderer its own copy, as the engine does.
        public Material material
        {
            get
            {
                if (mats.Length == 0 || mats[0] == null) return null;
                if (!owned) { mats = (Material[])mats.Clone(); mats[0] = new Material(mats[0]) { name = mats[0].name + " (Instance)" }; owned = true; }
                return mats[0];
            }
            set { sharedMaterial = value; owned = true; }
        }
        bool owned;
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
        public Transform rootBone { get; set; }
        public Transform[] bones { get; set; } = new Transform[0];
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];
        Color startColor = Color.white, endColor = Color.white;
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
        public void SetVertexCount(int count) => Array.Resize(ref points, count);
        public void SetPosition(int index, Vector3 position) => points[index] = position;
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        /// <summary>
        /// Kept but never acted on: nothing destroys the object when the trail ends, unlike Unity
        /// when autodestruct is set.
        /// </summary>
        public bool autodestruct { get; set; }
    }

    public class Skybox : Behaviour
    {
        public Material material { get; set; }
    }

    public class Camera : Behaviour
    {
        static Camera[] Live() => Array.FindAll(FindObjectsOfType<Camera>(), c => c.enabled);
        public static Camera main => Array.Find(Live(), c => c.gameObject.tag == "MainCamera");
        public static Camera mainCamera => main;
        public static Camera[] allCameras => Live();
        public static int allCamerasCount => Live().Length;

        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float orthographicSize { get; set; } = 5f;
        public bool orthographic { get; set; }
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public Rect pixelRect
        {
            get => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
            set => rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height);
        }
        public int pixelWidth => (int)pixelRect.width;
        public int pixelHeight => (int)pixelRect.height;
        public float aspect => pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f;

        // Half size of the view at distance 1 (perspective) or in world units (orthographic).
        Vector2 HalfView()
        {
            float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(h * aspect, h);
        }
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            Vector2 hv = HalfView();
            float d = orthographic ? 1f : (Mathf.Abs(l.z) < 1e-6f ? 1e-6f : l.z);
            return new Vector3(l.x / d / hv.x * 0.5f + 0.5f, l.y / d / hv.y * 0.5f + 0.5f, l.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector2 hv = HalfView();
            float d = orthographic ? 1f : v.z;
            Vector3 l = new Vector3((v.x - 0.5f) * 2f * hv.x * d, (v.y - 0.5f) * 2f * hv.y * d, v.z);
            return transform.position + transform.rotation * l;
        }
        public Vector3 ScreenToViewportPoint(Vector3 s)
        {
            Rect r = pixelRect;
            return new Vector3((s.x - r.x) / r.width, (s.y - r.y) / r.height, s.z);
        }
        public Vector3 ViewportToScreenPoint(Vector3 v)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p) => ViewportToScreenPoint(WorldToViewportPoint(p));
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(ScreenToViewportPoint(s));
        public Ray ScreenPointToRay(Vector3 s)
        {
            Vector3 v = ScreenToViewportPoint(s);
            Vector3 a = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
            Vector3 b = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane + 1f));
            return new Ray(a, b - a);
        }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
    }

    public class ParticleSystem : Component
    {
        bool playing;
        public float startSize { get; set; } = 1f;
        public float startSpeed { get; set; } = 5f;
        public float startLifetime { get; set; } = 5f;
        public float duration { get; set; } = 5f;
        public bool loop { get; set; } = true;
        /// <summary>
        /// Nothing is simulated, so isPlaying stays true after Play until Stop is called, even when
        /// loop is false and duration has passed; in Unity it turns false once such a system
        /// finishes.
        /// </summary>
        public bool isPlaying => playing;
        public void Play() => playing = true;
        public void Stop() => playing = false;
        /// <summary>
        /// withChildren is ignored and only this system stops; Unity with true also stops the child
        /// particle systems.
        /// </summary>
        public void Stop(bool withChildren) => playing = false;
        public void Clear() { }
    }

    public class ParticleEmitter : Component
    {
        public bool emit { get; set; } = true;
    }

    public class LightmapData
    {
        public Texture2D lightmapFar { get; set; }
        public Texture2D lightmapNear { get; set; }
    }

    public static class LightmapSettings
    {
        public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
        public static LightmapsMode lightmapsMode { get; set; }
        public static ColorSpace bakedColorSpace { get; set; }
    }

    public static class RenderSettings
    {
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
    }

    public static class QualitySettings
    {
        static int level = 2;
        /// <summary>
        /// A fixed list of six names in this stub; Unity reads the names from the project's quality
        /// settings.
        /// </summary>
        public static string[] names => new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index) => level = Mathf.Clamp(index, 0, names.Length - 1);
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => SetQualityLevel(index);
    }

    public static class GeometryUtility
    {
        // The six planes of the camera's view: left, right, bottom, top, near, far, facing inward.
        public static Plane[] CalculateFrustumPlanes(Camera cam)
        {
            Vector3 c = cam.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, cam.nearClipPlane));
            Vector3 p00 = cam.ViewportToWorldPoint(new Vector3(0, 0, cam.farClipPlane)), p11 = cam.ViewportToWorldPoint(new Vector3(1, 1, cam.farClipPlane));
            Vector3 p01 = cam.ViewportToWorldPoint(new Vector3(0, 1, cam.farClipPlane)), p10 = cam.ViewportToWorldPoint(new Vector3(1, 0, cam.farClipPlane));
            Vector3 n00 = cam.ViewportToWorldPoint(new Vector3(0, 0, cam.nearClipPlane)), n11 = cam.ViewportToWorldPoint(new Vector3(1, 1, cam.nearClipPlane));
            Vector3 n01 = cam.ViewportToWorldPoint(new Vector3(0, 1, cam.nearClipPlane)), n10 = cam.ViewportToWorldPoint(new Vector3(1, 0, cam.nearClipPlane));
            Vector3 fwd = cam.transform.forward;
            return new[]
            {
                new Plane(n00, p01, p00), new Plane(n10, p10, p11), new Plane(n00, p10, n10),
                new Plane(n01, n11, p11), new Plane(fwd, c), new Plane(-fwd, cam.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, cam.farClipPlane)))
            };
        }
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            foreach (Plane p in planes)
            {
                Vector3 n = p.normal, e = bounds.extents;
                float r = e.x * Mathf.Abs(n.x) + e.y * Mathf.Abs(n.y) + e.z * Mathf.Abs(n.z);
                if (p.GetDistanceToPoint(bounds.center) < -r) return false;
            }
            return true;
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}
