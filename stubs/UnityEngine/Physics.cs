// Stand-in for the Unity engine, not the engine: plain 2D physics. Bodies move by their velocity each
// step, with no gravity and no collision response; axis-aligned boxes that begin or stop overlapping
// send the trigger and collision messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        [NonSerialized] public Vector2 velocity;
        public bool simulated = true;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = value;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
        public Vector2 offset;

        /// <summary>The box in world space, scaled by the transform; rotation is left out.</summary>
        internal (Vector2 min, Vector2 max) Bounds()
        {
            Vector3 scale = transform.lossyScale;
            Vector2 center = transform.TransformPoint(offset);
            var half = new Vector2(Math.Abs(size.x * scale.x) / 2f, Math.Abs(size.y * scale.y) / 2f);
            return (center - half, center + half);
        }
    }

    public class Collision2D
    {
        public Rigidbody2D rigidbody { get; }
        public Transform transform { get; }

        internal Collision2D(Collider2D other)
        {
            rigidbody = other.attachedRigidbody;
            transform = rigidbody != null ? rigidbody.transform : other.transform;
        }
    }

    public struct RaycastHit2D
    {
        public Vector2 point;
        public Collider2D collider;
    }

    public static class Physics2D
    {
        static HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        internal static void Clear() => contacts.Clear();

        /// <summary>The colliders taking part: enabled, on active objects, and not on a body that is switched off.</summary>
        static List<BoxCollider2D> Colliders() =>
            Engine.All<BoxCollider2D>().Where(c => c.enabled && (c.attachedRigidbody is not { } body || body.simulated)).ToList();

        internal static void Simulate()
        {
            foreach (Rigidbody2D body in Engine.All<Rigidbody2D>().Where(b => b.simulated).ToList())
            {
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            }

            List<BoxCollider2D> colliders = Colliders();
            var touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    BoxCollider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D bodyA = a.attachedRigidbody, bodyB = b.attachedRigidbody;
                    if ((bodyA == null && bodyB == null) || bodyA == bodyB) continue;
                    var (minA, maxA) = a.Bounds();
                    var (minB, maxB) = b.Bounds();
                    if (minA.x <= maxB.x && minB.x <= maxA.x && minA.y <= maxB.y && minB.y <= maxA.y) touching.Add((a, b));
                }
            }

            HashSet<(BoxCollider2D, BoxCollider2D)> before = contacts;
            contacts = touching;
            foreach (var (a, b) in before.Where(p => !touching.Contains(p)).ToList())
            {
                Notify(a, b, "Exit2D");
                Notify(b, a, "Exit2D");
            }
            foreach (var (a, b) in touching.Where(p => !before.Contains(p)).ToList())
            {
                Notify(a, b, "Enter2D");
                Notify(b, a, "Enter2D");
            }
        }

        /// <summary>
        /// Sends the message to every script, enabled or not, on the collider's object and on its
        /// body's object: a trigger message when either side is a trigger, else a collision message.
        /// </summary>
        static void Notify(BoxCollider2D self, BoxCollider2D other, string phase)
        {
            bool trigger = self.isTrigger || other.isTrigger;
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
            object argument = trigger ? other : new Collision2D(other);
            var owners = new List<GameObject> { self.gameObject };
            Rigidbody2D body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) owners.Add(body.gameObject);
            foreach (GameObject owner in owners.Where(o => o != null))
            {
                foreach (MonoBehaviour script in owner.components.OfType<MonoBehaviour>().ToList())
                {
                    Engine.Send(script, message, argument);
                }
            }
        }

        /// <summary>The nearest collider, trigger or not, that the ray meets within distance; a ray starting inside one hits it.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            float length = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
            var dir = new Vector2(direction.x / length, direction.y / length);
            RaycastHit2D hit = default;
            float nearest = distance;
            foreach (BoxCollider2D collider in Colliders())
            {
                var (min, max) = collider.Bounds();
                float enter = 0f, exit = nearest;
                if (Slab(origin.x, dir.x, min.x, max.x, ref enter, ref exit) && Slab(origin.y, dir.y, min.y, max.y, ref enter, ref exit))
                {
                    nearest = enter;
                    hit = new RaycastHit2D { point = origin + dir * enter, collider = collider };
                }
            }
            return hit;
        }

        /// <summary>Narrows [enter, exit] to where the ray lies between min and max on one axis.</summary>
        static bool Slab(float origin, float dir, float min, float max, ref float enter, ref float exit)
        {
            if (dir == 0f) return origin >= min && origin <= max;
            float t1 = (min - origin) / dir, t2 = (max - origin) / dir;
            enter = Math.Max(enter, Math.Min(t1, t2));
            exit = Math.Min(exit, Math.Max(t1, t2));
            return enter <= exit;
        }
    }
}
