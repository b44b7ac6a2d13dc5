// Part of the engine stand-in: Collider and BoxCollider, whose bounds follow their transform.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        bool mEnabled = true;

        public bool enabled { get { return mEnabled; } set { mEnabled = value; } }
        public bool isTrigger { get; set; }

        /// <summary>World-space box; a plain collider is a point at its object.</summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        /// <summary>Hits this collider's bounds within maxDistance of the ray's origin.</summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float d;
            if (!mEnabled || !bounds.IntersectRay(ray, out d) || d > maxDistance)
                return false;
            hitInfo.point = ray.GetPoint(d);
            hitInfo.distance = d;
            hitInfo.collider = this;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center = Vector3.zero;

        public override Bounds bounds { get { return WorldBox.Of(transform, center, size); } }
    }

    /// <summary>Local boxes to world axis-aligned boxes, through an object's position, rotation and scale.</summary>
    internal static class WorldBox
    {
        public static Matrix4x4 LocalToWorld(Transform t)
        {
            return Matrix4x4.TRS(t.position, t.rotation, t.lossyScale);
        }

        public static Bounds Of(Transform t, Vector3 center, Vector3 size)
        {
            Matrix4x4 m = LocalToWorld(t);
            Vector3 e = size * 0.5f;
            Vector3 w = new Vector3(
                Math.Abs(m.m00 * e.x) + Math.Abs(m.m01 * e.y) + Math.Abs(m.m02 * e.z),
                Math.Abs(m.m10 * e.x) + Math.Abs(m.m11 * e.y) + Math.Abs(m.m12 * e.z),
                Math.Abs(m.m20 * e.x) + Math.Abs(m.m21 * e.y) + Math.Abs(m.m22 * e.z));
            return new Bounds(m.MultiplyPoint3x4(center), w * 2f);
        }
    }
}
