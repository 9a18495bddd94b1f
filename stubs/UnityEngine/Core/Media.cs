// Stand-in for the engine: art and media are blank placeholders that only record what they are told.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
        public int shortNameHash { get; internal set; }
        public bool IsName(string name) => Animator.StringToHash(name) == shortNameHash;
    }

    // Each trigger (and each activation) starts a one-second "state" whose normalizedTime grows with (scaled, or
    // unscaled with updateMode UnscaledTime) time times speed.
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        string state = "";
        float stateStart;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1;
        public AnimatorUpdateMode updateMode { get; set; }

        float Now => updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledTime : Time.time;

        public void SetTrigger(string name) { state = name; stateStart = Now; }
        internal void Restart() { state = ""; stateStart = Now; }
        public void ResetTrigger(string name) { }
        public void Play(string stateName) => SetTrigger(stateName);
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0;
        public bool IsInTransition(int layerIndex) => false;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { normalizedTime = (Now - stateStart) * speed, length = 1, shortNameHash = StringToHash(state) };
        public static int StringToHash(string name) => name.GetHashCode();
    }

    public class RuntimeAnimatorController : Object { }
    public class AnimationClip : Object { public float length { get; set; } = 1; }
    public class Mesh : Object { }
    public class Sprite : Object { }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 1;
        public virtual int height { get; set; } = 1;
    }

    public class Texture2D : Texture
    {
        Color[] pixels;
        internal Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
        public void SetPixels(Color[] colors) => pixels = (Color[])colors.Clone();
        public Color[] GetPixels() => (Color[])(pixels ?? new Color[0]).Clone();
        public void SetPixel(int x, int y, Color c) { if (pixels != null) pixels[y * width + x] = c; }
        public void Apply() { }
    }

    public class TextAsset : Object
    {
        public TextAsset() { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; internal set; } = "";
        public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(text);
        public override string ToString() => text;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Engine.CallMethod(so, "Awake", null, false, out _);
            Engine.CallMethod(so, "OnEnable", null, false, out _);
            return so;
        }
    }

    public class AudioClip : Object
    {
        public float length { get; set; } = 1;
    }

    // Plays "for" clip.length seconds of unscaled time unless looping.
    public class AudioSource : Behaviour
    {
        float startedAt;
        bool playing;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time => playing ? Time.unscaledTime - startedAt : 0;
        public bool isPlaying =>
            playing && !destroyed && clip != null && (loop || Time.unscaledTime - startedAt < clip.length);

        public void Play() { playing = true; startedAt = Time.unscaledTime; }
        public void Stop() => playing = false;
        public void Pause() => playing = false;
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public float playbackSpeed { get; set; } = 1;
        public bool loop { get; set; } = true;
        public void Play() => Play(true);
        public void Play(bool withChildren)
        {
            isPlaying = true;
            if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) p.isPlaying = true;
        }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren)
        {
            isPlaying = false;
            if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) p.isPlaying = false;
        }
        public void Pause() => isPlaying = false;
        public void Clear() { }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        internal Material() { }
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
            foreach (var kv in source.offsets) offsets[kv.Key] = kv.Value;
        }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
        public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out Vector2 v) ? v : Vector2.zero;
        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
        public void SetColor(string name, Color value) { if (name == "_Color") color = value; }
        public Color GetColor(string name) => color;
        internal override Object CloneAsset() => new Material(this);
    }

    // renderer.material gives this renderer its own copy of the shared material on first use.
    public class Renderer : Component
    {
        Material shared;
        [NonSerialized] Material own;

        public bool enabled { get; set; } = true;
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        public Material sharedMaterial { get => shared; set { shared = value; own = null; } }
        public Material material
        {
            get
            {
                if (own == null)
                {
                    own = shared == null ? new Material { name = "Default (Instance)" } : new Material(shared) { name = shared.name + " (Instance)" };
                    shared = own;
                }
                return own;
            }
            set { shared = value; own = null; }
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh { get; set; } }
}
