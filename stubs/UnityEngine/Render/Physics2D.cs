// Stand-in for Unity's Physics2D (UnityEngine), only what the flappy game needs: each frame
// Host.Frame calls Simulate, which moves the bodies under gravity and tests the active colliders'
// world boxes for overlap. A pair that starts to overlap (at least one of them on a body) sends
// OnTriggerEnter2D(Collider2D) if either is a trigger, else OnCollisionEnter2D(Collision2D), to both
// objects (and to a body's object when the collider sits on a child), once until they separate.
// A body that overlaps a solid (non-trigger) collider with no body is stopped there, as contact
// resolution leaves it: moved out along the shallower axis and kept from any speed into it.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);

        private static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        private static readonly List<Collider2D> colliders = new List<Collider2D>();
        private static readonly Dictionary<Collider2D, int> ids = new Dictionary<Collider2D, int>(ReferenceComparer.Instance);
        private static HashSet<long> touching = new HashSet<long>();
        private static int nextId;

        internal static void Register(Rigidbody2D body)
        {
            bodies.Add(body);
        }

        internal static void Register(Collider2D collider)
        {
            colliders.Add(collider);
            ids[collider] = nextId++;
        }

        /// <summary>Forgets every body, collider and contact (Host.Reset).</summary>
        internal static void ResetAll()
        {
            bodies.Clear();
            colliders.Clear();
            ids.Clear();
            touching.Clear();
            gravity = new Vector2(0f, -9.81f);
        }

        internal static void Simulate(float dt)
        {
            bodies.RemoveAll(b => b == null);
            for (int i = colliders.Count - 1; i >= 0; i--)
            {
                if (colliders[i] == null)
                {
                    ids.Remove(colliders[i]);
                    colliders.RemoveAt(i);
                }
            }

            foreach (Rigidbody2D body in bodies.ToArray())
            {
                if (body.gameObject.activeInHierarchy)
                    body.Step(dt);
            }

            List<Collider2D> active = new List<Collider2D>();
            foreach (Collider2D c in colliders)
            {
                if (c.enabled && c.gameObject.activeInHierarchy)
                    active.Add(c);
            }

            HashSet<long> now = new HashSet<long>();
            List<Collider2D[]> entered = new List<Collider2D[]>();
            for (int i = 0; i < active.Count; i++)
            {
                Collider2D a = active[i];
                Rigidbody2D bodyA = a.attachedRigidbody;
                Bounds ba = a.bounds;
                for (int j = i + 1; j < active.Count; j++)
                {
                    Collider2D b = active[j];
                    if (b.gameObject == a.gameObject)
                        continue;
                    Rigidbody2D bodyB = b.attachedRigidbody;
                    if ((bodyA == null && bodyB == null) || bodyA == bodyB)
                        continue;
                    Bounds bb = b.bounds;
                    if (!(ba.min.x < bb.max.x && bb.min.x < ba.max.x && ba.min.y < bb.max.y && bb.min.y < ba.max.y))
                        continue;
                    long key = PairKey(a, b);
                    now.Add(key);
                    if (!touching.Contains(key))
                        entered.Add(new Collider2D[] { a, b });
                    if (a.isTrigger || b.isTrigger)
                        continue;
                    if (bodyB == null)
                    {
                        Stop(bodyA, ba, bb);
                        ba = a.bounds;
                    }
                    else if (bodyA == null)
                        Stop(bodyB, bb, ba);
                }
            }
            touching = now;

            foreach (Collider2D[] pair in entered)
            {
                Collider2D a = pair[0];
                Collider2D b = pair[1];
                if (a.isTrigger || b.isTrigger)
                {
                    Send(a, "OnTriggerEnter2D", b);
                    Send(b, "OnTriggerEnter2D", a);
                }
                else
                {
                    Send(a, "OnCollisionEnter2D", new Collision2D(b));
                    Send(b, "OnCollisionEnter2D", new Collision2D(a));
                }
            }
        }

        /// <summary>Moves the body out of the solid box along the axis it is less deep in, and drops its speed into the box.</summary>
        private static void Stop(Rigidbody2D body, Bounds own, Bounds solid)
        {
            float right = solid.max.x - own.min.x;
            float left = own.max.x - solid.min.x;
            float up = solid.max.y - own.min.y;
            float down = own.max.y - solid.min.y;
            Vector2 push = Mathf.Min(right, left) < Mathf.Min(up, down)
                ? new Vector2(right < left ? right : -left, 0f)
                : new Vector2(0f, up < down ? up : -down);
            body.transform.position += new Vector3(push.x, push.y, 0f);
            if (push.x * body.velocity.x < 0f)
                body.velocity.x = 0f;
            if (push.y * body.velocity.y < 0f)
                body.velocity.y = 0f;
        }

        private static long PairKey(Collider2D a, Collider2D b)
        {
            long x = ids[a];
            long y = ids[b];
            return x < y ? (x << 32) | y : (y << 32) | x;
        }

        private static void Send(Collider2D receiver, string message, object arg)
        {
            if (receiver == null)
                return;
            GameObject own = receiver.gameObject;
            own.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            Rigidbody2D body = receiver.attachedRigidbody;
            if (body != null && body.gameObject != own)
                body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>Identity keys, so destroyed colliders (equal to null by Unity's rule) can still be removed.</summary>
        private sealed class ReferenceComparer : IEqualityComparer<Collider2D>
        {
            public static readonly ReferenceComparer Instance = new ReferenceComparer();

            public bool Equals(Collider2D x, Collider2D y) { return ReferenceEquals(x, y); }

            public int GetHashCode(Collider2D obj) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj); }
        }
    }
}
