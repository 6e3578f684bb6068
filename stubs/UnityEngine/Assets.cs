// Stand-ins for the engine's asset types. The renderer is not rebuilt: textures, materials,
// shaders, clips and fonts are blank placeholders that keep their names and sizes.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; } = 256;
        public virtual int height { get; set; } = 256;
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }

        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class RenderTexture : Texture
    {
        public bool created;

        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }

        public bool Create() { created = true; return true; }

        public void Release() { created = false; }
    }

    public class Sprite : Object { }

    public class Font : Object { }

    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Shader : Object
    {
        internal Shader() { }

        /// <summary>
        /// This stub always returns true, while Unity's isSupported depends on the graphics
        /// hardware that runs the shader.
        /// </summary>
        public bool isSupported { get { return true; } }

        /// <summary>
        /// Here every name gives a new Shader. Unity's Shader.Find returns null when no shader of
        /// that name exists.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();

        internal Material() { shader = Shader.Find("Standard"); }

        public Material(Shader shader) { this.shader = shader; name = shader == null ? "" : shader.name; }

        public Material(Material source) { shader = source.shader; renderQueue = source.renderQueue; name = source.name; props = new Dictionary<string, object>(source.props); }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public void SetFloat(string name, float value) { props[name] = value; }
        public void SetColor(string name, Color value) { props[name] = value; }
        public Color GetColor(string name) { return props.TryGetValue(name, out object v) ? (Color)v : Color.white; }
        public void SetTexture(string name, Texture value) { props[name] = value; }
        public Texture GetTexture(string name) { return props.TryGetValue(name, out object v) ? (Texture)v : null; }
        public void SetTextureOffset(string name, Vector2 value) { props[name + "_ST"] = value; }
        public Vector2 GetTextureOffset(string name) { return props.TryGetValue(name + "_ST", out object v) ? (Vector2)v : Vector2.zero; }
    }
}
