// A plain stand-in for the Unity engine, not the engine: log, sound, quitting, resources, the
// camera device and the renderer. Device and renderer calls do nothing but keep sizes.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Engine.Print(message?.ToString());
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Plays no audio, unlike Unity: it only prints "sound" and the object's name as a line,
        /// which the tests count.
        /// </summary>
        public void Play() => Engine.Print("sound " + gameObject.name);
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.Print("quit");
            Engine.quit = true;
        }
    }

    public static class Resources
    {
        /// <summary>The assets that Load finds, by path; the example registers them.</summary>
        public static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path) => assets.TryGetValue(path, out Object asset) ? asset : null;
    }

    public class SpriteRenderer : Behaviour
    {
        public Color color = Color.white;
    }

    public class Collider2D : Behaviour
    {
        internal virtual float Reach => 0;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float Reach => radius * Mathf.Max(Mathf.Abs(transform.lossyScale.x), Mathf.Abs(transform.lossyScale.y));
    }

    public class Material { }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    /// <summary>The camera: while playing it has a new 1280x720 frame on every frame.</summary>
    public class WebCamTexture : Texture
    {
        bool playing;

        public WebCamTexture() { width = 1280; height = 720; }

        public bool didUpdateThisFrame => playing;
        public void Play() => playing = true;
        public void Stop() => playing = false;
    }

    public class ComputeBuffer { }

    public class ComputeShader : Object
    {
        /// <summary>
        /// These setters and Dispatch have empty bodies, so no shader work happens, unlike Unity,
        /// which binds the data and runs the kernel on the GPU.
        /// </summary>
        public void SetTexture(int kernel, string name, Texture texture) { }
        public void SetBuffer(int kernel, string name, ComputeBuffer buffer) { }
        public void SetInts(string name, params int[] values) { }
        public void SetVector(string name, Vector4 value) { }
        public void SetBool(string name, bool value) { }
        public void Dispatch(int kernel, int x, int y, int z) { }

        public void GetKernelThreadGroupSizes(int kernel, out uint x, out uint y, out uint z)
        {
            // The sizes are fixed at 8, 8, 1 for any kernel, where Unity reads them from the
            // kernel's declared thread counts.
            x = 8;
            y = 8;
            z = 1;
        }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest, Vector2 scale, Vector2 offset) { }
    }

    public enum ColorSpace { Gamma, Linear }

    public static class QualitySettings
    {
        public static ColorSpace activeColorSpace => ColorSpace.Gamma;
    }
}
