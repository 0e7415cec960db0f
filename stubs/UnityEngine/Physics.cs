// Stand-in for the Unity engine (UnityEngine): simple physics. Bodies fall, take forces and drag; colliders
// are boxes around their objects; touching colliders send OnTriggerEnter or OnCollisionEnter, and a moving
// body bounces back off what it hits, or rests on it when the bounce is slow.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force,
        Impulse
    }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public float drag;
        public bool isKinematic;
        public bool useGravity = true;
        public Vector3 velocity;
        /// <summary>
        /// It is only stored: Step never turns a body by it, unlike Unity, which rotates the body
        /// at this rate.
        /// </summary>
        public Vector3 angularVelocity;

        public Vector3 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        /// <summary>A force acts for one 0.02 s physics step; an impulse at once.</summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (!isKinematic)
                velocity += force / mass * (mode == ForceMode.Force ? 0.02f : 1f);
        }
    }

    public class ConstantForce : Component
    {
        /// <summary>In the body's own frame.</summary>
        public Vector3 relativeForce;
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 center;

        internal virtual Vector3 HalfSize => Vector3.zero;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal override Vector3 HalfSize => size / 2;
    }

    /// <summary>A box of the capsule's radius, and of its height along its direction axis (0 x, 1 y, 2 z).</summary>
    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2;
        public int direction = 1;

        internal override Vector3 HalfSize => new Vector3(direction == 0 ? height / 2 : radius, direction == 1 ? height / 2 : radius, direction == 2 ? height / 2 : radius);
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public GameObject gameObject;
        public ContactPoint[] contacts;
    }

    internal static class Physics
    {
        private const float Bounce = 0.5f;
        private const float Margin = 0.01f;
        private static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>Moves the bodies in steps short enough that a fast ball can't pass through a post.</summary>
        internal static void Step(float dt)
        {
            if (dt <= 0)
                return;
            List<Collider> colliders = Engine.Live<Collider>();
            Dictionary<Collider, Rigidbody> bodyOf = colliders.ToDictionary(c => c, BodyOf);
            List<Rigidbody> bodies = Engine.Live<Rigidbody>().Where(b => !b.isKinematic).ToList();
            float fastest = bodies.Select(b => b.velocity.magnitude).DefaultIfEmpty(0).Max();
            int steps = Math.Clamp((int)MathF.Ceiling(fastest * dt / 0.05f), 1, 50);
            float h = dt / steps;
            var began = new List<(Collider, Collider, Vector3)>();
            for (int step = 0; step < steps; step++)
            {
                foreach (Rigidbody body in bodies)
                {
                    if (body.useGravity)
                        body.velocity += gravity * h;
                    ConstantForce force = body.GetComponent<ConstantForce>();
                    if (force != null)
                        body.velocity += body.transform.rotation * force.relativeForce / body.mass * h;
                    body.velocity *= Math.Max(0, 1 - body.drag * h);
                    body.position += body.velocity * h;
                }
                var now = new HashSet<(Collider, Collider)>();
                for (int i = 0; i < colliders.Count; i++)
                    for (int j = i + 1; j < colliders.Count; j++)
                    {
                        Collider a = colliders[i], b = colliders[j];
                        Rigidbody ba = bodyOf[a], bb = bodyOf[b];
                        if (ba == bb || !Overlap(a, b, out Vector3 depth, out Vector3 point))
                            continue;
                        now.Add((a, b));
                        if (!touching.Contains((a, b)))
                            began.Add((a, b, point));
                        if (!a.isTrigger && !b.isTrigger && depth.x > 0 && depth.y > 0 && depth.z > 0)
                            Resolve(a, b, ba, bb, depth);
                    }
                touching = now;
            }
            // Pairs of two kinematic bodies, or of a kinematic body and a collider with no body,
            // still get OnCollisionEnter here, unlike Unity, which sends collision messages only
            // when one side has a non-kinematic Rigidbody.
            foreach ((Collider a, Collider b, Vector3 point) in began)
            {
                if (a.isTrigger || b.isTrigger)
                {
                    // The broadcast also reaches the object's active children, and it skips a
                    // body's object when its collider sits on a child, unlike Unity, which sends
                    // the message to the collider's own object and to its Rigidbody's object.
                    a.gameObject.BroadcastMessage("OnTriggerEnter", b);
                    b.gameObject.BroadcastMessage("OnTriggerEnter", a);
                }
                else
                {
                    a.gameObject.BroadcastMessage("OnCollisionEnter", new Collision { gameObject = b.gameObject, contacts = new[] { new ContactPoint { point = point } } });
                    b.gameObject.BroadcastMessage("OnCollisionEnter", new Collision { gameObject = a.gameObject, contacts = new[] { new ContactPoint { point = point } } });
                }
            }
        }

        private static Rigidbody BodyOf(Collider collider)
        {
            for (Transform t = collider.transform; t != null; t = t.parent)
                if (t.GetComponent<Rigidbody>() is Rigidbody body)
                    return body;
            return null;
        }

        /// <summary>Whether the two boxes touch; depth is their overlap on each axis, point the middle of it.</summary>
        private static bool Overlap(Collider a, Collider b, out Vector3 depth, out Vector3 point)
        {
            // Boxes stay axis-aligned and unscaled: the transform's rotation and localScale play
            // no part, and center is not rotated, unlike Unity, where colliders turn and scale
            // with their transform.
            Vector3 ca = a.transform.position + a.center, cb = b.transform.position + b.center;
            Vector3 ha = a.HalfSize, hb = b.HalfSize;
            depth = new Vector3(ha.x + hb.x - Math.Abs(ca.x - cb.x), ha.y + hb.y - Math.Abs(ca.y - cb.y), ha.z + hb.z - Math.Abs(ca.z - cb.z));
            Vector3 low = new Vector3(Math.Max(ca.x - ha.x, cb.x - hb.x), Math.Max(ca.y - ha.y, cb.y - hb.y), Math.Max(ca.z - ha.z, cb.z - hb.z));
            Vector3 high = new Vector3(Math.Min(ca.x + ha.x, cb.x + hb.x), Math.Min(ca.y + ha.y, cb.y + hb.y), Math.Min(ca.z + ha.z, cb.z + hb.z));
            point = (low + high) / 2;
            return depth.x > -Margin && depth.y > -Margin && depth.z > -Margin;
        }

        /// <summary>Pushes the moving bodies apart along the axis of least overlap and bounces them off each other.</summary>
        private static void Resolve(Collider a, Collider b, Rigidbody ba, Rigidbody bb, Vector3 depth)
        {
            bool movesA = ba != null && !ba.isKinematic, movesB = bb != null && !bb.isKinematic;
            if (!movesA && !movesB)
                return;
            Vector3 axis = depth.x < depth.y && depth.x < depth.z ? Vector3.right : depth.y < depth.z ? Vector3.up : Vector3.forward;
            float d = Vector3.Dot(depth, axis);
            Vector3 n = Vector3.Dot(b.transform.position + b.center - a.transform.position - a.center, axis) < 0 ? -axis : axis;
            if (movesA)
                ba.position -= n * d * (movesB ? 0.5f : 1f);
            if (movesB)
                bb.position += n * d * (movesA ? 0.5f : 1f);
            float va = movesA ? Vector3.Dot(ba.velocity, n) : 0, vb = movesB ? Vector3.Dot(bb.velocity, n) : 0;
            if (va <= vb)
                return;
            float ma = movesA ? ba.mass : float.PositiveInfinity, mb = movesB ? bb.mass : float.PositiveInfinity;
            if (movesA)
                ba.velocity += n * (Rebound(va, vb, mb / ma) - va);
            if (movesB)
                bb.velocity += n * (Rebound(vb, va, ma / mb) - vb);
        }

        /// <summary>The speed along the normal after the bounce, given the other's mass over this one's; slow is rest.</summary>
        private static float Rebound(float v, float other, float massRatio)
        {
            float after = float.IsPositiveInfinity(massRatio) ? other - Bounce * (v - other) : (v + massRatio * other + massRatio * Bounce * (other - v)) / (1 + massRatio);
            return Math.Abs(after - other) < 1 ? other : after;
        }
    }
}
