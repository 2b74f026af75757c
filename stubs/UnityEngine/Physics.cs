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
        internal override Vector3 LocalSize { get { return Vector3.one * radius * 2; } }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2;
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalSize { get { return new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2); } }
    }

    public class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2;
        public bool isGrounded { get; internal set; }
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalSize { get { return new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2); } }
        public void Move(Vector3 motion) { transform.position += motion; }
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
        public bool GetGroundHit(out WheelHit hit)
        {
            hit = default(WheelHit);
            RaycastHit r;
            Vector3 origin = transform.TransformPoint(center);
            if (!Physics.Raycast(origin, -transform.up, out r, radius + suspensionDistance, ~0, GetComponentInParent<Rigidbody>())) return false;
            hit = new WheelHit { point = r.point, normal = r.normal, collider = r.collider };
            return true;
        }
    }

    public class Rigidbody : Component
    {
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
        public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForce(force); }
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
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

        static IEnumerable<RaycastHit> Cast(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask, Rigidbody ignore = null)
        {
            Vector3 d = direction.normalized;
            var hits = new List<RaycastHit>();
            foreach (Collider c in Colliders(layerMask))
            {
                if (ignore != null && c.attachedRigidbody == ignore) continue;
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
        internal static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, Rigidbody ignore)
        {
            hitInfo = Cast(origin, direction, 0, maxDistance, layerMask, ignore).FirstOrDefault();
            return hitInfo.collider != null;
        }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            return Cast(origin, direction, 0, maxDistance, layerMask).ToArray();
        }
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = Cast(origin, direction, radius, maxDistance, layerMask).FirstOrDefault();
            return hitInfo.collider != null;
        }
    }
}
