// Stand-in for the engine's built-in components and assets (UnityEngine), with no physics,
// rendering or sound output: they keep what is set on them.
namespace UnityEngine
{
    public enum RigidbodyInterpolation
    {
        None,
        Interpolate
    }

    public class Rigidbody : Component
    {
        public RigidbodyInterpolation interpolation;
        public bool useGravity = true, isKinematic;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class Material : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        // The source that played last, for the example's status.
        public static AudioSource lastPlayed;
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            lastPlayed = this;
        }
    }

    public class Animator : Behaviour
    {
        public string state;

        public void Play(string stateName, int layer = -1, float normalizedTime = 0)
        {
            state = stateName;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
    }
}
