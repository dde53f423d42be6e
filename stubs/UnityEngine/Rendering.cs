// Stand-in for Unity's renderers, materials, shaders, meshes and textures: they keep their values; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        bool m_enabled = true;
        Material[] m_materials = { new Material() };
        bool instanced;

        public bool enabled { get { return m_enabled; } set { m_enabled = value; if (m_gameObject != null) Engine.Refresh(m_gameObject); } }
        internal override bool IsEnabled { get { return m_enabled; } }
        public bool receiveShadows { get; set; }
        public Rendering.ShadowCastingMode shadowCastingMode { get; set; }

        public Material sharedMaterial { get { return m_materials.Length > 0 ? m_materials[0] : null; } }

        // As in Unity, reading material(s) gives this renderer its own copies of the shared materials.
        public Material[] materials
        {
            get
            {
                if (!instanced)
                {
                    instanced = true;
                    m_materials = System.Array.ConvertAll(m_materials, m => m == null ? null : new Material(m));
                }
                return (Material[])m_materials.Clone();
            }
            set { m_materials = (Material[])value.Clone(); instanced = true; }
        }

        public Material material
        {
            get { Material[] m = materials; return m.Length > 0 ? m[0] : null; }
            set { materials = new[] { value }; }
        }

        // World box of the object's unit cube (no mesh data here).
        public Bounds bounds
        {
            get
            {
                Vector3 min = Vector3.one * float.MaxValue, max = Vector3.one * float.MinValue;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 p = transform.TransformPoint(new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f));
                    min = new Vector3(System.Math.Min(min.x, p.x), System.Math.Min(min.y, p.y), System.Math.Min(min.z, p.z));
                    max = new Vector3(System.Math.Max(max.x, p.x), System.Math.Max(max.y, p.y), System.Math.Max(max.z, p.z));
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
    }

    public class LineRenderer : Renderer
    {
        readonly Dictionary<int, Vector3> positions = new Dictionary<int, Vector3>();
        public float startWidth { get; set; }
        /// <summary>
        /// Any index is stored here, unlike Unity, where it must be below the line's position
        /// count.
        /// </summary>
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class MeshFilter : Component { }

    public class Mesh : Object
    {
        internal Bounds bounds = new Bounds(Vector3.zero, Vector3.one);
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        /// <summary>
        /// Any name gives a shader here, made on first use and reused after, unlike Unity, which
        /// returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            Shader s;
            if (!shaders.TryGetValue(name, out s))
                shaders[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();

        // A material always has a shader, as in Unity: a blank one gets the Standard shader.
        public Material() { shader = Shader.Find("Standard"); }
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            renderQueue = source.renderQueue;
            foreach (KeyValuePair<string, object> p in source.props)
                props[p.Key] = p.Value;
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { object t; props.TryGetValue("_MainTex", out t); return t as Texture; } set { props["_MainTex"] = value; } }
        public Vector2 mainTextureOffset { get { return Get("_MainTex_ST", Vector2.zero); } set { props["_MainTex_ST"] = value; } }

        T Get<T>(string key, T fallback) { object v; return props.TryGetValue(key, out v) && v is T ? (T)v : fallback; }

        public Color GetColor(string name) { return Get(name, Color.white); }
        public float GetFloat(string name) { return Get(name, 0f); }
        public void SetColor(string name, Color value) { props[name] = value; }
        public void SetFloat(string name, float value) { props[name] = value; }
        public void SetVector(string name, Vector4 value) { props[name] = value; }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public class Texture2D : Texture
    {
        /// <summary>
        /// The format and mip chain are ignored here; in Unity they set how the texture is stored.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { this.width = width; this.height = height; }
        /// <summary>
        /// No pixels are copied here, unlike Unity, which reads them from the active render target
        /// into this texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        public static RenderTexture active { get; set; }
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
    public enum CompareFunction { Disabled, Never, Less, Equal, LessEqual, Greater, NotEqual, GreaterEqual, Always }
}
