// Stand-in for the Unity engine: plain physics. Bodies move by their velocity, gravity pulls them
// down to the ground at y = 0, joints carry their connected bodies, and box volumes that overlap send the
// trigger and collision messages (none between two bodies that a joint joins).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public float mass { get; set; } = 1;
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public void AddForce(Vector3 force, ForceMode mode)
        {
            float dt = Time.deltaTime;
            switch (mode)
            {
                case ForceMode.Acceleration: velocity += force * dt; break;
                case ForceMode.Impulse: velocity += force * (1 / mass); break;
                default: velocity += force; break;
            }
        }
        public void Sleep() { velocity = Vector3.zero; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        internal Rigidbody body { get { return GetComponentInParent<Rigidbody>(); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal bool Overlaps(BoxCollider other)
        {
            Bounds(out Vector3 a0, out Vector3 a1);
            other.Bounds(out Vector3 b0, out Vector3 b1);
            return a0.x <= b1.x && b0.x <= a1.x && a0.y <= b1.y && b0.y <= a1.y && a0.z <= b1.z && b0.z <= a1.z;
        }
        internal Vector3 Center { get { return transform.position + transform.rotation * Vector3.Scale(transform.lossyScale, center); } }
        void Bounds(out Vector3 min, out Vector3 max)
        {
            // The box stays axis-aligned: rotation moves its center but never turns it, unlike
            // Unity's oriented BoxCollider, so a box turned 45 degrees overlaps as if unturned.
            Vector3 s = Vector3.Scale(transform.lossyScale, size) * 0.5f;
            Vector3 half = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
            min = Center - half;
            max = Center + half;
        }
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

    // A joint only carries its connected body along, at the offset it had when it was connected.
    public class Joint : Component
    {
        Rigidbody body;
        Vector3 offset;
        public Rigidbody connectedBody
        {
            get { return body; }
            set { body = value; if (value != null) offset = Quaternion.Inverse(transform.rotation) * (value.transform.position - transform.position); }
        }
        public Vector3 connectedAnchor { get; set; }
        internal void Carry()
        {
            if (body == null) return;
            body.transform.position = transform.position + transform.rotation * offset;
            Rigidbody own = GetComponent<Rigidbody>();
            if (own != null) body.velocity = own.velocity;
        }
        internal static bool Joins(Rigidbody a, Rigidbody b)
        {
            return a != null && b != null && (a.GetComponents<Joint>().Any(j => j.body == b) || b.GetComponents<Joint>().Any(j => j.body == a));
        }
    }
    public class HingeJoint : Joint { }
    public class FixedJoint : Joint { }

    static class Physics
    {
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        internal static void Clear() { touching.Clear(); }

        internal static void Step(float dt)
        {
            List<GameObject> live = Engine.Live().Where(g => g.activeInHierarchy).ToList();
            foreach (Rigidbody rb in live.SelectMany(g => g.components.OfType<Rigidbody>()).ToList())
            {
                if (rb.isKinematic) continue;
                Vector3 v = rb.velocity;
                if (rb.useGravity) v.y -= 9.81f * dt;
                // Only the ground at y = 0 stops a body: colliders never push bodies apart, unlike
                // Unity, which resolves contacts between solid colliders.
                Vector3 p = rb.transform.position + v * dt;
                if (p.y < 0) { p.y = 0; if (v.y < 0) v.y = 0; }
                rb.velocity = v;
                rb.transform.position = p;
            }
            foreach (Joint joint in live.SelectMany(g => g.components.OfType<Joint>()).ToList()) joint.Carry();

            List<BoxCollider> colliders = live.SelectMany(g => g.components.OfType<BoxCollider>()).Where(c => c.enabled).ToList();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    BoxCollider a = colliders[i], b = colliders[j];
                    Rigidbody ra = a.body, rb = b.body;
                    if ((ra == null && rb == null) || ra == rb || Joint.Joins(ra, rb) || !a.Overlaps(b)) continue;
                    now.Add((a, b));
                    bool trigger = a.isTrigger || b.isTrigger;
                    bool first = !touching.Contains((a, b));
                    if (trigger) { Notify(a, b, first ? "OnTriggerEnter" : "OnTriggerStay", b); Notify(b, a, first ? "OnTriggerEnter" : "OnTriggerStay", a); }
                    else if (first)
                    {
                        var contact = new[] { new ContactPoint { point = (a.Center + b.Center) * 0.5f } };
                        Notify(a, b, "OnCollisionEnter", new Collision { gameObject = b.gameObject, contacts = contact });
                        Notify(b, a, "OnCollisionEnter", new Collision { gameObject = a.gameObject, contacts = contact });
                    }
                }
            foreach (var (a, b) in touching.Where(p => !now.Contains(p)).ToList())
                if (!a.destroyed && !b.destroyed && (a.isTrigger || b.isTrigger) && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
                {
                    Notify(a, b, "OnTriggerExit", b);
                    Notify(b, a, "OnTriggerExit", a);
                }
            touching = now;
        }

        static void Notify(BoxCollider self, BoxCollider other, string message, object argument)
        {
            var targets = new List<GameObject> { self.gameObject };
            Rigidbody body = self.body;
            if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            foreach (GameObject go in targets)
                foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToList())
                    if (!other.destroyed) Engine.Send(m, message, argument);
        }
    }
}
