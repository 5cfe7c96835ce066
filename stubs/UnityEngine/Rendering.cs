// Part of the plain stand-in of the Unity engine: rendering, audio, animation and asset classes. Nothing is drawn
// or played; they keep what is set and give it back. Missing art is a blank placeholder.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
        Material m_Material;
        bool m_OwnMaterial;

        /// <summary>As in Unity, reading material gives this renderer its own copy of the shared one.</summary>
        public Material material
        {
            get
            {
                if (!m_OwnMaterial)
                {
                    m_Material = m_Material ? new Material(m_Material) : new Material();
                    m_OwnMaterial = true;
                }
                return m_Material;
            }
            set { m_Material = value; m_OwnMaterial = true; }
        }

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;

        public override Bounds bounds
        {
            get
            {
                if (!sprite) return base.bounds;
                Vector3 s = transform.lossyScale, size = sprite.bounds.size;
                return new Bounds(transform.position, new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0f));
            }
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();

        internal Material() { }

        public Material(Material source)
        {
            name = source.name;
            foreach (var p in source.m_Properties) m_Properties[p.Key] = p.Value;
        }

        T Get<T>(string key) { return m_Properties.TryGetValue(key, out object v) ? (T)v : default(T); }

        public Texture mainTexture { get { return Get<Texture>("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public void SetColor(string n, Color value) { m_Properties[n] = value; }
        public Color GetColor(string n) { return Get<Color>(n); }
        public void SetInt(string n, int value) { m_Properties[n] = value; }
        public int GetInt(string n) { return Get<int>(n); }
        public void SetFloat(string n, float value) { m_Properties[n] = value; }
        public float GetFloat(string n) { return Get<float>(n); }
        public void SetTexture(string n, Texture value) { m_Properties[n] = value; }
    }

    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp }
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum RenderTextureFormat { ARGB32, Depth, Default = 7 }

    public class Texture : Object
    {
        internal int m_Width, m_Height;
        public FilterMode filterMode = FilterMode.Bilinear;
        public TextureWrapMode wrapMode;
        public virtual int width { get { return m_Width; } set { m_Width = value; } }
        public virtual int height { get { return m_Height; } set { m_Height = value; } }
    }

    public class Texture2D : Texture
    {
        Color[] m_Pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true, false) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear)
        {
            m_Width = width;
            m_Height = height;
            m_Pixels = new Color[width * height];
        }

        /// <summary>
        /// Always 1 here, unlike Unity, where a texture made with a mip chain, as the two-argument
        /// constructor makes, reports one level for each halving of its size.
        /// </summary>
        public int mipmapCount { get { return 1; } }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < m_Width && y < m_Height) m_Pixels[y * m_Width + x] = color;
        }

        public Color GetPixel(int x, int y)
        {
            // Coordinates are always clamped here, unlike Unity, which repeats them instead when
            // wrapMode is Repeat, the default.
            x = Mathf.Clamp(x, 0, m_Width - 1);
            y = Mathf.Clamp(y, 0, m_Height - 1);
            return m_Pixels[y * m_Width + x];
        }

        public void SetPixels(Color[] colors) { SetPixels(colors, 0); }
        public void SetPixels(Color[] colors, int miplevel) { Array.Copy(colors, m_Pixels, Math.Min(colors.Length, m_Pixels.Length)); }
        public Color[] GetPixels(int miplevel) { return (Color[])m_Pixels.Clone(); }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { m_Width = width; m_Height = height; }
        public bool Create() { return true; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        float pixelsPerUnit;
        /// <summary>
        /// The box is centred on the origin whatever the pivot, unlike Unity, where a pivot away
        /// from the middle moves the centre of Sprite.bounds.
        /// </summary>
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f)); } }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit };
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public RenderTexture targetTexture;

        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.AllGameObjects())
                    if (go.CompareTag("MainCamera") && go.activeInHierarchy)
                    {
                        Camera c = go.GetComponent<Camera>();
                        if (c && c.enabled) return c;
                    }
                return null;
            }
        }

        int pixelWidth { get { return Screen.width; } }
        int pixelHeight { get { return Screen.height; } }
        /// <summary>
        /// The ratio always comes from the screen, unlike Unity, where a camera with a
        /// targetTexture uses that texture's size.
        /// </summary>
        float aspect { get { return (float)pixelWidth / pixelHeight; } }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 v = p - transform.position;
            return new Vector3((v.x / (orthographicSize * aspect) + 1f) / 2f, (v.y / orthographicSize + 1f) / 2f, v.z);
        }

        Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (v.x * 2f - 1f) * orthographicSize * aspect, c.y + (v.y * 2f - 1f) * orthographicSize, c.z + v.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z)); }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        public readonly List<string> triggers = new List<string>();

        public void SetTrigger(string name) { triggers.Add(name); }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public float time;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Time never advances, so isPlaying stays true until Stop, even for a clip that does not
        /// loop, unlike Unity, where it turns false when the clip ends.
        /// </summary>
        public void Play() { isPlaying = clip; time = 0f; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public class TextAsset : Object
    {
        public TextAsset() { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; } = "";
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        /// <summary>There are no resources: a blank placeholder of the asked type, named by its path.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            // A missing path gives a new blank object here, unlike Unity, which returns null.
            var o = (Object)Activator.CreateInstance(systemTypeInstance, true);
            o.name = path;
            return o;
        }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
    }
}
