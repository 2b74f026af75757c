// Stand-in for the Unity engine's physics (no physics engine is rebuilt): colliders with axis-aligned world bounds, ray queries, rigidbodies, wheel colliders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    public struct Bounds
    {
        public Vector3 min, max;
        public Vector3 center { get { return (min + max) / 2; } }
        public bool Intersects(Bounds o) { return min.x <= o.max.x && max.x >= o.min.x && min.y <= o.max.y && max.y >= o.min.y && min.z <= o.max.z && max.z >= o.min.z; }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider?.transform; } }
    }

    public class Collision
    {
        public Vector3 relativeVelocity;
        public Collider collider;
        public GameObject gameObject { get { return collider?.gameObject; } }
        public Transform transform { get { return collider?.transform; } }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
        internal virtual Vector3 LocalSize { get { return Vector3.one; } }
        // Spheres are round, capsules and character controllers upright cylinders, the rest boxes.
        internal virtual float Radius { get { return 0; } }
        internal bool Overlaps(Bounds mine, bool swept, Collider other, Bounds theirs)
        {
            if (!mine.Intersects(theirs)) return false;
            if (Radius > 0 && !swept) return ReachesBox(mine.center, Radius * MaxScale(), this is SphereCollider, theirs);
            if (other.Radius > 0) return ReachesBox(theirs.center, other.Radius * other.MaxScale(), other is SphereCollider, mine);
            return true;
        }
        float MaxScale() { Vector3 s = transform.lossyScale; return Math.Max(Math.Abs(s.x), Math.Abs(s.z)); }
        static bool ReachesBox(Vector3 c, float r, bool sphere, Bounds b)
        {
            Vector3 d = new Vector3(Mathf.Clamp(c.x, b.min.x, b.max.x), sphere ? Mathf.Clamp(c.y, b.min.y, b.max.y) : c.y, Mathf.Clamp(c.z, b.min.z, b.max.z)) - c;
            return d.sqrMagnitude <= r * r;
        }
        public Bounds bounds
        {
            get
            {
                Vector3 c = transform.TransformPoint(LocalCenter), s = Vector3.Scale(transform.lossyScale, LocalSize) / 2;
                Vector3 ext = Vector3.zero;
                Quaternion r = transform.rotation;
                foreach (Vector3 axis in new[] { Vector3.right * s.x, Vector3.up * s.y, Vector3.forward * s.z })
                {
                    Vector3 a = r * axis;
                    ext += new Vector3(Math.Abs(a.x), Math.Abs(a.y), Math.Abs(a.z));
                }
                return new Bounds { min = c - ext, max = c + ext };
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalSize { get { return size; } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override Vector3 LocalCenter { get { return center; } }
        /// <summary>
        /// LocalSize is scaled per axis by lossyScale, and rotation widens the box, so a sphere
        /// under non-uniform scale gets stretched bounds, while Unity scales a sphere collider's
        /// radius by the largest absolute axis scale.
        /// </summary>
        internal override Vector3 LocalSize { get { return Vector3.one * radius * 2; } }
        internal override float Radius { get { return radius; } }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2;
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalSize { get { return new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2); } }
        internal override float Radius { get { return radius; } }
    }

    public class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2;
        public bool isGrounded { get; internal set; }
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalSize { get { return new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2); } }
        internal override float Radius { get { return radius; } }
        // Moves, then stands on the solid ground under it.
        public void Move(Vector3 motion)
        {
            // The motion is applied whole, passing through whatever lies in its path, and nothing
            // is returned, unlike Unity, where Move slides along colliders and returns
            // CollisionFlags.
            transform.position += motion;
            isGrounded = Physics.Rest(transform.root, this, bounds) >= 0;
        }
    }

    public struct WheelHit
    {
        public Vector3 point, normal;
        public Collider collider;
        public float force;
    }

    public class WheelCollider : Collider
    {
        public float motorTorque, brakeTorque, steerAngle, radius = 0.5f, suspensionDistance = 0.3f;
        public Vector3 center;
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalSize { get { return Vector3.one * radius * 2; } }
        public bool isGrounded { get { WheelHit h; return GetGroundHit(out h); } }
        // Grip along the car: motor torque pushes, brake torque holds, a steered wheel turns the car as it rolls.
        internal void Drive(Rigidbody body, float dt)
        {
            int wheels = body.GetComponentsInChildren<WheelCollider>().Length;
            Vector3 forward = body.transform.forward;
            float speed = Vector3.Dot(body.velocity, forward);
            float accel = motorTorque / Math.Max(radius, 0.05f) / Math.Max(body.mass, 0.01f);
            float brake = brakeTorque / Math.Max(radius, 0.05f) / Math.Max(body.mass, 0.01f) * dt;
            speed += accel * dt;
            speed = Math.Abs(speed) <= brake ? 0 : speed - Math.Sign(speed) * brake;
            Vector3 side = body.transform.right;
            body.velocity += forward * (speed - Vector3.Dot(body.velocity, forward)) - side * Vector3.Dot(body.velocity, side) / wheels;
            if (steerAngle != 0)
                body.transform.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Tan(steerAngle * Mathf.Deg2Rad) / 2.5f * Mathf.Rad2Deg / wheels, Vector3.up) * body.transform.rotation;
        }
        public bool GetGroundHit(out WheelHit hit)
        {
            hit = default(WheelHit);
            RaycastHit r;
            Vector3 origin = transform.TransformPoint(center);
            if (!Physics.Raycast(origin, -transform.up, out r, radius + suspensionDistance + 0.05f, ~0, transform.root)) return false;
            // The force stays 0 here, while Unity reports the suspension force in WheelHit.force.
            hit = new WheelHit { point = r.point, normal = r.normal, collider = r.collider };
            return true;
        }
    }

    public class Rigidbody : Component
    {
        internal Vector3 lastMove;
        internal void Simulate(float dt)
        {
            lastMove = Vector3.zero;
            if (isKinematic) return;
            if (useGravity) velocity += Physics.gravity * dt;
            bool grounded = false, rolling = false;
            foreach (WheelCollider w in GetComponentsInChildren<WheelCollider>())
                if (w.enabled && w.isGrounded) { rolling = true; w.Drive(this, dt); }
            velocity *= Math.Max(0, 1 - drag * dt);
            lastMove = velocity * dt;
            transform.position += lastMove;
            if (angularVelocity.sqrMagnitude > 1e-8f)
                transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
            angularVelocity *= Math.Max(0, 1 - angularDrag * dt);
            foreach (Collider c in GetComponentsInChildren<Collider>())
                if (c.enabled && !c.isTrigger && Physics.Rest(transform, c, c.bounds) >= 0) grounded = true;
            if (grounded || rolling)
            {
                if (velocity.y < 0) velocity.y = 0;
                if (rolling) return;
                float friction = Math.Max(0, 1 - 2 * dt);
                velocity = new Vector3(velocity.x * friction, velocity.y, velocity.z * friction);
                angularVelocity *= friction;
            }
        }

        public Vector3 velocity, angularVelocity, centerOfMass;
        public bool isKinematic, useGravity = true;
        public float mass = 1, drag, angularDrag = 0.05f;
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }
        /// <summary>
        /// The position is ignored, so no torque results, unlike Unity, which adds torque when the
        /// point is off the centre of mass.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForce(force); }
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            // Acceleration and VelocityChange fall into the Force branch here, divided by mass and
            // scaled by the fixed step, while Unity ignores mass for both and does not scale
            // VelocityChange by time.
            if (!isKinematic) angularVelocity += mode == ForceMode.Impulse ? torque / mass : torque / mass * Time.fixedDeltaTime;
        }
        public void AddRelativeTorque(float x, float y, float z) { AddTorque(transform.TransformDirection(new Vector3(x, y, z))); }
        public void AddExplosionForce(float force, Vector3 explosionPosition, float radius, float upwardsModifier, ForceMode mode)
        {
            Vector3 d = position - explosionPosition + Vector3.up * upwardsModifier;
            float falloff = radius > 0 ? Mathf.Clamp01(1 - (position - explosionPosition).magnitude / radius) : 1;
            AddForce(d.normalized * force * falloff, mode);
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly bool[,] ignoredLayers = new bool[32, 32];

        // The layer collision matrix of the project's settings; host/ sets it.
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) { ignoredLayers[layer1, layer2] = ignoredLayers[layer2, layer1] = ignore; }
        static bool Meet(Collider a, Collider b) { return !ignoredLayers[a.gameObject.layer, b.gameObject.layer]; }

        // Lifts what stands in a solid collider below it onto its top; the height lifted, or -1 when nothing is under it.
        internal static float Rest(Transform self, Collider c, Bounds b)
        {
            float top = float.MinValue;
            foreach (Collider g in Colliders(~0))
            {
                if (g.isTrigger || g is WheelCollider || g.transform.IsChildOf(self) || !Meet(c, g)) continue;
                Bounds gb = g.bounds;
                if (gb.max.y > b.center.y || gb.max.y < b.min.y - 0.05f) continue;
                if (gb.min.x > b.max.x || gb.max.x < b.min.x || gb.min.z > b.max.z || gb.max.z < b.min.z) continue;
                top = Math.Max(top, gb.max.y);
            }
            if (top == float.MinValue) return -1;
            float lift = Math.Max(0, top - b.min.y);
            self.position += Vector3.up * lift;
            return lift;
        }

        static bool Moves(Collider c) { return c.attachedRigidbody != null || c is CharacterController; }

        // One fixed step: bodies move, then trigger and collision messages for overlaps that begin or end.
        internal static void Simulate()
        {
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>()) rb.Simulate(Time.fixedDeltaTime);
            var all = Colliders(~0).Where(c => !(c is WheelCollider)).ToList();
            var boxes = all.ToDictionary(c => c, c => c.bounds);
            var now = new HashSet<(Collider, Collider)>();
            foreach (Collider a in all.Where(Moves))
            {
                Bounds ab = boxes[a];
                Rigidbody ar = a.attachedRigidbody;
                if (ar != null) { ab.min = Vector3.Min(ab.min, ab.min - ar.lastMove); ab.max = Vector3.Max(ab.max, ab.max - ar.lastMove); }
                foreach (Collider b in all)
                {
                    if (b == a || (ar != null && b.attachedRigidbody == ar) || !Meet(a, b)) continue;
                    if (!a.Overlaps(ab, ar != null && ar.lastMove != Vector3.zero, b, boxes[b])) continue;
                    var pair = a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
                    if (!now.Add(pair) || touching.Contains(pair)) continue;
                    if (a.isTrigger || b.isTrigger) { Notify(a, "OnTriggerEnter", b); Notify(b, "OnTriggerEnter", a); }
                    else
                    {
                        Vector3 rel = (ar != null ? ar.velocity : Vector3.zero) - (b.attachedRigidbody != null ? b.attachedRigidbody.velocity : Vector3.zero);
                        Notify(a, "OnCollisionEnter", new Collision { collider = b, relativeVelocity = rel });
                        Notify(b, "OnCollisionEnter", new Collision { collider = a, relativeVelocity = -rel });
                    }
                }
            }
            // Only trigger pairs get an exit message; Unity also sends OnCollisionExit when solid
            // colliders part, and sends no Stay messages here either.
            foreach (var pair in touching)
                if (!now.Contains(pair) && pair.Item1 && pair.Item2 && (pair.Item1.isTrigger || pair.Item2.isTrigger)
                    && pair.Item1.enabled && pair.Item2.enabled && pair.Item1.gameObject.activeInHierarchy && pair.Item2.gameObject.activeInHierarchy)
                { Notify(pair.Item1, "OnTriggerExit", pair.Item2); Notify(pair.Item2, "OnTriggerExit", pair.Item1); }
            touching.Clear();
            touching.UnionWith(now);
        }

        // To the collider's object, and to its rigidbody's object when that is another.
        static void Notify(Collider c, string message, object arg)
        {
            if (!c) return;
            c.gameObject.SendMessage(message, arg);
            Rigidbody rb = c.attachedRigidbody;
            if (rb != null && rb.gameObject != c.gameObject) rb.gameObject.SendMessage(message, arg);
        }

        static IEnumerable<Collider> Colliders(int layerMask)
        {
            return Object.FindObjectsOfType<Collider>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0);
        }

        // Slab test of a ray against a box; the distance along the ray where it enters, or -1.
        static float Enter(Vector3 o, Vector3 d, Bounds b, out Vector3 normal)
        {
            float tmin = 0, tmax = float.MaxValue;
            normal = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f) { if (o[i] < b.min[i] || o[i] > b.max[i]) return -1; continue; }
                float t1 = (b.min[i] - o[i]) / d[i], t2 = (b.max[i] - o[i]) / d[i];
                Vector3 n = Vector3.zero; n[i] = d[i] > 0 ? -1 : 1;
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                if (t1 > tmin) { tmin = t1; normal = n; }
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return -1;
            }
            if (normal == Vector3.zero) normal = -d;
            return tmin;
        }

        static IEnumerable<RaycastHit> Cast(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask, Transform ignore = null)
        {
            Vector3 d = direction.normalized;
            var hits = new List<RaycastHit>();
            foreach (Collider c in Colliders(layerMask))
            {
                if (c is WheelCollider || (ignore != null && (c.isTrigger || c.transform.IsChildOf(ignore)))) continue;
                Bounds b = c.bounds;
                b.min -= Vector3.one * radius; b.max += Vector3.one * radius;
                Vector3 n;
                float t = Enter(origin, d, b, out n);
                if (t >= 0 && t <= maxDistance) hits.Add(new RaycastHit { point = origin + d * t - n * radius, normal = n, distance = t, collider = c });
            }
            return hits.OrderBy(h => h.distance);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(origin, direction, out hitInfo, maxDistance, layerMask, null);
        }
        internal static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, Transform ignore)
        {
            // Rays test each collider's world axis-aligned box, not its true shape, and a ray that
            // starts inside a box hits it at distance 0, whereas Unity tests the real shape and
            // does not report a collider the ray starts inside.
            hitInfo = Cast(origin, direction, 0, maxDistance, layerMask, ignore).FirstOrDefault();
            return hitInfo.collider != null;
        }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            // Hits come sorted by distance here; Unity gives RaycastAll results in no guaranteed
            // order.
            return Cast(origin, direction, 0, maxDistance, layerMask).ToArray();
        }
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = Cast(origin, direction, radius, maxDistance, layerMask).FirstOrDefault();
            return hitInfo.collider != null;
        }
    }
}
