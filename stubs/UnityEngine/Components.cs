// Stand-in for Unity's built-in components and assets (UnityEngine), written for this project: sprites,
// camera, particles, 2D colliders and the point effector, sound, the Animator with its events, Font and Canvas.
// Nothing is drawn or played: sounds are reported to the host, animations are only their events.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public readonly float width;
        public readonly float height;

        public Sprite(string name = "sprite", float width = 1f, float height = 1f)
        {
            this.name = name;
            this.width = width;
            this.height = height;
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class Font : Object
    {
        public Font(string name)
        {
            this.name = name;
        }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;

        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector3 size = sprite == null ? Vector3.zero : new Vector3(sprite.width * Mathf.Abs(s.x), sprite.height * Mathf.Abs(s.y), 0f);
                return new Bounds(transform.position, size);
            }
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        // The Camera on the first active object tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Host.Objects)
                {
                    if (go.tag == "MainCamera" && go.Live)
                    {
                        Camera c = go.GetComponent<Camera>();
                        if (c != null)
                        {
                            return c;
                        }
                    }
                }
                return null;
            }
        }
    }

    public class Canvas : Behaviour
    {
    }

    public class ParticleSystem : Component
    {
        public void Play()
        {
        }

        public void Simulate(float t, bool withChildren = true, bool restart = true)
        {
        }
    }

    public class Collider2D : Behaviour
    {
        // A collider that goes out of play ends its contacts, so it triggers again when it comes back.
        internal override void OnLive(bool live)
        {
            if (!live)
            {
                Host.EndContacts(id);
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    // Pulls (negative forceMagnitude) or pushes the ObjectPoolEdible objects that overlap its own collider.
    public class PointEffector2D : Behaviour
    {
        public float forceMagnitude;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;

        public void Play() => Report(clip, 1f);

        public void PlayDelayed(float delay) => Report(clip, 1f);

        public void Stop()
        {
        }

        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f) => Report(oneShot, volumeScale);

        // A sound that can be heard: a clip, an active source and some volume.
        private void Report(AudioClip c, float scale)
        {
            if (c != null && isActiveAndEnabled && volume * scale > 0f)
            {
                Host.Report("sound: " + c.name);
            }
        }
    }

    // Plays nothing. The start gives it events: AddEvent(trigger, delay, method) sends `method` to this object
    // `delay` seconds (scaled) after SetTrigger(trigger), or after the object is shown when trigger is null.
    public class Animator : Behaviour
    {
        private readonly List<(string trigger, float delay, string method)> events = new List<(string, float, string)>();

        public float speed = 1f;

        public void AddEvent(string trigger, float delay, string method) => events.Add((trigger, delay, method));

        public void SetTrigger(string name) => Schedule(name);

        public void SetBool(string name, bool value)
        {
        }

        private void Schedule(string trigger)
        {
            foreach (var e in events)
            {
                if (e.trigger == trigger)
                {
                    Host.Events.Add(new Host.Delayed(this, e.method, Time.scaledTime + e.delay));
                }
            }
        }

        internal override void OnLive(bool live)
        {
            if (live)
            {
                Schedule(null);
            }
            else
            {
                Host.Events.RemoveAll(d => d.target == (object)this);
            }
        }
    }
}
