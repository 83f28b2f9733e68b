// Stand-in for the Unity engine's physics (UnityEngine): colliders answered as axis-aligned
// volumes for Raycast and OverlapSphereNonAlloc, Rigidbody force and velocity integrated in the
// fixed step. No collision solving: contact messages are sent by the host with SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Answers raycasts and sphere overlaps against each enabled collider's axis-aligned bounds
    /// filtered by layer, and moves Rigidbodies through velocity in a fixed-step Integrate call.
    /// </summary>
    public struct LayerMask
    {
        static readonly List<string> s_Names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
        /// <summary>A layer name unknown to the table gets the next user layer, as set in the project settings.</summary>
        public static int NameToLayer(string layerName)
        {
            // An unknown name is appended and its new index returned, unlike Unity, which returns
            // -1 for a layer name that is not defined.
            if (!s_Names.Contains(layerName)) s_Names.Add(layerName);
            return s_Names.IndexOf(layerName);
        }
        public static int GetMask(params string[] layerNames) => layerNames.Aggregate(0, (m, n) => m | 1 << NameToLayer(n));
    }

    public struct Bounds
    {
        public Vector3 center, extents;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size / 2f; }
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;
    }

    public class Collider : Behaviour
    {
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody
        {
            get { for (var t = transform; t != null; t = t.parent) if (t.TryGetComponent<Rigidbody>(out var r)) return r; return null; }
        }
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        protected Vector3 AbsScale { get { var s = transform.lossyScale; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); } }
        protected Vector3 World(Vector3 center) => transform.position + Vector3.Scale(transform.lossyScale, center);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public override Bounds bounds => new Bounds(World(center), Vector3.Scale(AbsScale, size));
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public override Bounds bounds { get { var s = AbsScale; return new Bounds(World(center), Vector3.one * 2f * radius * Mathf.Max(s.x, Mathf.Max(s.y, s.z))); } }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;
        public override Bounds bounds
        {
            get
            {
                var size = Vector3.one * 2f * radius;
                size[direction] = Mathf.Max(height, 2f * radius);
                return new Bounds(World(center), Vector3.Scale(AbsScale, size));
            }
        }
    }

    public class MeshCollider : Collider
    {
    }

    public class Collider2D : Behaviour { }
    public class PolygonCollider2D : Collider2D { }

    public enum ForceMode { Force, Impulse }

    /// <summary>A body of mass 1: forces change its velocity, velocity its position, in the fixed step.</summary>
    public class Rigidbody : Component
    {
        Vector3 m_Force;
        public Vector3 velocity { get; set; }
        public Vector3 position { get => transform.position; set => transform.position = value; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Force) m_Force += force;
            else velocity += force;
        }

        /// <summary>
        /// Gravity and drag are never applied here, unlike Unity, where a Rigidbody falls under
        /// Physics.gravity by default.
        /// </summary>
        internal void Integrate(float dt)
        {
            velocity += m_Force * dt;
            m_Force = Vector3.zero;
            position += velocity * dt;
        }
    }

    public class Collision
    {
        public Collider collider { get; set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Transform transform => collider ? collider.transform : null;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        static IEnumerable<Collider> Colliders(int layerMask) =>
            Object.FindObjectsOfType<Collider>().Where(c => c.enabled && (layerMask & 1 << c.gameObject.layer) != 0);

        /// <summary>
        /// Tests only each collider's axis-aligned bounds, so rotated, spherical, capsule or mesh
        /// shapes are hit where Unity, which tests the true shape, would miss.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            var dir = direction.normalized;
            foreach (var c in Colliders(layerMask))
            {
                var b = c.bounds;
                float tMin = 0f, tMax = maxDistance; var axis = -1;
                for (var i = 0; i < 3 && tMin <= tMax; i++)
                {
                    if (Math.Abs(dir[i]) < 1e-8f) { if (origin[i] < b.min[i] || origin[i] > b.max[i]) tMin = float.MaxValue; continue; }
                    var t1 = (b.min[i] - origin[i]) / dir[i]; var t2 = (b.max[i] - origin[i]) / dir[i];
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    if (t1 > tMin) { tMin = t1; axis = i; }
                    tMax = Math.Min(tMax, t2);
                }
                if (axis < 0 || tMin > tMax || hitInfo.collider && hitInfo.distance <= tMin) continue;
                var normal = Vector3.zero; normal[axis] = -Math.Sign(dir[axis]);
                hitInfo = new RaycastHit { collider = c, distance = tMin, point = origin + dir * tMin, normal = normal };
            }
            return hitInfo.collider;
        }

        /// <summary>
        /// Overlap is measured against axis-aligned bounds rather than the collider's real shape,
        /// as Unity does.
        /// </summary>
        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask = ~0)
        {
            var count = 0;
            foreach (var c in Colliders(layerMask))
            {
                if (count >= results.Length) break;
                var b = c.bounds; var d = 0f;
                for (var i = 0; i < 3; i++) { var v = Math.Max(b.min[i] - position[i], Math.Max(0f, position[i] - b.max[i])); d += v * v; }
                if (d <= radius * radius) results[count++] = c;
            }
            return count;
        }
    }
}
