// A plain stand-in for the Unity engine: vectors, 2D physics, rendering, sound, the camera, UI and
// text, with only what the game's scripts and the example host call. What a player would see or
// hear is printed as one line naming the object.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public record struct Vector2(float x, float y)
    {
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 one => new Vector2(1, 1);
        public float sqrMagnitude => x * x + y * y;
        /// <summary>
        /// Normalizing a zero vector divides by zero here and gives NaN components, whereas Unity
        /// returns the zero vector.
        /// </summary>
        public Vector2 normalized => this * (1 / MathF.Sqrt(sqrMagnitude));
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static float Dot(Vector2 a, Vector2 b) => a.x * b.x + a.y * b.y;
        public static float Distance(Vector2 a, Vector2 b) => MathF.Sqrt((a - b).sqrMagnitude);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero => new Vector3(0, 0, 0);
        public Vector3 normalized => this * (1 / MathF.Sqrt(x * x + y * y + z * z));
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
    }

    public static class Mathf
    {
        public static float Clamp01(float value) => Math.Clamp(value, 0, 1);
    }

    public class Rigidbody2D : Component
    {
        public Vector2 linearVelocity;
    }

    public class Collider2D : Behaviour
    {
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];
    }

    /// <summary>
    /// Each step moves every body by its velocity, then sends OnTriggerEnter2D to both objects of each
    /// pair of enabled colliders, one of them on a body, that has begun to overlap. All colliders are
    /// triggers.
    /// </summary>
    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static void Simulate(float step)
        {
            foreach (Rigidbody2D body in PlayerLoop.All<Rigidbody2D>())
                body.transform.position += (Vector3)(body.linearVelocity * step);
            List<Collider2D> colliders = PlayerLoop.All<Collider2D>().Where(c => c.enabled).ToList();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (!(a.GetComponent<Rigidbody2D>() || b.GetComponent<Rigidbody2D>()) || !Overlap(a, b))
                        continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b)))
                        continue;
                    a.gameObject.SendMessage("OnTriggerEnter2D", b);
                    b.gameObject.SendMessage("OnTriggerEnter2D", a);
                }
            }
            touching = now;
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a is EdgeCollider2D)
                (a, b) = (b, a);
            if (a is not CircleCollider2D circle)
                return false;
            Vector2 centre = circle.transform.position;
            float radius = circle.radius * circle.transform.localScale.x;
            if (b is CircleCollider2D other)
                return Vector2.Distance(centre, other.transform.position) <= radius + other.radius * other.transform.localScale.x;
            Vector2 offset = b.transform.position;
            Vector2[] points = ((EdgeCollider2D)b).points;
            for (int i = 1; i < points.Length; i++)
            {
                Vector2 start = offset + points[i - 1], segment = points[i] - points[i - 1];
                float t = Mathf.Clamp01(Vector2.Dot(centre - start, segment) / segment.sqrMagnitude);
                if (Vector2.Distance(start + segment * t, centre) <= radius)
                    return true;
            }
            return false;
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Any camera on an active object counts here, whatever its tag or enabled flag. Unity
        /// takes the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => PlayerLoop.All<Camera>().FirstOrDefault();

        // Screen and world share one scale here.
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Behaviour
    {
    }

    public class LineRenderer : Behaviour
    {
        Vector3[] positions = new Vector3[0];

        public int positionCount
        {
            get => positions.Length;
            set => Array.Resize(ref positions, value);
        }

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class ParticleSystem : Component
    {
        public void Play() => Print("particles play");
        public void Stop() => Print("particles stop");
    }

    /// <summary>
    /// Records the last trigger; where the host registered a clip event for it, the named method is sent
    /// to the object.
    /// </summary>
    public class Animator : Behaviour
    {
        public readonly Dictionary<string, string> events = new Dictionary<string, string>();
        public string lastTrigger { get; private set; }

        public void SetTrigger(string name)
        {
            lastTrigger = name;
            Print($"animation {name}");
            if (events.TryGetValue(name, out string method))
                gameObject.SendMessage(method);
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public void Play() => Print("plays its sound");
        public void PlayOneShot(AudioClip clip) => Print($"plays {clip?.name}");
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public bool interactable = true;
        /// <summary>
        /// This is a plain delegate that gets assigned, not a UnityEvent with listeners as in
        /// Unity, and nothing in this class checks interactable.
        /// </summary>
        public Action onClick;
    }

    public class Image : Behaviour
    {
        Sprite shown;

        public Sprite sprite
        {
            get => shown;
            set
            {
                shown = value;
                Print($"image {value?.name}");
            }
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        string shown;

        public string text
        {
            get => shown;
            set
            {
                shown = value;
                Print($"text \"{value}\"");
            }
        }
    }
}
