// Stand-in for the engine: colliders, rigidbodies and the overlap test that sends collision and trigger messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public abstract Bounds bounds { get; }
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.gameObject.GetComponent<Rigidbody>() is Rigidbody rb) return rb;
                return null;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        // World-space box around the (possibly rotated) collider.
        public override Bounds bounds
        {
            get
            {
                Vector3 h = size / 2;
                var b = new Bounds(transform.TransformPoint(center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                    b.Encapsulate(transform.TransformPoint(center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z)));
                return b;
            }
        }
    }

    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;

        internal Vector3 WorldCenter => transform.position;
        internal float WorldRadius
        {
            get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
        }
        public override Bounds bounds => new Bounds(WorldCenter, Vector3.one * (WorldRadius * 2));
    }

    // Marks the colliders on and below it as one moving body for the overlap test.
    public class Rigidbody : Component
    {
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
    }

    // Each frame: overlapping pairs (one side with a Rigidbody on it or above it) get Enter on first overlap,
    // OnCollisionStay while they overlap, OnTriggerExit when they part.
    internal static class PhysicsWorld
    {
        static Dictionary<(Collider, Collider), bool> touching = new Dictionary<(Collider, Collider), bool>();

        internal static void Reset() => touching.Clear();

        internal static void Step()
        {
            var colliders = new List<Collider>();
            foreach (GameObject go in Engine.AllLiveObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is Collider col && col.enabled && !col.destroyed) colliders.Add(col);

            var eligible = new HashSet<Collider>(colliders);
            var now = new Dictionary<(Collider, Collider), bool>();
            var bodies = new Dictionary<Collider, Rigidbody>();
            var boxes = new Dictionary<Collider, Bounds>();
            foreach (Collider c in colliders)
            {
                bodies[c] = c.attachedRigidbody;
                boxes[c] = c.bounds;
            }

            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = bodies[a], rb = bodies[b];
                    if (ra is null && rb is null) continue;
                    if (!(ra is null) && ReferenceEquals(ra, rb)) continue;
                    if (!boxes[a].Intersects(boxes[b]) || !Overlap(a, b, boxes[a], boxes[b], out Vector3 point)) continue;
                    if (a.GetInstanceID() > b.GetInstanceID()) (a, b) = (b, a);
                    bool trigger = a.isTrigger || b.isTrigger;
                    var key = (a, b);
                    now[key] = trigger;
                    bool first = !touching.ContainsKey(key);
                    if (trigger)
                    {
                        // A trigger pair that stays overlapped gets no further message here, while
                        // Unity sends OnTriggerStay every physics step as long as they overlap.
                        if (!first) continue;
                        Deliver(a, "OnTriggerEnter", b);
                        Deliver(b, "OnTriggerEnter", a);
                    }
                    else
                    {
                        string msg = first ? "OnCollisionEnter" : "OnCollisionStay";
                        Deliver(a, msg, MakeCollision(b, point));
                        Deliver(b, msg, MakeCollision(a, point));
                    }
                }
            }

            foreach (var pair in touching)
            {
                // Solid (non-trigger) pairs that part are skipped, so this step never sends
                // OnCollisionExit, unlike Unity, which sends it when contact ends.
                if (!pair.Value || now.ContainsKey(pair.Key)) continue;
                (Collider a, Collider b) = pair.Key;
                if (!eligible.Contains(a) || !eligible.Contains(b)) continue;
                Deliver(a, "OnTriggerExit", b);
                Deliver(b, "OnTriggerExit", a);
            }
            touching = now;
        }

        static Collision MakeCollision(Collider other, Vector3 point) =>
            new Collision { gameObject = other.gameObject, contacts = new[] { new ContactPoint { point = point } } };

        // The message goes to the collider's object and to the object holding its Rigidbody.
        static void Deliver(Collider self, string message, object arg)
        {
            if (self.destroyed) return;
            GameObject go = self.gameObject;
            Engine.SendMessage(go, message, arg, true);
            Rigidbody rb = self.attachedRigidbody;
            if (!(rb is null) && !ReferenceEquals(rb.gameObject, go)) Engine.SendMessage(rb.gameObject, message, arg, true);
        }

        static bool Overlap(Collider a, Collider b, Bounds ba, Bounds bb, out Vector3 point)
        {
            if (a is SphereCollider sa && b is SphereCollider sb)
            {
                Vector3 d = sb.WorldCenter - sa.WorldCenter;
                point = sa.WorldCenter + d.normalized * sa.WorldRadius;
                return d.magnitude <= sa.WorldRadius + sb.WorldRadius;
            }
            if (a is SphereCollider s1) return SphereBox(s1, bb, out point);
            if (b is SphereCollider s2) return SphereBox(s2, ba, out point);
            point = (Vector3.Max(ba.min, bb.min) + Vector3.Min(ba.max, bb.max)) / 2;
            return ba.Intersects(bb);
        }

        static bool SphereBox(SphereCollider s, Bounds box, out Vector3 point)
        {
            Vector3 c = s.WorldCenter;
            point = box.ClosestPoint(c);
            return (point - c).magnitude <= s.WorldRadius;
        }
    }
}
