// Stand-in for the Unity engine: the assets and components the game uses. Nothing is drawn or
// heard: a sound or a particle burst writes a line to the log; 2D physics is in Engine.
namespace UnityEngine
{
    public class Sprite : Object
    {
        /// <summary>
        /// Unlike Unity, where Sprite.bounds is read-only and follows from the sprite's rect and
        /// pivot, this stub lets bounds be set to any value.
        /// </summary>
        public Bounds bounds { get; set; }
    }

    public class Material : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        private float sourceVolume = 1f;

        /// <summary>Clamped to 0..1, as in Unity.</summary>
        public float volume
        {
            get { return sourceVolume; }
            set { sourceVolume = Mathf.Clamp(value, 0f, 1f); }
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Debug.Log("Sound " + clip.name + " at volume " + (sourceVolume * volumeScale).ToString("0.##"));
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class ParticleSystem : Component
    {
        public void Play()
        {
            Debug.Log("Particles " + name + " at " + transform.position);
        }
    }

    public class ParticleSystemRenderer : Component
    {
        public Material material { get; set; }
    }

    public class Rigidbody2D : Component
    {
        public float mass { get; set; } = 1f;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
    }

    public class Collision2D
    {
        internal Collision2D(Collider2D other)
        {
            collider = other;
        }

        public Collider2D collider { get; private set; }

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }

        public Transform transform
        {
            get { return collider.transform; }
        }
    }
}
