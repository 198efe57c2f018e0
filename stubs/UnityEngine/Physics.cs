// Stand-in for Unity's physics: axis-aligned boxes, gravity, floors and walls, and contact messages.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyInterpolation { None, Interpolate }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public RigidbodyInterpolation interpolation;
        public bool isKinematic;
        public bool useGravity = true;
        /// <summary>
        /// Motion here comes only from isKinematic, useGravity and this fall speed; mass and
        /// interpolation play no part in Physics.Step, unlike Unity.
        /// </summary>
        internal float fall;
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;

        internal Rigidbody body
        {
            get
            {
                Rigidbody found = null;
                for (Transform t = transform; found == null && t != null; t = t.parent) found = t.GetComponent<Rigidbody>();
                return found;
            }
        }

        internal GameObject owner { get { Rigidbody b = body; return b != null ? b.gameObject : gameObject; } }
        internal virtual Bounds box { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>World box: size times lossy scale, x and z swapped when the world yaw is near 90 or 270.</summary>
        internal override Bounds box
        {
            get
            {
                Vector3 scale = transform.lossyScale, s = Vector3.Scale(size, scale);
                s = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
                float yaw = Mathf.Repeat(transform.yaw, 180);
                // Unlike Unity's oriented boxes, the box stays axis-aligned and any yaw acts as 0
                // or 90: at 30 degrees, x and z stay unswapped.
                if (yaw > 45 && yaw < 135) s = new Vector3(s.z, s.y, s.x);
                return new Bounds(transform.position + Transform.Turn(transform.yaw, Vector3.Scale(scale, center)), s);
            }
        }
    }

    public class Collision
    {
        public GameObject gameObject;
        public Collider collider;
        public Transform transform { get { return gameObject.transform; } }
    }

    public static class Physics
    {
        public const float Gravity = -9.81f;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Step(float dt)
        {
            List<Collider> colliders = Engine.objects.Where(o => o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled).ToList();
            Dictionary<Collider, Rigidbody> bodyOf = colliders.ToDictionary(c => c, c => c.body);
            var bodies = colliders.GroupBy(c => bodyOf[c]).Where(g => g.Key != null).ToList();
            foreach (var group in bodies)
            {
                Rigidbody body = group.Key;
                if (body.isKinematic) continue;
                if (body.useGravity && dt > 0)
                {
                    body.fall += Gravity * dt;
                    body.transform.position += new Vector3(0, body.fall * dt, 0);
                }
                foreach (Collider own in group.Where(c => !c.isTrigger))
                    foreach (Collider other in colliders)
                        if (!other.isTrigger && bodyOf[other] != body) PushOut(body, own, other);
            }
            Dictionary<Collider, Bounds> boxes = colliders.ToDictionary(c => c, c => c.box);
            var now = new HashSet<(Collider, Collider)>();
            foreach (var group in bodies)
                foreach (Collider own in group)
                    foreach (Collider other in colliders)
                        if (bodyOf[other] != group.Key && Overlap(boxes[own], boxes[other], -0.001f))
                            now.Add(own.GetHashCode() < other.GetHashCode() ? (own, other) : (other, own));
            var ended = touching.Where(p => !now.Contains(p)).ToList();
            var began = now.Where(p => !touching.Contains(p)).ToList();
            touching = now;
            foreach (var pair in ended) Tell(pair.Item1, pair.Item2, "Exit");
            foreach (var pair in began) Tell(pair.Item1, pair.Item2, "Enter");
        }

        static void PushOut(Rigidbody body, Collider own, Collider other)
        {
            Bounds a = own.box, b = other.box;
            if (!Overlap(a, b, 0)) return;
            // Unlike Unity's solver, a box whose bottom is within 0.1 below the other's top is
            // lifted onto it and stops falling; deeper overlaps move sideways along the smaller of
            // the x and z pushes.
            if (b.max.y - a.min.y <= 0.1f)
            {
                body.transform.position += new Vector3(0, b.max.y - a.min.y, 0);
                body.fall = 0;
                return;
            }
            float dx = a.center.x < b.center.x ? b.min.x - a.max.x : b.max.x - a.min.x;
            float dz = a.center.z < b.center.z ? b.min.z - a.max.z : b.max.z - a.min.z;
            body.transform.position += Mathf.Abs(dx) < Mathf.Abs(dz) ? new Vector3(dx, 0, 0) : new Vector3(0, 0, dz);
        }

        static bool Overlap(Bounds a, Bounds b, float margin)
        {
            for (int i = 0; i < 3; i++)
                if (a.min[i] >= b.max[i] - margin || b.min[i] >= a.max[i] - margin) return false;
            return true;
        }

        static void Tell(Collider a, Collider b, string phase)
        {
            bool solid = !a.isTrigger && !b.isTrigger;
            Deliver(a.owner, solid ? "OnCollision" + phase : "OnTrigger" + phase, solid ? (object)new Collision { gameObject = b.owner, collider = b } : b);
            Deliver(b.owner, solid ? "OnCollision" + phase : "OnTrigger" + phase, solid ? (object)new Collision { gameObject = a.owner, collider = a } : a);
        }

        static void Deliver(GameObject owner, string message, object arg)
        {
            if (!owner || !owner.activeInHierarchy) return;
            foreach (MonoBehaviour b in owner.components.OfType<MonoBehaviour>().ToList()) Engine.Send(b, message, arg);
        }
    }
}
