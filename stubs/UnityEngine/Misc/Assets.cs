// Stand-in for the Unity engine's asset objects (UnityEngine): Sprite, Texture, Texture2D, TextureFormat, Shader, Material, Mesh, AudioClip.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object {
        [SerializeField] int m_Width;
        [SerializeField] int m_Height;

        public virtual int width { get { return m_Width; } set { m_Width = value; } }
        public virtual int height { get { return m_Height; } set { m_Height = value; } }
        public int anisoLevel { get; set; } = 1;
    }

    public class Texture2D : Texture {
        Color[] m_Pixels;

        public Texture2D() : this(2, 2) { }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) {
            base.width = width;
            base.height = height;
            format = textureFormat;
            m_Pixels = new Color[Math.Max(0, width) * Math.Max(0, height)];
        }

        public TextureFormat format { get; private set; }

        // Set through the constructor only: the pixel buffer has that size.
        public override int width { get { return base.width; } set { } }
        public override int height { get { return base.height; } set { } }

        // Coordinates outside the texture are clamped to its edge.
        int Index(int x, int y) {
            x = Mathf.Clamp(x, 0, base.width - 1);
            y = Mathf.Clamp(y, 0, base.height - 1);
            return y * base.width + x;
        }

        public void SetPixel(int x, int y, Color color) {
            if (m_Pixels.Length == 0) return;
            m_Pixels[Index(x, y)] = color;
        }

        public Color GetPixel(int x, int y) {
            if (m_Pixels.Length == 0) return Color.clear;
            return m_Pixels[Index(x, y)];
        }

        // Uploading to the graphics card: nothing to do here.
        public void Apply() { }
    }

    public class Sprite : Object {
        public Sprite() {
            rect = new Rect(0f, 0f, 100f, 100f);
            pixelsPerUnit = 100f;
            pivot = new Vector2(50f, 50f);
        }

        public Texture2D texture { get; set; }
        public Rect rect { get; set; }
        public Vector2 pivot { get; set; }
        public float pixelsPerUnit { get; set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) {
            Sprite s = new Sprite();
            s.texture = texture;
            s.rect = rect;
            s.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            s.pixelsPerUnit = pixelsPerUnit;
            if (texture != null) s.name = texture.name;
            return s;
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
    }

    public class Shader : Object {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        public Shader() { }

        // Every name is found: shaders are named placeholders.
        public static Shader Find(string name) {
            if (name == null) return null;
            Shader s;
            // Unity returns null for a shader name it does not know. Here an unknown name makes a
            // new shader, which later calls with that name return.
            if (!s_Shaders.TryGetValue(name, out s) || s == null) {
                s = new Shader();
                s.name = name;
                s_Shaders[name] = s;
            }
            return s;
        }
    }

    // Keeps the properties that are set, by name. A change replaces the property table instead of changing it,
    // so a copy made by Instantiate never shares changes with its original.
    public class Material : Object {
        Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();
        Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();

        // The renderer whose own copy this is (see Renderer.material).
        internal Component instanceOwner;

        public Material() { }

        public Material(Shader shader) {
            this.shader = shader;
            name = shader != null ? shader.name : "";
        }

        public Material(Material source) {
            if (source == null) return;
            name = source.name;
            shader = source.shader;
            m_Floats = source.m_Floats;
            m_Colors = source.m_Colors;
            m_Vectors = source.m_Vectors;
            m_Textures = source.m_Textures;
        }

        public Shader shader { get; set; }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        static Dictionary<string, T> With<T>(Dictionary<string, T> table, string name, T value) {
            Dictionary<string, T> copy = new Dictionary<string, T>(table);
            copy[name] = value;
            return copy;
        }

        public bool HasProperty(string name) {
            // Only properties set on this material count. Unity asks the shader instead, so a
            // property the shader declares is present before anything sets it.
            return m_Floats.ContainsKey(name) || m_Colors.ContainsKey(name) || m_Vectors.ContainsKey(name) || m_Textures.ContainsKey(name);
        }

        public void SetFloat(string name, float value) { m_Floats = With(m_Floats, name, value); }
        public float GetFloat(string name) { float f; return m_Floats.TryGetValue(name, out f) ? f : 0f; }

        public void SetColor(string name, Color value) { m_Colors = With(m_Colors, name, value); }
        public Color GetColor(string name) { Color c; return m_Colors.TryGetValue(name, out c) ? c : (name == "_Color" ? Color.white : Color.clear); }

        public void SetVector(string name, Vector4 value) { m_Vectors = With(m_Vectors, name, value); }
        public Vector4 GetVector(string name) { Vector4 v; return m_Vectors.TryGetValue(name, out v) ? v : Vector4.zero; }

        public void SetTexture(string name, Texture value) { m_Textures = With(m_Textures, name, value); }
        public Texture GetTexture(string name) { Texture t; return m_Textures.TryGetValue(name, out t) ? t : null; }
    }

    public class Mesh : Object {
        Vector3[] m_Vertices = new Vector3[0];
        Vector3[] m_Normals = new Vector3[0];
        Vector2[] m_Uv = new Vector2[0];
        int[] m_Triangles = new int[0];

        // The mesh filter whose own copy this is (see MeshFilter.mesh).
        internal Component instanceOwner;

        public Mesh() { }

        internal Mesh(Mesh source) {
            name = source.name;
            m_Vertices = source.vertices;
            m_Normals = source.normals;
            m_Uv = source.uv;
            m_Triangles = source.triangles;
        }

        // Arrays are copied in and out, as in the engine.
        public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); } }
        public Vector3[] normals { get { return (Vector3[])m_Normals.Clone(); } set { m_Normals = value == null ? new Vector3[0] : (Vector3[])value.Clone(); } }
        public Vector2[] uv { get { return (Vector2[])m_Uv.Clone(); } set { m_Uv = value == null ? new Vector2[0] : (Vector2[])value.Clone(); } }
        /// <summary>
        /// Triangles are stored without the check Unity makes that each index refers to an existing
        /// vertex.
        /// </summary>
        public int[] triangles { get { return (int[])m_Triangles.Clone(); } set { m_Triangles = value == null ? new int[0] : (int[])value.Clone(); } }

        public void Clear() {
            m_Vertices = new Vector3[0];
            m_Normals = new Vector3[0];
            m_Uv = new Vector2[0];
            m_Triangles = new int[0];
        }

        // Bounds and normals are only used for drawing.
        public void RecalculateBounds() { }
    }

    public class AudioClip : Object {
        public AudioClip() { }

        // Seconds; 0 for a placeholder whose length is not known.
        public float length { get; set; }
    }
}
