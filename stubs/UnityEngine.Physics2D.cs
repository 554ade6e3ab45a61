// Stand-in for Unity's 2D physics (UnityEngine: Rigidbody2D, Collider2D, BoxCollider2D,
// CircleCollider2D, Collision2D, Physics2D, LayerMask). Plain rules: bodies integrate velocity with
// gravity and forces, colliders are axis-aligned shapes, a body is pushed out of what it hits,
// and trigger and collision messages go to both sides.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1;
        public float mass = 1;
        public bool isKinematic;
        public RigidbodyConstraints2D constraints;
        [NonSerialized] internal Vector2 m_Force;

        public void AddForce(Vector2 force) => m_Force += force;
        /// <summary>
        /// Torque changes the angular velocity at once here, divided by mass; Unity applies it
        /// during the next physics step and divides by the body's rotational inertia.
        /// </summary>
        public void AddTorque(float torque) => angularVelocity += torque / mass;

        internal bool Dynamic => !isKinematic;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody => gameObject.GetComponentInParent<Rigidbody2D>();
        internal virtual (Vector2 Min, Vector2 Max) Box() => (transform.position, transform.position);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override (Vector2, Vector2) Box()
        {
            Vector2 min = new Vector2(float.MaxValue, float.MaxValue), max = -min;
            foreach (var (sx, sy) in new[] { (-1, -1), (-1, 1), (1, -1), (1, 1) })
            {
                Vector2 p = transform.TransformPoint(new Vector3(offset.x + sx * size.x / 2, offset.y + sy * size.y / 2, 0));
                min = new Vector2(Math.Min(min.x, p.x), Math.Min(min.y, p.y));
                max = new Vector2(Math.Max(max.x, p.x), Math.Max(max.y, p.y));
            }
            return (min, max);
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override (Vector2, Vector2) Box()
        {
            Vector2 c = transform.TransformPoint(offset);
            Vector3 s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            return (c - new Vector2(r, r), c + new Vector2(r, r));
        }
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
        public Vector2 normal;
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public ContactPoint2D[] contacts { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody2D rigidbody => collider.attachedRigidbody;
    }

    public struct LayerMask
    {
        /// <summary>
        /// The layer names are a fixed table here, and the project's tag and layer settings are not
        /// read as Unity reads them.
        /// </summary>
        static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Ground", "Wall" };
        public static int NameToLayer(string layerName) => Array.IndexOf(s_Names, layerName);
        public static int GetMask(params string[] layerNames)
            => layerNames.Select(NameToLayer).Where(i => i >= 0).Aggregate(0, (m, i) => m | 1 << i);
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        // Shapes closer than this still touch, so a body resting on the ground stays in contact.
        const float Touch = 0.01f;
        static readonly HashSet<(int, int)> s_Ignored = new HashSet<(int, int)>();
        internal static HashSet<(Collider2D, Collider2D)> s_Triggers = new HashSet<(Collider2D, Collider2D)>();
        internal static HashSet<(Collider2D, Collider2D)> s_Collisions = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders()
            => Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.m_Components.OfType<Collider2D>())
                .Where(c => c.enabled && !c.m_Destroyed).ToList();

        // The layer collision matrix of the project's settings; triggers still meet.
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            var pair = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
            if (ignore) s_Ignored.Add(pair); else s_Ignored.Remove(pair);
        }
        public static bool GetIgnoreLayerCollision(int layer1, int layer2)
            => s_Ignored.Contains((Math.Min(layer1, layer2), Math.Max(layer1, layer2)));

        public static Collider2D OverlapPoint(Vector2 point, int layerMask) => OverlapArea(point, point, layerMask);
        /// <summary>
        /// Circles are tested by their bounding boxes here, so a point just outside a circle, near
        /// a corner of its box, still hits it; Unity tests the shape itself.
        /// </summary>
        public static Collider2D OverlapArea(Vector2 pointA, Vector2 pointB, int layerMask)
        {
            Vector2 min = new Vector2(Math.Min(pointA.x, pointB.x), Math.Min(pointA.y, pointB.y));
            Vector2 max = new Vector2(Math.Max(pointA.x, pointB.x), Math.Max(pointA.y, pointB.y));
            return Colliders().FirstOrDefault(c =>
            {
                if ((layerMask & 1 << c.gameObject.layer) == 0) return false;
                var (lo, hi) = c.Box();
                return lo.x <= max.x && hi.x >= min.x && lo.y <= max.y && hi.y >= min.y;
            });
        }

        internal static void Step(float dt)
        {
            var bodies = Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.m_Components.OfType<Rigidbody2D>()).ToList();
            foreach (var rb in bodies.Where(b => b.Dynamic))
            {
                rb.velocity += (gravity * rb.gravityScale + rb.m_Force / rb.mass) * dt;
                rb.m_Force = Vector2.zero;
                if ((rb.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) rb.velocity.x = 0;
                if ((rb.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) rb.velocity.y = 0;
                rb.transform.position += (Vector3)(rb.velocity * dt);
                if ((rb.constraints & RigidbodyConstraints2D.FreezeRotation) == 0 && rb.angularVelocity != 0)
                    rb.transform.Rotate(0, 0, rb.angularVelocity * dt);
            }
            foreach (var rb in bodies.Where(b => !b.Dynamic))
                rb.transform.position += (Vector3)(rb.velocity * dt);

            var cols = Colliders();
            var boxes = cols.Select(c => c.Box()).ToList();
            var bodiesOf = cols.Select(c => c.attachedRigidbody).ToList();
            var triggers = new HashSet<(Collider2D, Collider2D)>();
            var collisions = new List<(Collider2D A, Collider2D B, Vector2 NormalToA)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider2D a = cols[i], b = cols[j];
                    Rigidbody2D ra = bodiesOf[i], rb = bodiesOf[j];
                    if (ra == null && rb == null || ra == rb) continue;
                    var (amin, amax) = boxes[i];
                    var (bmin, bmax) = boxes[j];
                    float ox = Math.Min(amax.x, bmax.x) - Math.Max(amin.x, bmin.x);
                    float oy = Math.Min(amax.y, bmax.y) - Math.Max(amin.y, bmin.y);
                    // Trigger pairs are taken before the layer matrix is checked, so layers set to
                    // ignore each other still get trigger messages here; in Unity the matrix stops
                    // trigger contacts as well.
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (ox > 0 && oy > 0) triggers.Add((a, b));
                        continue;
                    }
                    if (ox < -Touch || oy < -Touch || GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer)) continue;
                    bool aMoves = ra != null && ra.Dynamic, bMoves = rb != null && rb.Dynamic;
                    if (!aMoves && !bMoves) continue;
                    Vector2 n = ox < oy
                        ? new Vector2(Math.Sign((amin.x + amax.x) - (bmin.x + bmax.x)) is var sx && sx == 0 ? 1 : sx, 0)
                        : new Vector2(0, Math.Sign((amin.y + amax.y) - (bmin.y + bmax.y)) is var sy && sy == 0 ? 1 : sy);
                    float depth = Math.Max(0, ox < oy ? ox : oy);
                    if (aMoves && bMoves)
                    {
                        Push(ra, n, depth / 2);
                        Push(rb, -n, depth / 2);
                    }
                    else if (aMoves) Push(ra, n, depth);
                    else Push(rb, -n, depth);
                    collisions.Add((a, b, n));
                }

            foreach (var p in triggers)
            {
                string m = s_Triggers.Contains(p) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                Send(p.Item1, m, p.Item2);
                Send(p.Item2, m, p.Item1);
            }
            foreach (var p in s_Triggers.Where(p => !triggers.Contains(p)))
            {
                Send(p.Item1, "OnTriggerExit2D", p.Item2);
                Send(p.Item2, "OnTriggerExit2D", p.Item1);
            }
            s_Triggers = triggers;

            var touching = new HashSet<(Collider2D, Collider2D)>();
            foreach (var (a, b, n) in collisions)
            {
                touching.Add((a, b));
                string m = s_Collisions.Contains((a, b)) ? "OnCollisionStay2D" : "OnCollisionEnter2D";
                // Each collision carries one contact whose point stays at the origin; Unity fills
                // in the real contact points in world space, and there can be more than one.
                Send(a, m, new Collision2D { collider = b, otherCollider = a, contacts = new[] { new ContactPoint2D { normal = n } } });
                Send(b, m, new Collision2D { collider = a, otherCollider = b, contacts = new[] { new ContactPoint2D { normal = -n } } });
            }
            foreach (var (a, b) in s_Collisions.Where(p => !touching.Contains(p)))
            {
                Send(a, "OnCollisionExit2D", new Collision2D { collider = b, otherCollider = a, contacts = new ContactPoint2D[0] });
                Send(b, "OnCollisionExit2D", new Collision2D { collider = a, otherCollider = b, contacts = new ContactPoint2D[0] });
            }
            s_Collisions = touching;
        }

        static void Push(Rigidbody2D rb, Vector2 n, float depth)
        {
            rb.transform.position += (Vector3)(n * depth);
            float into = rb.velocity.x * n.x + rb.velocity.y * n.y;
            if (into < 0) rb.velocity -= n * into;
        }

        static void Send(Collider2D c, string message, object arg)
        {
            if (c.m_Destroyed) return;
            c.gameObject.SendMessage(message, arg);
            var rb = c.attachedRigidbody;
            if (rb != null && rb.gameObject != c.gameObject) rb.gameObject.SendMessage(message, arg);
        }
    }
}
