// Stand-in for UnityEngine (Unity engine): 2D colliders and a plain hit test over the active BoxCollider2D bounds; no physics simulation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
        public virtual Bounds bounds => new Bounds(transform.TransformPoint(offset), Vector3.zero);
        /// <summary>
        /// Tests the axis-aligned bounds, so a rotated box counts the points of its enclosing
        /// axis-aligned box, where Unity tests the collider's real shape.
        /// </summary>
        public bool OverlapPoint(Vector2 point) { var b = bounds; return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y; }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);
        // Axis-aligned: the box's centre is the transformed offset, its size the size times the lossy scale.
        public override Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                return new Bounds(transform.TransformPoint(offset), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
            }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 point { get; set; }
        public float distance { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = -5;

        static IEnumerable<Collider2D> Active(int layerMask) => Engine.FindAll(typeof(Collider2D), false).Cast<Collider2D>()
            .Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0);

        // Hits along the ray (a zero direction tests the origin point), nearest first.
        static List<RaycastHit2D> Cast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hits = new List<RaycastHit2D>();
            var dir = direction.normalized;
            foreach (var c in Active(layerMask))
            {
                var b = c.bounds;
                float tMin = 0, tMax = distance;
                bool hit = true;
                for (int axis = 0; axis < 2 && hit; axis++)
                {
                    float o = origin[axis], d = dir[axis], lo = b.min[axis], hi = b.max[axis];
                    if (Math.Abs(d) < 1e-8f) { if (o < lo || o > hi) hit = false; continue; }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    tMin = Math.Max(tMin, t1); tMax = Math.Min(tMax, t2);
                    if (tMin > tMax) hit = false;
                }
                if (hit) hits.Add(new RaycastHit2D { collider = c, point = origin + dir * tMin, distance = tMin });
            }
            return hits.OrderBy(h => h.distance).ToList();
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers);
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) => Raycast(origin, direction, distance, DefaultRaycastLayers);
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) => Cast(origin, direction, distance, layerMask).FirstOrDefault();
        public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results) => RaycastNonAlloc(origin, direction, results, float.PositiveInfinity, DefaultRaycastLayers);
        public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results, float distance, int layerMask)
        {
            var hits = Cast(origin, direction, distance, layerMask);
            int n = Math.Min(hits.Count, results.Length);
            for (int i = 0; i < n; i++) results[i] = hits[i];
            return n;
        }
        public static Collider2D OverlapPoint(Vector2 point) => OverlapPoint(point, DefaultRaycastLayers);
        /// <summary>
        /// Returns the first overlapping collider in find order, with no Z ordering, where Unity
        /// returns the one with the lowest Z.
        /// </summary>
        public static Collider2D OverlapPoint(Vector2 point, int layerMask) => Active(layerMask).FirstOrDefault(c => c.OverlapPoint(point));
    }
}
