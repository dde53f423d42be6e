// Stand-in for Unity's colliders: simple shapes that Physics queries test (a box, a sphere, a capsule as its box, a
// mesh as its bounds). Nothing collides or moves; triggers notice collider centres (see Physics).
namespace UnityEngine
{
    public class Collider : Component
    {
        bool m_enabled = true;
        public bool isTrigger;

        public bool enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; if (m_gameObject != null) Engine.Refresh(m_gameObject); }
        }

        internal override bool IsEnabled { get { return m_enabled; } }

        // The shape as a box in the object's local space.
        internal virtual Bounds LocalBox { get { return new Bounds(Vector3.zero, Vector3.one); } }
        internal virtual Vector3 WorldCenter { get { return transform.TransformPoint(LocalBox.center); } }

        internal virtual bool Contains(Vector3 p)
        {
            Vector3 l = transform.InverseTransformPoint(p) - LocalBox.center, e = LocalBox.extents;
            return System.Math.Abs(l.x) <= e.x && System.Math.Abs(l.y) <= e.y && System.Math.Abs(l.z) <= e.z;
        }

        // Distance along the ray to the shape grown by a world-space box (half extents, orientation), or -1; a ray
        // starting inside the shape does not hit it, as in Unity.
        internal virtual float Cast(Vector3 origin, Vector3 dir, Vector3 grow, Quaternion orient)
        {
            Vector3 p0 = transform.InverseTransformPoint(origin), d = transform.InverseTransformPoint(origin + dir) - p0;
            Vector3 g = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                Vector3 axis = orient * (i == 0 ? new Vector3(grow.x, 0f, 0f) : i == 1 ? new Vector3(0f, grow.y, 0f) : new Vector3(0f, 0f, grow.z));
                Vector3 l = transform.InverseTransformPoint(axis) - transform.InverseTransformPoint(Vector3.zero);
                g += new Vector3(System.Math.Abs(l.x), System.Math.Abs(l.y), System.Math.Abs(l.z));
            }
            Bounds b = LocalBox;
            Vector3 min = b.center - b.extents - g, max = b.center + b.extents + g;
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float o = i == 0 ? p0.x : i == 1 ? p0.y : p0.z, v = i == 0 ? d.x : i == 1 ? d.y : d.z;
                float lo = i == 0 ? min.x : i == 1 ? min.y : min.z, hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
                if (System.Math.Abs(v) < 1E-9f)
                {
                    if (o < lo || o > hi)
                        return -1f;
                    continue;
                }
                float t1 = (lo - o) / v, t2 = (hi - o) / v;
                enter = System.Math.Max(enter, System.Math.Min(t1, t2));
                exit = System.Math.Min(exit, System.Math.Max(t1, t2));
            }
            return enter >= 0f && enter <= exit ? enter : -1f;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; }

        public BoxCollider() { size = Vector3.one; }

        internal override Bounds LocalBox { get { return new Bounds(center, size); } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; }

        public SphereCollider() { radius = 0.5f; }

        float WorldRadius
        {
            get { Vector3 s = transform.lossyScale; return radius * System.Math.Max(System.Math.Abs(s.x), System.Math.Max(System.Math.Abs(s.y), System.Math.Abs(s.z))); }
        }

        internal override Bounds LocalBox { get { return new Bounds(center, Vector3.one * (radius * 2f)); } }
        internal override bool Contains(Vector3 p) { return (p - WorldCenter).magnitude <= WorldRadius; }

        internal override float Cast(Vector3 origin, Vector3 dir, Vector3 grow, Quaternion orient)
        {
            // The cast shape is widened into a sphere of radius grow.magnitude, so a box sweep can
            // reach this sphere sooner than Unity's exact sweep would.
            float r = WorldRadius + grow.magnitude;
            Vector3 m = origin - WorldCenter;
            float b = Vector3.Dot(m, dir), c = Vector3.Dot(m, m) - r * r;
            if (c <= 0f)
                return -1f;
            float disc = b * b - c;
            if (b > 0f || disc < 0f)
                return -1f;
            return -b - (float)System.Math.Sqrt(disc);
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;

        /// <summary>
        /// Queries treat the capsule as its bounding box, always upright along local Y. Unity tests
        /// the rounded capsule shape and uses its direction to pick the axis.
        /// </summary>
        internal override Bounds LocalBox { get { return new Bounds(center, new Vector3(radius * 2f, System.Math.Max(height, radius * 2f), radius * 2f)); } }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }

        /// <summary>
        /// Queries use the mesh's bounding box. Without a mesh they use a unit box. Unity tests the
        /// mesh's actual triangles, and a MeshCollider without a mesh collides with nothing.
        /// </summary>
        internal override Bounds LocalBox { get { return sharedMesh != null ? sharedMesh.bounds : base.LocalBox; } }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }
}
