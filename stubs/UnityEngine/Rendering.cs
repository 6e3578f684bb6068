// Stand-ins for the engine's rendering components. Nothing is drawn; they hold their values.
namespace UnityEngine
{
    public class Renderer : Component
    {
        // Serialized, as the scene or prefab gives them (a view names them).
        [SerializeField] Material[] mats = new Material[0];
        bool ownMaterial;

        public bool enabled = true;

        public Material sharedMaterial { get { return mats.Length > 0 ? mats[0] : null; } set { mats = new[] { value }; } }
        /// <summary>The renderer's own copy of its material, made on first use (as Unity does).</summary>
        public Material material
        {
            get
            {
                if (!ownMaterial && sharedMaterial != null) sharedMaterial = new Material(sharedMaterial);
                ownMaterial = true;
                return sharedMaterial;
            }
            set { sharedMaterial = value; ownMaterial = true; }
        }
        public Material[] sharedMaterials { get { return mats; } set { mats = value ?? new Material[0]; } }
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float orthographicSize = 5f;
        public bool orthographic;
        public int cullingMask = -1;
        public float depth;
        public RenderTexture targetTexture;
        public Color backgroundColor = Color.black;

        public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

        public void CopyFrom(Camera other)
        {
            fieldOfView = other.fieldOfView;
            orthographicSize = other.orthographicSize;
            orthographic = other.orthographic;
            cullingMask = other.cullingMask;
            depth = other.depth;
            targetTexture = other.targetTexture;
            backgroundColor = other.backgroundColor;
            transform.position = other.transform.position;
            transform.rotation = other.transform.rotation;
        }

        /// <summary>World to pixels for an orthographic view centred on the camera, orthographicSize half-heights.</summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            // This always projects orthographically, even when orthographic is false; Unity uses a
            // perspective projection based on fieldOfView in that case.
            Vector3 local = transform.InverseTransformPoint(p);
            float unit = pixelHeight / (2f * orthographicSize);
            return new Vector3(pixelWidth / 2f + local.x * unit, pixelHeight / 2f + local.y * unit, local.z);
        }
    }

    public class ParticleSystem : Component
    {
        float playedAt = -1f;

        public float duration = 1f;
        public bool loop;

        public bool isPlaying { get { return playedAt >= 0f && (loop || Time.time - playedAt < duration); } }

        public void Play() { playedAt = Time.time; }

        public void Stop() { playedAt = -1f; }
    }

    public class AudioSource : Behaviour
    {
        float playedAt = -1f;

        public AudioClip clip;
        public float volume = 1f;
        public bool loop;

        public bool isPlaying { get { return playedAt >= 0f && clip != null && (loop || Time.time - playedAt < clip.length); } }

        public void Play() { playedAt = Time.time; }

        public void Pause() { playedAt = -1f; }

        public void Stop() { playedAt = -1f; }
    }

    public static class Graphics
    {
        /// <summary>
        /// Does nothing in this stub; Unity renders source into dest through the material's shader.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public static class GUILayout
    {
        /// <summary>
        /// Does nothing in this stub; Unity draws the label when called from OnGUI.
        /// </summary>
        public static void Label(string text, params object[] options) { }
    }
}
