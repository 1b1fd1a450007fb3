// Stand-in for the Unity engine (not Unity itself): animators, renderers, materials, audio,
// cameras and UI images kept as plain state that the host and tests can read. Nothing is drawn
// or heard; the host plays an animation event by calling SendMessage, as Unity's animator would.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length;
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        /// <summary>Every trigger set, in order, for the host to read.</summary>
        public List<string> triggers = new List<string>();
        public RuntimeAnimatorController runtimeAnimatorController;

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
        public void SetTrigger(string name) => triggers.Add(name);

        internal override void OnCopied(Dictionary<Object, Object> map)
        {
            bools = new Dictionary<string, bool>(bools);
            triggers = new List<string>();
        }
    }

    public class Material : Object
    {
        Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material() { }
        public Material(Material source) { name = source.name; colors = new Dictionary<string, Color>(source.colors); }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : name == "_Color" ? Color.white : Color.black;

        internal override Object CopyAsset() => new Material(this);
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material shared, instance;

        /// <summary>Reading it makes this renderer's own copy of the shared material, as Unity does.</summary>
        public Material material
        {
            get => instance ?? (instance = shared != null ? new Material(shared) { name = shared.name + " (Instance)" } : new Material());
            set { instance = value; }
        }

        internal override void OnCopied(Dictionary<Object, Object> map) { shared = instance ?? shared; instance = null; }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;
        /// <summary>Every clip played, in order, for the host to read.</summary>
        public List<AudioClip> played = new List<AudioClip>();

        public void Play() => played.Add(clip);
        public void PlayOneShot(AudioClip oneShot) => played.Add(oneShot);
        public void PlayOneShot(AudioClip oneShot, float volumeScale) => played.Add(oneShot);

        internal override void OnCopied(Dictionary<Object, Object> map) { played = new List<AudioClip>(); }
    }

    public class Camera : Behaviour { }

    public class Sprite : Object { }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
}
