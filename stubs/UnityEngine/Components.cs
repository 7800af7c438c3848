// A plain stand-in for the Unity engine: bodies, boxes, sound, animation, particles and the camera.
// There is no renderer and no sound device: what would be seen or heard is an event.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
        Vector2 force;

        public void AddForce(Vector2 f) => force += f;
        // The stand-in has no rotation, so relative and world forces are the same.
        public void AddRelativeForce(Vector2 f) => force += f;

        internal void Move()
        {
            velocity += force / mass * Time.fixedDeltaTime;
            force = Vector2.zero;
            transform.position += (Vector3)(velocity * Time.fixedDeltaTime);
        }

        // Bounces off a box that has no body, such as an arena wall.
        internal void Bounce(Collider2D own, Collider2D wall)
        {
            Vector3 d = own.transform.position - wall.transform.position;
            Vector2 overlap = own.half + wall.half - new Vector2(Math.Abs(d.x), Math.Abs(d.y));
            if (overlap.x < overlap.y)
            {
                transform.position += new Vector3(Math.Sign(d.x) * overlap.x, 0, 0);
                velocity.x = Math.Sign(d.x) * Math.Abs(velocity.x);
            }
            else
            {
                transform.position += new Vector3(0, Math.Sign(d.y) * overlap.y, 0);
                velocity.y = Math.Sign(d.y) * Math.Abs(velocity.y);
            }
        }
    }

    /// <summary>A box, centred on its object and scaled with it.</summary>
    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;

        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        internal Vector2 half
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return new Vector2(Math.Abs(size.x * scale.x) / 2, Math.Abs(size.y * scale.y) / 2);
            }
        }

        internal bool Overlaps(Collider2D other)
        {
            Vector3 d = transform.position - other.transform.position;
            return Math.Abs(d.x) < half.x + other.half.x && Math.Abs(d.y) < half.y + other.half.y;
        }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public class Animator : Behaviour
    {
        public void SetTrigger(string name) => Engine.Event($"anim {gameObject.name} {name}");
    }

    /// <summary>A sound is only its name.</summary>
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip, float volumeScale) => Engine.Event("sound " + clip.name);
    }

    /// <summary>Plays for its duration, then stops; no particles are drawn.</summary>
    public class ParticleSystem : Component
    {
        public bool playOnAwake = true;
        public float duration = 1;
        public Color startColor { get; set; }
        public bool isPlaying { get; private set; }
        public bool isStopped => !isPlaying;
        float elapsed;

        public void Play()
        {
            isPlaying = true;
            elapsed = 0;
        }

        public void Stop() => isPlaying = false;

        internal override void Wake()
        {
            if (playOnAwake) Play();
        }

        internal void Tick()
        {
            elapsed += Time.deltaTime;
            if (elapsed >= duration) isPlaying = false;
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>The camera of the active object tagged "MainCamera".</summary>
        public static Camera main => Engine.Objects.FirstOrDefault(o => o.CompareTag("MainCamera"))?.GetComponent<Camera>();
    }
}
