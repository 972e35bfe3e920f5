// Stand-in for the Unity engine's 2D physics, only as far as the scripts need it: bodies that
// move by velocity, gravity and force, circle and box overlaps, contact and trigger messages,
// bounces off walls that have no body, and ray casts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        public float gravityScale = 1f;
        public float mass = 1f;
        internal Vector2 force;

        public void AddForce(Vector2 f)
        {
            force += f;
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        public Rigidbody2D attachedRigidbody
        {
            get { return GetComponent<Rigidbody2D>(); }
        }

        internal Vector2 Center
        {
            // A collider sits at its transform's position and keeps its own size in this stub;
            // Unity also applies the collider's offset and the transform's scale and rotation.
            get { return transform.position; }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }

    public class Collision2D
    {
        public Collider2D collider;

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }

        public Transform transform
        {
            get { return collider.transform; }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;

        public Transform transform
        {
            get { return collider.transform; }
        }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);
        static readonly bool[,] _ignore = new bool[32, 32];
        static HashSet<long> _touching = new HashSet<long>();

        /// <summary>
        /// The longest step a body takes between two contact checks, so a shot passes through
        /// nothing.
        /// </summary>
        const float MaxStep = 0.05f;

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            _ignore[layer1, layer2] = ignore;
            _ignore[layer2, layer1] = ignore;
        }

        /// <summary>
        /// Every enabled collider that the segment crosses, except those on layer Ignore Raycast.
        /// </summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance)
        {
            Vector2 end = origin + direction.normalized * distance;
            // The hits come in collider order with only the collider filled in; Unity sorts them
            // by distance and fills in the point, normal and distance.
            return Colliders().Where(c => c.gameObject.layer != 2 && Crosses(c, origin, end)).Select(c => new RaycastHit2D { collider = c }).ToArray();
        }

        internal static Collider2D At(Vector2 point)
        {
            return Colliders().LastOrDefault(c => c.gameObject.layer != 2 && Distance(c, point) < 0f);
        }

        static List<Collider2D> Colliders()
        {
            return Engine.Active<Collider2D>().Where(c => c.enabled).ToList();
        }

        /// <summary>
        /// How far a point lies outside the collider; below 0 is inside.
        /// </summary>
        static float Distance(Collider2D c, Vector2 p)
        {
            Vector2 d = p - c.Center;
            if (c is CircleCollider2D circle)
            {
                return d.magnitude - circle.radius;
            }
            Vector2 half = ((BoxCollider2D)c).size / 2f;
            Vector2 q = new Vector2(Math.Abs(d.x) - half.x, Math.Abs(d.y) - half.y);
            return new Vector2(Math.Max(q.x, 0f), Math.Max(q.y, 0f)).magnitude + Math.Min(Math.Max(q.x, q.y), 0f);
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a is CircleCollider2D ca)
            {
                return Distance(b, a.Center) < ca.radius;
            }
            if (b is CircleCollider2D)
            {
                return Overlap(b, a);
            }
            Vector2 d = a.Center - b.Center;
            Vector2 s = (((BoxCollider2D)a).size + ((BoxCollider2D)b).size) / 2f;
            return Math.Abs(d.x) < s.x && Math.Abs(d.y) < s.y;
        }

        static bool Crosses(Collider2D c, Vector2 from, Vector2 to)
        {
            Vector2 seg = to - from;
            Vector2 o = from - c.Center;
            if (c is CircleCollider2D circle)
            {
                float t = Math.Min(1f, Math.Max(0f, -Vector2.Dot(o, seg) / Vector2.Dot(seg, seg)));
                return (o + seg * t).magnitude < circle.radius;
            }
            Vector2 half = ((BoxCollider2D)c).size / 2f;
            float t0 = 0f;
            float t1 = 1f;
            for (int axis = 0; axis < 2; axis++)
            {
                float start = axis == 0 ? o.x : o.y;
                float move = axis == 0 ? seg.x : seg.y;
                float h = axis == 0 ? half.x : half.y;
                if (Math.Abs(move) < 1e-9f)
                {
                    if (Math.Abs(start) >= h)
                    {
                        return false;
                    }
                    continue;
                }
                float a = (-h - start) / move;
                float b = (h - start) / move;
                t0 = Math.Max(t0, Math.Min(a, b));
                t1 = Math.Min(t1, Math.Max(a, b));
            }
            return t0 < t1;
        }

        static bool Meets(Collider2D a, Collider2D b)
        {
            return a.gameObject != b.gameObject && !_ignore[a.gameObject.layer, b.gameObject.layer];
        }

        static long Key(Collider2D a, Collider2D b)
        {
            return a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;
        }

        /// <summary>
        /// Moves each dynamic body in short steps; a contact with a collider that has no body
        /// reflects it. Then the contact and trigger messages go to both objects.
        /// </summary>
        internal static void Step(float dt)
        {
            List<Collider2D> colliders = Colliders();
            HashSet<long> now = new HashSet<long>();
            List<KeyValuePair<Collider2D, Collider2D>> pairs = new List<KeyValuePair<Collider2D, Collider2D>>();
            List<KeyValuePair<Collider2D, Collider2D>> hits = new List<KeyValuePair<Collider2D, Collider2D>>();
            foreach (Collider2D c in colliders.Where(c => c.attachedRigidbody != null && !c.attachedRigidbody.isKinematic))
            {
                Rigidbody2D body = c.attachedRigidbody;
                body.velocity += (gravity * body.gravityScale + body.force / body.mass) * dt;
                body.force = Vector2.zero;
                int steps = (int)Math.Ceiling(body.velocity.magnitude * dt / MaxStep) + 1;
                for (int i = 0; i < steps && !body.isKinematic; i++)
                {
                    c.transform.position += (Vector3)(body.velocity * (dt / steps));
                    foreach (Collider2D other in colliders)
                    {
                        if (!Meets(c, other) || !other.enabled || !Overlap(c, other) || !now.Add(Key(c, other)))
                        {
                            continue;
                        }
                        pairs.Add(new KeyValuePair<Collider2D, Collider2D>(c, other));
                        // Only a body that meets a collider without a body gets a response, and
                        // that response is a full reflection; Unity also separates two dynamic
                        // bodies, and with no physics material its bounciness of 0 stops the
                        // motion along the normal instead of reflecting it.
                        if (!c.isTrigger && !other.isTrigger && other.attachedRigidbody == null)
                        {
                            Bounce(c, other, body);
                        }
                        if (!c.isTrigger && !other.isTrigger && !_touching.Contains(Key(c, other)))
                        {
                            hits.Add(new KeyValuePair<Collider2D, Collider2D>(c, other));
                        }
                    }
                    foreach (var hit in hits)
                    {
                        hit.Key.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = hit.Value });
                        hit.Value.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = hit.Key });
                    }
                    hits.Clear();
                }
            }
            foreach (Collider2D t in colliders.Where(c => c.isTrigger))
            {
                foreach (Collider2D other in colliders)
                {
                    if (Meets(t, other) && (t.attachedRigidbody != null || other.attachedRigidbody != null) && Overlap(t, other) && now.Add(Key(t, other)))
                    {
                        pairs.Add(new KeyValuePair<Collider2D, Collider2D>(t, other));
                    }
                }
            }
            foreach (var pair in pairs.Where(p => p.Key.isTrigger || p.Value.isTrigger))
            {
                string message = _touching.Contains(Key(pair.Key, pair.Value)) ? null : "OnTriggerEnter2D";
                foreach (string m in new[] { message, "OnTriggerStay2D" }.Where(m => m != null))
                {
                    if (pair.Key.enabled && pair.Value.enabled)
                    {
                        pair.Key.gameObject.SendMessage(m, pair.Value);
                        pair.Value.gameObject.SendMessage(m, pair.Key);
                    }
                }
            }
            // Pairs that stop touching get no exit message, and collisions get no stay message;
            // Unity also sends OnCollisionStay2D, OnCollisionExit2D and OnTriggerExit2D.
            _touching = now;
        }

        /// <summary>
        /// Pushes the body out of a wall and reflects its velocity off the wall's surface.
        /// </summary>
        static void Bounce(Collider2D c, Collider2D wall, Rigidbody2D body)
        {
            Vector2 p = c.Center;
            Vector2 normal = Vector2.zero;
            for (float e = 0.001f; normal == Vector2.zero; e *= 2f)
            {
                normal = new Vector2(Distance(wall, p + new Vector2(e, 0f)) - Distance(wall, p - new Vector2(e, 0f)), Distance(wall, p + new Vector2(0f, e)) - Distance(wall, p - new Vector2(0f, e)));
            }
            normal = normal.normalized;
            float radius = c is CircleCollider2D circle ? circle.radius : 0f;
            c.transform.position += (Vector3)(normal * (radius - Distance(wall, p) + 0.001f));
            float dot = Vector2.Dot(body.velocity, normal);
            if (dot < 0f)
            {
                body.velocity -= normal * (2f * dot);
            }
        }
    }
}
