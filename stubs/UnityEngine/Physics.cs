// Stand-in for Unity's physics: rigidbodies moved by their velocity and drag, colliders as
// axis-aligned boxes, trigger and collision messages by overlap, Raycast and OverlapBox.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t is not null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() is Rigidbody rb) return rb;
                return null;
            }
        }

        /// <summary>
        /// The box is centred on the object's position, and scale plays no part; Unity's
        /// BoxCollider applies its center offset and the object's scale.
        /// </summary>
        internal Vector3 Center => transform.position;
        internal virtual Vector3 Extents => Vector3.zero;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;

        /// <summary>
        /// A rotated box is widened to the axis-aligned box that encloses it, so it can report
        /// overlaps and hits in empty space near its corners; Unity tests the oriented box.
        /// </summary>
        internal override Vector3 Extents => Physics.Extents(transform.rotation, size * 0.5f);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public float drag { get; set; }
        public bool isKinematic { get; set; }
    }

    public class Collision
    {
        public Vector3 relativeVelocity { get; internal set; }
    }

    public struct RaycastHit
    {
        public Transform transform { get; internal set; }
        public Vector3 point { get; internal set; }
    }

    public static class Physics
    {
        internal static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            ignored.Add((layer1, layer2));
            ignored.Add((layer2, layer1));
        }

        internal static Vector3 Extents(Quaternion rotation, Vector3 half)
        {
            Vector3 a = rotation * new Vector3(half.x, 0, 0), b = rotation * new Vector3(0, half.y, 0), c = rotation * new Vector3(0, 0, half.z);
            return new Vector3(Math.Abs(a.x) + Math.Abs(b.x) + Math.Abs(c.x), Math.Abs(a.y) + Math.Abs(b.y) + Math.Abs(c.y), Math.Abs(a.z) + Math.Abs(b.z) + Math.Abs(c.z));
        }

        static List<Collider> Active() => Engine.Objects().Where(o => o.activeInHierarchy)
            .SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled).ToList();

        static bool Overlap(Vector3 c1, Vector3 e1, Vector3 c2, Vector3 e2) =>
            Math.Abs(c1.x - c2.x) <= e1.x + e2.x && Math.Abs(c1.y - c2.y) <= e1.y + e2.y && Math.Abs(c1.z - c2.z) <= e1.z + e2.z;

        /// <summary>One physics step: moves bodies, then sends trigger and collision messages.</summary>
        internal static void Step(float dt)
        {
            foreach (GameObject go in Engine.Objects().Where(o => o.activeInHierarchy))
                if (go.GetComponent<Rigidbody>() is Rigidbody rb && !rb.isKinematic)
                {
                    // No gravity is applied and bodies are never pushed apart, unlike Unity's
                    // default rigidbody, which falls and resolves contacts.
                    go.transform.position += rb.velocity * dt;
                    rb.velocity *= Mathf.Clamp01(1 - rb.drag * dt);
                }

            List<Collider> colliders = Active();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra is null && rb is null) || (ra is not null && ra == rb) || ignored.Contains((a.gameObject.layer, b.gameObject.layer))) continue;
                    if (!a.enabled || !b.enabled || !Overlap(a.Center, a.Extents, b.Center, b.Extents)) continue;
                    bool entered = !touching.Contains((a, b));
                    now.Add((a, b));
                    if (a.isTrigger || b.isTrigger)
                    {
                        string message = entered ? "OnTriggerEnter" : "OnTriggerStay";
                        Send(a, message, b);
                        Send(b, message, a);
                    }
                    else if (entered && ((ra is not null && !ra.isKinematic) || (rb is not null && !rb.isKinematic)))
                    {
                        // Solid contacts send only OnCollisionEnter; Unity also sends
                        // OnCollisionStay while bodies keep touching and OnCollisionExit when they
                        // separate.
                        Vector3 relative = (ra?.velocity ?? Vector3.zero) - (rb?.velocity ?? Vector3.zero);
                        Send(a, "OnCollisionEnter", new Collision { relativeVelocity = relative });
                        Send(b, "OnCollisionEnter", new Collision { relativeVelocity = relative });
                    }
                }
            foreach ((Collider a, Collider b) in touching)
                if (!now.Contains((a, b)) && (a.isTrigger || b.isTrigger) && colliders.Contains(a) && colliders.Contains(b) && a.enabled && b.enabled)
                {
                    Send(a, "OnTriggerExit", b);
                    Send(b, "OnTriggerExit", a);
                }
            touching = now;
        }

        // The message goes to the collider's object and to its rigidbody's object.
        static void Send(Collider to, string message, object argument)
        {
            List<GameObject> targets = new List<GameObject> { to.gameObject };
            GameObject body = to.attachedRigidbody?.gameObject;
            if (body is not null && body != to.gameObject) targets.Add(body);
            foreach (GameObject go in targets)
                foreach (MonoBehaviour script in go.components.OfType<MonoBehaviour>().ToList())
                    if (!script.destroyed && go.activeInHierarchy) Engine.Send(script, message, argument);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            float best = maxDistance;
            bool found = false;
            foreach (Collider c in Active())
            {
                Vector3 min = c.Center - c.Extents, max = c.Center + c.Extents;
                float near = 0, far = best;
                bool inside = true, miss = false;
                for (int axis = 0; axis < 3 && !miss; axis++)
                {
                    float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
                    float v = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
                    float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z, hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
                    if (o < lo || o > hi) inside = false;
                    if (Math.Abs(v) < 1e-6f) { miss = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / v, t2 = (hi - o) / v;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                    miss = near > far;
                }
                // A ray that starts inside a collider does not hit it.
                if (miss || inside || near > best) continue;
                best = near;
                found = true;
                hitInfo = new RaycastHit { transform = c.transform, point = origin + d * near };
            }
            return found;
        }

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation)
        {
            Vector3 extents = Extents(orientation, halfExtents);
            return Active().Where(c => Overlap(center, extents, c.Center, c.Extents)).ToArray();
        }
    }
}
