// Part of the plain stand-in of the Unity engine: plain 2D physics. Axis-aligned box and circle colliders, trigger
// messages where one side has a Rigidbody2D, Physics2D.Linecast, Rigidbody2D velocity and gravity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset;

        internal Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; !ReferenceEquals(t, null); t = t.m_Parent)
                {
                    Rigidbody2D rb = t.gameObject.GetComponent<Rigidbody2D>();
                    if (rb) return rb;
                }
                return null;
            }
        }

        public Bounds bounds
        {
            get
            {
                Vector3 c = transform.TransformPoint(offset);
                return new Bounds(new Vector3(c.x, c.y, 0f), Extents() * 2f);
            }
        }

        internal virtual Vector3 Extents() { return Vector3.zero; }
        internal bool IsCircle { get { return this is CircleCollider2D; } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override Vector3 Extents()
        {
            Vector3 s = transform.lossyScale;
            return new Vector3(Mathf.Abs(size.x * s.x) / 2f, Mathf.Abs(size.y * s.y) / 2f, 0f);
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }

        internal override Vector3 Extents() { float r = WorldRadius; return new Vector3(r, r, 0f); }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public bool isKinematic;

        /// <summary>A force over one fixed step, on a body of mass 1.</summary>
        public void AddForce(Vector2 force) { velocity += force * Time.fixedDeltaTime; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
        internal float fraction;

        public Transform transform { get { return collider ? collider.transform : null; } }

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider; }
    }

    public struct LayerMask
    {
        /// <summary>
        /// An unknown name is added here and gets the next free number, unlike Unity, which returns
        /// -1 for a name that is not a defined layer.
        /// </summary>
        static readonly List<string> s_Names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        public int value;

        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }

        /// <summary>Each layer name gets its own number; names beyond Unity's built-in ones are numbered from 8.</summary>
        public static int NameToLayer(string layerName)
        {
            int i = s_Names.IndexOf(layerName);
            if (i >= 0) return i;
            s_Names.Add(layerName);
            return s_Names.Count - 1;
        }

    }

    public static class Physics2D
    {
        /// <summary>
        /// Gravity is fixed and private here, unlike Unity, where Physics2D.gravity is a public
        /// property that can be set.
        /// </summary>
        static readonly Vector2 gravity = new Vector2(0f, -9.81f);

        static readonly HashSet<(Collider2D, Collider2D)> s_Contacts = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reset() { s_Contacts.Clear(); }

        static List<Collider2D> ActiveColliders()
        {
            var list = new List<Collider2D>();
            foreach (GameObject go in Engine.AllGameObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.m_Components)
                        if (c is Collider2D col && col.m_Enabled && !col.m_Destroyed) list.Add(col);
            return list;
        }

        /// <summary>One fixed step: bodies move by velocity and gravity, then overlaps send the trigger messages.</summary>
        internal static void Step(float dt)
        {
            foreach (GameObject go in Engine.AllGameObjects().ToArray())
            {
                if (!go.activeInHierarchy) continue;
                Rigidbody2D rb = go.GetComponent<Rigidbody2D>();
                if (!rb) continue;
                if (!rb.isKinematic) rb.velocity += gravity * rb.gravityScale * dt;
                Vector3 p = go.transform.position;
                go.transform.position = new Vector3(p.x + rb.velocity.x * dt, p.y + rb.velocity.y * dt, p.z);
            }

            var cols = ActiveColliders().Select(c => (c, c.bounds, c.attachedRigidbody)).OrderBy(e => e.bounds.min.x).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count && cols[j].bounds.min.x <= cols[i].bounds.max.x; j++)
                {
                    var a = cols[i]; var b = cols[j];
                    // No collider here has an isTrigger setting, so every overlap with a body
                    // sends trigger messages and nothing is pushed apart, unlike Unity, which
                    // resolves solid colliders and sends the collision messages for them.
                    if ((!a.attachedRigidbody && !b.attachedRigidbody) || (a.attachedRigidbody && a.attachedRigidbody == b.attachedRigidbody)) continue;
                    if (!Overlap(a.c, a.bounds, b.c, b.bounds)) continue;
                    var key = a.c.GetHashCode() < b.c.GetHashCode() ? (a.c, b.c) : (b.c, a.c);
                    now.Add(key);
                }
            foreach (var pair in now)
                Send(pair, s_Contacts.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            foreach (var pair in s_Contacts.ToArray())
                if (!now.Contains(pair) && pair.Item1 && pair.Item2 && pair.Item1.isActiveAndEnabled && pair.Item2.isActiveAndEnabled)
                    Send(pair, "OnTriggerExit2D");
            s_Contacts.Clear();
            s_Contacts.UnionWith(now);
        }

        static void Send((Collider2D, Collider2D) pair, string message)
        {
            Deliver(pair.Item1, pair.Item2, message);
            Deliver(pair.Item2, pair.Item1, message);
        }

        static void Deliver(Collider2D self, Collider2D other, string message)
        {
            if (!self || !other) return;
            foreach (Component c in self.gameObject.m_Components.ToArray())
                if (c is MonoBehaviour mb && mb.IsAlive) Engine.CallMessage(mb, message, other);
            Rigidbody2D rb = self.attachedRigidbody;
            if (rb && rb.gameObject != self.gameObject)
                foreach (Component c in rb.gameObject.m_Components.ToArray())
                    if (c is MonoBehaviour mb && mb.IsAlive) Engine.CallMessage(mb, message, other);
        }

        static bool Overlap(Collider2D a, Bounds ba, Collider2D b, Bounds bb)
        {
            if (a.IsCircle && b.IsCircle)
            {
                float r = ((CircleCollider2D)a).WorldRadius + ((CircleCollider2D)b).WorldRadius;
                return ((Vector2)ba.center - (Vector2)bb.center).sqrMagnitude < r * r;
            }
            if (a.IsCircle || b.IsCircle)
            {
                Bounds circle = a.IsCircle ? ba : bb, box = a.IsCircle ? bb : ba;
                float r = ((CircleCollider2D)(a.IsCircle ? a : b)).WorldRadius;
                float dx = circle.center.x - Mathf.Clamp(circle.center.x, box.min.x, box.max.x);
                float dy = circle.center.y - Mathf.Clamp(circle.center.y, box.min.y, box.max.y);
                return dx * dx + dy * dy < r * r;
            }
            return ba.min.x < bb.max.x && bb.min.x < ba.max.x && ba.min.y < bb.max.y && bb.min.y < ba.max.y;
        }

        /// <summary>The nearest collider on the layers of the mask that the segment from start to end touches.</summary>
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            var best = new RaycastHit2D { fraction = float.MaxValue };
            Vector2 d = end - start;
            foreach (Collider2D c in ActiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float f = Intersect(c, start, d);
                if (f < 0 || f >= best.fraction) continue;
                best = new RaycastHit2D { collider = c, fraction = f, point = start + d * f, distance = d.magnitude * f };
            }
            return best.collider ? best : default(RaycastHit2D);
        }

        // Fraction along start + d*f (0..1) where the segment first touches the collider, or -1.
        static float Intersect(Collider2D c, Vector2 start, Vector2 d)
        {
            Bounds b = c.bounds;
            if (c.IsCircle)
            {
                float r = ((CircleCollider2D)c).WorldRadius;
                Vector2 m = start - (Vector2)b.center;
                if (m.sqrMagnitude <= r * r) return 0f;
                float a = d.x * d.x + d.y * d.y, bq = m.x * d.x + m.y * d.y, cq = m.x * m.x + m.y * m.y - r * r;
                float disc = bq * bq - a * cq;
                if (a == 0 || disc < 0) return -1f;
                float t = (-bq - (float)Math.Sqrt(disc)) / a;
                return t >= 0 && t <= 1 ? t : -1f;
            }
            float tMin = 0f, tMax = 1f;
            float[] s = { start.x, start.y }, dir = { d.x, d.y }, lo = { b.min.x, b.min.y }, hi = { b.max.x, b.max.y };
            for (int i = 0; i < 2; i++)
            {
                if (Math.Abs(dir[i]) < 1e-12f)
                {
                    if (s[i] < lo[i] || s[i] > hi[i]) return -1f;
                    continue;
                }
                float t1 = (lo[i] - s[i]) / dir[i], t2 = (hi[i] - s[i]) / dir[i];
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
                tMin = Math.Max(tMin, t1);
                tMax = Math.Min(tMax, t2);
                if (tMin > tMax) return -1f;
            }
            return tMin;
        }
    }
}
