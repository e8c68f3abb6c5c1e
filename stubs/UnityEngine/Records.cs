// Stand-in for the Unity engine, not the engine: assets, sound, animation, rendering and effects
// as plain records that keep what the scripts set, for a reader; nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
    }

    public sealed class Sprite : Object
    {
    }

    public sealed class Material : Object
    {
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public readonly List<AudioClip> oneShots = new List<AudioClip>();

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip _clip)
        {
            oneShots.Add(_clip);
        }
    }

    public sealed class Animator : Behaviour
    {
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public readonly List<string> triggers = new List<string>();

        public void SetBool(string _name, bool _value)
        {
            bools[_name] = _value;
        }

        public void SetTrigger(string _name)
        {
            triggers.Add(_name);
        }
    }

    public sealed class SkinnedMeshRenderer : Component
    {
        public Material[] materials = new Material[0];
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }

    public sealed class LineRenderer : Component
    {
        public Vector3[] positions = new Vector3[2];

        public void SetPosition(int _index, Vector3 _position)
        {
            positions[_index] = _position;
        }
    }

    public static class Shader
    {
        internal static readonly Dictionary<string, Vector4> globals = new Dictionary<string, Vector4>();

        public static void SetGlobalVector(string _name, Vector4 _value)
        {
            globals[_name] = _value;
        }

        public static Vector4 GetGlobalVector(string _name)
        {
            return globals.TryGetValue(_name, out Vector4 value) ? value : default;
        }
    }
}

namespace UnityEngine.VFX
{
    public sealed class VisualEffectAsset : Object
    {
    }

    /// <summary>
    /// Plays when its object becomes active, as the effect's start event does.
    /// </summary>
    public sealed class VisualEffect : Behaviour
    {
        public VisualEffectAsset visualEffectAsset;

        public bool isPlaying { get; private set; }

        void OnEnable()
        {
            isPlaying = true;
        }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}

namespace UnityEngine.AI
{
    /// <summary>
    /// The game's scripts import this namespace and use nothing from it.
    /// </summary>
    internal static class Unused
    {
    }
}

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// The game's scripts import this namespace and use nothing from it.
    /// </summary>
    internal static class Unused
    {
    }
}
