// Stand-in for the Unity engine, which is not here: boxes-only 2D physics with gravity, blocking,
// friction, and the trigger and collision messages, as far as the game's scripts call them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;
        public float gravityScale = 1f;

        // The force acts for one physics step.
        public void AddForce(Vector2 force)
        {
            velocity += force * (Time.fixedDeltaTime / mass);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        // The body this collider moves with: its own object's or the nearest parent's.
        internal Rigidbody2D body => GetComponentInParent<Rigidbody2D>();

        internal virtual Vector2 extent => new Vector2();

        internal void Bounds(out Vector2 min, out Vector2 max)
        {
            var s = transform.lossyScale;
            var c = (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
            var half = new Vector2(Math.Abs(extent.x * s.x), Math.Abs(extent.y * s.y)) * 0.5f;
            min = c - half;
            max = c + half;
        }

        internal bool Overlaps(Collider2D other)
        {
            Bounds(out var a, out var b);
            other.Bounds(out var c, out var d);
            return a.x < d.x - 1e-4f && c.x < b.x - 1e-4f && a.y < d.y - 1e-4f && c.y < b.y - 1e-4f;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Vector2 extent => size;
    }

    public class Collision2D
    {
        public Collider2D collider;
        public Rigidbody2D rigidbody;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders() =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Collider2D>()).Where(c => c.enabled).ToList();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) =>
            Colliders().Where(c =>
            {
                c.Bounds(out var min, out var max);
                var dx = Math.Max(Math.Max(min.x - point.x, point.x - max.x), 0);
                var dy = Math.Max(Math.Max(min.y - point.y, point.y - max.y), 0);
                return (layerMask >> c.gameObject.layer & 1) == 1 && dx * dx + dy * dy <= radius * radius;
            }).ToArray();

        static (Collider2D, Collider2D) Pair(Collider2D a, Collider2D b) => a.id < b.id ? (a, b) : (b, a);

        // Moves each body along x, then y; a solid collider in the way pushes it back and stops it
        // on that axis, and one under it slows it. Then new contacts get their messages.
        internal static void Step(float dt)
        {
            var cols = Colliders();
            var now = new List<(Collider2D, Collider2D)>();
            foreach (var rb in Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Rigidbody2D>()))
            {
                rb.velocity += gravity * (rb.gravityScale * dt);
                var mine = cols.Where(c => c.body == rb && !c.isTrigger).ToList();
                for (int axis = 0; axis < 2; axis++)
                {
                    var d = (axis == 0 ? rb.velocity.x : rb.velocity.y) * dt;
                    var dir = axis == 0 ? new Vector3(1, 0, 0) : new Vector3(0, 1, 0);
                    rb.transform.position += dir * d;
                    foreach (var a in mine)
                    {
                        // Only the moving body is pushed back; a second body it runs into does not
                        // move, where Unity would push both.
                        foreach (var b in cols.Where(b => b.body != rb && !b.isTrigger && a.Overlaps(b)))
                        {
                            a.Bounds(out var amin, out var amax);
                            b.Bounds(out var bmin, out var bmax);
                            var back = d > 0 ? (axis == 0 ? bmin.x - amax.x : bmin.y - amax.y) : (axis == 0 ? bmax.x - amin.x : bmax.y - amin.y);
                            rb.transform.position += dir * back;
                            rb.velocity = axis == 0 ? new Vector2(0, rb.velocity.y) : new Vector2(rb.velocity.x * (d < 0 ? 0.8f : 1), 0);
                            now.Add(Pair(a, b));
                        }
                    }
                }
            }
            for (int i = 0; i < cols.Count; i++)
            {
                for (int j = i + 1; j < cols.Count; j++)
                {
                    var a = cols[i];
                    var b = cols[j];
                    if ((a.isTrigger || b.isTrigger) && a.body != b.body && a.Overlaps(b))
                    {
                        now.Add(Pair(a, b));
                    }
                }
            }
            var old = contacts;
            contacts = new HashSet<(Collider2D, Collider2D)>(now);
            // Only Enter messages are sent; Stay and Exit, which Unity also sends, never are, and
            // a pair must part for a step before it can enter again.
            foreach (var (a, b) in contacts.Where(p => !old.Contains(p)).ToList())
            {
                if (a.enabled && b.enabled)
                {
                    Send(a, b);
                    Send(b, a);
                }
            }
        }

        static void Send(Collider2D to, Collider2D other)
        {
            var trigger = to.isTrigger || other.isTrigger;
            foreach (var m in to.gameObject.GetComponents<MonoBehaviour>())
            {
                // Invoke passes one argument, so a handler written without its parameter, which
                // Unity accepts, throws here.
                Engine.Call(m, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? other : new Collision2D { collider = other, rigidbody = other.body });
            }
        }
    }
}
