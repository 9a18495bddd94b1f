// Stand-in for the engine: art and media are blank placeholders; animators and audio sources keep the little state
// the game reads back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; internal set; }
        public int shortNameHash { get; internal set; }
    }

    // Each trigger (and each activation) starts a one-second "state" whose normalizedTime grows with scaled time
    // times speed. Bools are not kept: nothing reads them back.
    public class Animator : Behaviour
    {
        string state = "";
        float stateStart;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1;

        public void SetTrigger(string name) { state = name; stateStart = Time.time; }
        internal void Restart() { state = ""; stateStart = Time.time; }
        public void SetBool(string name, bool value) { }
        public bool IsInTransition(int layerIndex) => false;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { normalizedTime = (Time.time - stateStart) * speed, shortNameHash = StringToHash(state) };
        public static int StringToHash(string name) => name.GetHashCode();
    }

    public class RuntimeAnimatorController : Object { }
    public class Sprite : Object { }
    public class AudioClip : Object { }

    // Pixels are not kept: nothing reads them back.
    public class Texture2D : Object
    {
        public Texture2D(int width, int height) { }
        public void SetPixels(Color[] colors) { }
        public void Apply() { }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public class ScriptableObject : Object { }

    // Plays for one second (a placeholder clip's length) of unscaled time unless looping.
    public class AudioSource : Behaviour
    {
        float startedAt;
        bool playing;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1;
        public bool isPlaying => playing && !destroyed && clip != null && (loop || Time.unscaledTime - startedAt < 1);

        public void Play() { playing = true; startedAt = Time.unscaledTime; }
        public void Stop() => playing = false;
    }

    public class ParticleSystem : Component
    {
        public float playbackSpeed { get; set; } = 1;
        public void Play(bool withChildren) { }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        internal Material() { }
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            foreach (var kv in source.offsets) offsets[kv.Key] = kv.Value;
        }
        public Color color { get; set; } = Color.white;
        public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out Vector2 v) ? v : Vector2.zero;
        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
    }

    // renderer.material gives this renderer its own copy of the shared material on first use.
    public class Renderer : Component
    {
        Material shared;
        [NonSerialized] Material own;

        public bool enabled { get; set; } = true;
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
    public class SkinnedMeshRenderer : Renderer { }
}
