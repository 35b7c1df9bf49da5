// Stand-ins for Unity's rendering: renderers, materials, textures, cameras, lights, particles and
// the quality and render settings hold plain state; nothing is drawn. Texture2D keeps real pixels.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = { new Material((Shader)null) { name = "Default-Diffuse" } };
        bool instanced;

        public Material sharedMaterial
        {
            get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
            set { sharedMaterials = new[] { value }; }
        }

        /// The renderer's own copies of its materials, made on first use as Unity does, so that
        /// changing them leaves other renderers sharing the materials as they were.
        public Material[] materials
        {
            get
            {
                if (!instanced)
                {
                    sharedMaterials = Array.ConvertAll(sharedMaterials, m => m == null ? null : new Material(m) { name = m.name + " (Instance)" });
                    instanced = true;
                }
                return sharedMaterials;
            }
            set { sharedMaterials = value; instanced = true; }
        }

        public Material material
        {
            get { return materials.Length > 0 ? materials[0] : null; }
            set { materials = new[] { value }; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Shader : Object { }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;
        public Vector2 mainTextureOffset;

        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader;
            color = source.color;
            mainTexture = source.mainTexture;
            mainTextureOffset = source.mainTextureOffset;
            name = source.name;
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public enum TextureFormat { Alpha8, RGB24, RGBA32, ARGB32, RGB }

    public class Texture2D : Texture
    {
        Color[] pixels;
        int w, h;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            Resize(width, height);
        }

        public override int width { get { return w; } set { } }
        public override int height { get { return h; } set { } }

        void Resize(int width, int height)
        {
            w = width;
            h = height;
            pixels = new Color[w * h];
        }

        public Color GetPixel(int x, int y) { return pixels[Math.Clamp(y, 0, h - 1) * w + Math.Clamp(x, 0, w - 1)]; }
        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < w && y < h) pixels[y * w + x] = color; }
        /// <summary>
        /// Does nothing here; Unity's Apply uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply() { }

        /// Nothing is drawn here, so the screen reads as black.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            // Every pixel turns black, and source, destX and destY are ignored; Unity copies the
            // given region of the active render target to that offset.
            for (int i = 0; i < pixels.Length; i++) pixels[i] = Color.black;
        }

        /// A PNG of the texture's size whose picture data is not compressed (stored deflate blocks).
        public byte[] EncodeToPNG()
        {
            var raw = new System.IO.MemoryStream();
            for (int y = h - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < w; x++)
                {
                    Color c = pixels[y * w + x];
                    raw.WriteByte((byte)(Math.Clamp(c.r, 0f, 1f) * 255));
                    raw.WriteByte((byte)(Math.Clamp(c.g, 0f, 1f) * 255));
                    raw.WriteByte((byte)(Math.Clamp(c.b, 0f, 1f) * 255));
                }
            }
            var zlib = new System.IO.MemoryStream();
            using (var z = new System.IO.Compression.ZLibStream(zlib, System.IO.Compression.CompressionLevel.Fastest, true)) raw.WriteTo(z);
            var png = new System.IO.MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            // Colour type 2 is RGB with no alpha channel, so alpha is dropped, whereas Unity's
            // encoder keeps alpha for textures that have it.
            Chunk(png, "IHDR", new byte[] { (byte)(w >> 24), (byte)(w >> 16), (byte)(w >> 8), (byte)w, (byte)(h >> 24), (byte)(h >> 16), (byte)(h >> 8), (byte)h, 8, 2, 0, 0, 0 });
            Chunk(png, "IDAT", zlib.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(System.IO.Stream s, string type, byte[] data)
        {
            byte[] head = System.Text.Encoding.ASCII.GetBytes(type);
            s.Write(new[] { (byte)(data.Length >> 24), (byte)(data.Length >> 16), (byte)(data.Length >> 8), (byte)data.Length });
            s.Write(head);
            s.Write(data);
            uint crc = 0xffffffff;
            foreach (byte b in head) crc = Crc(crc, b);
            foreach (byte b in data) crc = Crc(crc, b);
            crc ^= 0xffffffff;
            s.Write(new[] { (byte)(crc >> 24), (byte)(crc >> 16), (byte)(crc >> 8), (byte)crc });
        }

        static uint Crc(uint crc, byte b)
        {
            crc ^= b;
            for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
            return crc;
        }

        /// Reads the size of a PNG; the picture itself is not decoded (nothing is drawn here).
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            // Resize leaves every pixel all zero, and JPEG data returns false; Unity decodes the
            // pixels of PNG and JPEG data into the texture.
            Resize(ReadInt(data, 16), ReadInt(data, 20));
            return true;
        }

        static int ReadInt(byte[] d, int i) { return d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3]; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh = new Mesh();
        public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, farClipPlane = 1000f;
        public int cullingMask = -1;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineHost.AllGameObjects())
                    if (go.tag == "MainCamera" && go.activeInHierarchy && go.camera != null && go.camera.enabled) return go.camera;
                return null;
            }
        }

        Vector3 lastPosition;
        bool tracked;

        /// How fast the camera moved over the last frame.
        public Vector3 velocity { get; private set; }

        internal void Track(float deltaTime)
        {
            Vector3 now = transform.position;
            velocity = tracked && deltaTime > 0f ? (now - lastPosition) / deltaTime : Vector3.zero;
            lastPosition = now;
            tracked = true;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        /// A perspective projection through the camera's field of view.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformPoint(position);
            float half = (float)Math.Tan(fieldOfView * Math.PI / 360.0) * Math.Max(local.z, 0.0001f);
            float aspect = (float)Screen.width / Screen.height;
            return new Vector3(0.5f + local.x / (2f * half * aspect), 0.5f + local.y / (2f * half), local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float half = (float)Math.Tan(fieldOfView * Math.PI / 360.0) * position.z;
            float aspect = (float)Screen.width / Screen.height;
            var local = new Vector3((position.x / Screen.width - 0.5f) * 2f * half * aspect, (position.y / Screen.height - 0.5f) * 2f * half, position.z);
            return transform.TransformPoint(local);
        }
    }

    public enum LightShadows { None, Hard, Soft }

    public class Light : Behaviour
    {
        public float intensity = 1f, range = 10f;
        public Color color = Color.white;
        public LightShadows shadows;
        public float shadowStrength = 1f;
    }

    public class GUIElement : Behaviour { }

    public class GUITexture : GUIElement
    {
        public Texture texture;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
    }

    public class GUIText : GUIElement
    {
        public string text = string.Empty;
        public Material material;
    }

    public class ParticleEmitter : Component
    {
        public bool emit = true, enabled = true;
        public float minSize, maxSize;
        /// <summary>
        /// Spawns nothing; Unity's legacy emitter creates count particles.
        /// </summary>
        public void Emit(int count) { }
    }

    public class ParticleSystem : Component
    {
        public float emissionRate = 10f, startSize = 1f;
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static float fogDensity = 0.01f;
    }

    public static class QualitySettings
    {
        public static int masterTextureLimit;
        public static float shadowDistance = 150f;
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            Debug.Log("Resources.Load: " + path + " (a blank texture stands for it)");
            // Any path gives a new 1x1 texture, never null; Unity returns null when no asset is at
            // the path.
            return new Texture2D(1, 1) { name = System.IO.Path.GetFileName(path) };
        }

        /// A blank asset of the asked type (a settings asset such as GA_Settings) stands for it.
        public static Object Load(string path, System.Type type)
        {
            if (type.IsAssignableFrom(typeof(Texture2D))) return Load(path);
            Debug.Log("Resources.Load: " + path + " (a blank " + type.Name + " stands for it)");
            Object asset = (Object)System.Activator.CreateInstance(type);
            asset.name = System.IO.Path.GetFileName(path);
            return asset;
        }

        /// <summary>
        /// Unloads nothing, and the operation is done at once.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
    }
}
