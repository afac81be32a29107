// Stand-in for Unity's physics: Physics raycasts against sphere and box colliders, Rigidbody gravity, LayerMask, RaycastHit.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics
    {
        const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            RaycastHit[] hits = RaycastAll(origin, direction, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
            return hits.Length > 0;
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
        {
            return RaycastAll(origin, direction, maxDistance, DefaultRaycastLayers);
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            Vector3 dir = direction.normalized;
            var hits = new List<RaycastHit>();
            foreach (GameObject go in GameObject.Live.ToArray())
            {
                if (go == null || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (Collider c in go.GetComponents<Collider>())
                {
                    if (c == null || !c.enabled) continue;
                    float t = c.Hit(origin, dir);
                    if (t >= 0 && t <= maxDistance) hits.Add(new RaycastHit { collider = c, point = origin + dir * t, distance = t });
                }
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        internal static void Step(float dt)
        {
            foreach (GameObject go in GameObject.Live.ToArray())
            {
                if (go == null || !go.activeInHierarchy) continue;
                Rigidbody rb = go.GetComponent<Rigidbody>();
                if (rb == null || !rb.useGravity || rb.isKinematic) continue;
                rb.velocity = rb.velocity + new Vector3(0, -9.81f, 0) * dt;
                // Velocity here ignores constraints, and bodies never collide with anything,
                // unlike Unity, where FreezePositionZ keeps z fixed and colliders stop a falling
                // body.
                rb.transform.position = rb.transform.position + rb.velocity * dt;
            }
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        internal Vector3 WorldCenter(Vector3 center) { return transform.position + Vector3.Scale(transform.lossyScale, center); }

        // Distance along the unit direction to the first surface point, or -1 (also when the origin is inside).
        internal virtual float Hit(Vector3 origin, Vector3 dir) { return -1; }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override float Hit(Vector3 origin, Vector3 dir)
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            Vector3 oc = origin - WorldCenter(center);
            float b = Vector3.Dot(oc, dir), c = Vector3.Dot(oc, oc) - r * r, disc = b * b - c;
            if (c < 0 || disc < 0) return -1;
            float t = -b - Mathf.Sqrt(disc);
            return t >= 0 ? t : -1;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override float Hit(Vector3 origin, Vector3 dir)
        {
            Vector3 c = WorldCenter(center), h = Vector3.Scale(transform.lossyScale, size) / 2;
            float[] o = { origin.x - c.x, origin.y - c.y, origin.z - c.z }, d = { dir.x, dir.y, dir.z }, e = { Math.Abs(h.x), Math.Abs(h.y), Math.Abs(h.z) };
            if (Math.Abs(o[0]) < e[0] && Math.Abs(o[1]) < e[1] && Math.Abs(o[2]) < e[2]) return -1;
            float tmin = 0, tmax = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (Math.Abs(o[i]) > e[i]) return -1;
                    continue;
                }
                float t1 = (-e[i] - o[i]) / d[i], t2 = (e[i] - o[i]) / d[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
                if (tmin > tmax) return -1;
            }
            return tmin;
        }
    }

    public enum ForceMode { VelocityChange = 2 }

    [Flags]
    public enum RigidbodyConstraints { FreezePositionZ = 8, FreezeRotation = 112 }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public RigidbodyConstraints constraints { get; set; }
        public Vector3 velocity { get; set; }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            // Velocity changes even when isKinematic is set, unlike Unity, which ignores forces on
            // kinematic bodies.
            if (mode == ForceMode.VelocityChange) velocity = velocity + force;
        }
    }

    public struct LayerMask
    {
        int m_Mask;
        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int mask) { return new LayerMask { m_Mask = mask }; }

        public static int NameToLayer(string layerName)
        {
            switch (layerName)
            {
                case "Default": return 0;
                case "TransparentFX": return 1;
                case "Ignore Raycast": return 2;
                case "Water": return 4;
                case "UI": return 5;
                case "PlayObject": return 8;
                default: return -1;
            }
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }
}
