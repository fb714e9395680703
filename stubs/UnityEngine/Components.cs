// Stands in for Unity's cameras, animators, audio, renderers, materials, textures, GUI and device info.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60, orthographicSize = 5;
        public bool orthographic;

        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();
        public float aspect => (float)Screen.width / Screen.height;

        // Half the view's height at depth z.
        float HalfHeight(float z) => orthographic ? orthographicSize : z * MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2);

        // x, y in [0, 1] across the view, z the depth in front of the camera.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = HalfHeight(p.z);
            return new Vector3(p.x / (h * aspect) / 2 + 0.5f, p.y / h / 2 + 0.5f, p.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float h = HalfHeight(position.z);
            var p = new Vector3((position.x - 0.5f) * 2 * h * aspect, (position.y - 0.5f) * 2 * h, position.z);
            return transform.position + transform.rotation * p;
        }
    }

    // No animation is played; the triggers set are remembered.
    public class Animator : Behaviour
    {
        readonly HashSet<string> _triggers = new HashSet<string>();
        public void SetTrigger(string name) => _triggers.Add(name);
        public void ResetTrigger(string name) => _triggers.Remove(name);
        public bool IsSet(string name) => _triggers.Contains(name);
    }

    public class AudioClip : Object { }

    public class AudioListener : Behaviour { }

    // Playing prints the clip's name.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop, playOnAwake = true;
        public bool isPlaying { get; private set; }

        void OnEnable() { if (playOnAwake) Play(); }

        public void Play()
        {
            if (clip == null) return;
            Console.WriteLine("[audio] " + clip.name);
            isPlaying = true;
        }

        public void Stop() => isPlaying = false;
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Material() { }
        public Material(Material source) { name = source.name + " (Instance)"; color = source.color; }
    }

    public class Renderer : Component
    {
        Material _material;
        bool _ownMaterial;

        public Material sharedMaterial { get => _material; set { _material = value; _ownMaterial = false; } }

        // The first read gives this renderer its own copy, so changes leave the shared one alone.
        public Material material
        {
            get { if (!_ownMaterial) material = _material != null ? new Material(_material) : new Material(); return _material; }
            set { _material = value; _ownMaterial = true; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Texture : Object { }

    public enum TextureFormat { RGB24 }

    // Pixels are kept, never drawn.
    public class Texture2D : Texture
    {
        Color[] _pixels = new Color[0];
        int _width;

        public Texture2D() { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            _width = width;
            _pixels = new Color[width * height];
        }

        // Nothing is rendered, so there is nothing to read back.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
        public void SetPixel(int x, int y, Color color) => _pixels[y * _width + x] = color;
        // There is no GPU copy to update.
        public void Apply() { }
    }

    // There is no screen: GUI calls draw nothing.
    public static class GUI
    {
        public static Color color = Color.white;
        public static void DrawTexture(Rect position, Texture image) { }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class RectTransform : Transform { }

    public struct LayerMask
    {
        static readonly string[] BuiltinLayers = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
        public static int NameToLayer(string layerName) => Array.IndexOf(BuiltinLayers, layerName);
    }

    public static class SystemInfo
    {
        public static string deviceName => Environment.MachineName;
        public static string operatingSystem => Environment.OSVersion.ToString();
    }
}
