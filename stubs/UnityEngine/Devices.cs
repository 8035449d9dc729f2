// Stand-in for Unity's engine (UnityEngine): plain camera, light, renderer, textures, audio, colliders and physics raycast.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public RenderTexture targetTexture { get; set; }
        // The enabled camera tagged MainCamera, else null.
        public static Camera main => EngineHost.Find(typeof(Camera), false).Cast<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera");
        /// <summary>
        /// Draws nothing, unlike Unity, which renders the camera's view into its target texture.
        /// </summary>
        public void Render() { }
        /// <summary>
        /// The viewport point is ignored: every call gives a ray from the camera's position along
        /// its forward, unlike Unity's ray through the given point.
        /// </summary>
        public Ray ViewportPointToRay(Vector3 pos) => new Ray(transform.position, transform.forward);
    }

    public sealed class Light : Behaviour { }

    public class Renderer : Component
    {
        public Material[] sharedMaterials { get; set; } = new Material[0];
    }

    public class Shader : Object
    {
        Shader() { }
        /// <summary>
        /// Any name gives a new shader here, whereas Unity gives null when no shader has that name.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Material(Shader shader) { name = shader?.name ?? ""; }
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public enum TextureFormat { RGB24 = 3 }

    // Holds no pixels: every texture is blank.
    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true) { }
        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }
    }

    public static class ImageConversion
    {
        /// <summary>
        /// The quality argument is ignored, unlike Unity, which uses it for the JPEG encoding.
        /// </summary>
        public static byte[] EncodeToJPG(this Texture2D tex, int quality = 75)
        {
            using (var bmp = new System.Drawing.Bitmap(Math.Max(1, tex.width), Math.Max(1, tex.height)))
            using (var ms = new MemoryStream())
            {
                bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                return ms.ToArray();
            }
        }
        public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable = false)
        {
            try
            {
                using (var img = System.Drawing.Image.FromStream(new MemoryStream(data))) { tex.width = img.Width; tex.height = img.Height; }
                return true;
            }
            catch (Exception) { return false; }
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        public static RenderTexture active { get; set; }
    }

    public sealed class Sprite : Object
    {
        Sprite() { }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { name = texture?.name ?? "" };
    }

    public sealed class AudioClip : Object
    {
        AudioClip() { }
        public int samples { get; private set; }
        public int frequency { get; private set; }
        public float length => frequency > 0 ? (float)samples / frequency : 0f;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
    }

    // Keeps its clip, time, volume and playing state; there is no audio device.
    public sealed class AudioSource : Behaviour
    {
        float vol = 1f;
        public AudioClip clip { get; set; }
        public float time { get; set; }
        public float volume { get => vol; set => vol = Mathf.Clamp01(value); }
        public bool isPlaying { get; private set; }
        public void Play() { if (clip != null) isPlaying = true; }
        public void Stop() { isPlaying = false; time = 0f; }
    }

    public class Collider : Component { }

    public enum ForceMode { Impulse = 1 }

    public sealed class Rigidbody : Component
    {
        public float mass { get; set; } = 1f;
        public Vector3 velocity { get; set; }
        // Only impulses are asked for.
        public void AddForce(Vector3 force, ForceMode mode) => velocity += force / mass;
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction) { }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    // No geometry: a ray hits whatever the host aimed at (EngineHost.Aim), if it has a Collider.
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = -5)
        {
            hitInfo = default(RaycastHit);
            GameObject g = EngineHost.aimed;
            var c = g != null && g.activeInHierarchy ? g.GetComponent<Collider>() : null;
            if (c == null) return false;
            hitInfo = new RaycastHit { collider = c };
            return true;
        }
    }
}
