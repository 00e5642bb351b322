// Stand-in for the game engine's 2D physics: no simulation, only picking the colliders under a ray.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }

        internal abstract bool ContainsXY(Vector2 p);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        // Inside or on the edge of the transformed box (a parallelogram in x, y).
        internal override bool ContainsXY(Vector2 p)
        {
            float hx = size.x / 2f, hy = size.y / 2f;
            Vector2[] c = new[] { new Vector2(-hx, -hy), new Vector2(hx, -hy), new Vector2(hx, hy), new Vector2(-hx, hy) }
                .Select(q => (Vector2)transform.TransformPoint(q + offset)).ToArray();
            bool neg = false, pos = false;
            for (int i = 0; i < 4; i++)
            {
                Vector2 a = c[i], b = c[(i + 1) % 4];
                float cross = (b.x - a.x) * (p.y - a.y) - (b.y - a.y) * (p.x - a.x);
                if (cross < 0f) neg = true; else if (cross > 0f) pos = true;
            }
            float area = (c[1].x - c[0].x) * (c[3].y - c[0].y) - (c[1].y - c[0].y) * (c[3].x - c[0].x);
            return area != 0f && !(neg && pos);
        }
    }

    // Nothing gives it points, so it contains nothing.
    public class PolygonCollider2D : Collider2D
    {
        internal override bool ContainsXY(Vector2 p) => false;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics2D
    {
        // The enabled colliders on active objects whose shape contains the ray's x, y where it meets
        // the collider's z; ordered by that z (nearest along a camera looking down +z first), stable.
        public static int GetRayIntersectionNonAlloc(Ray ray, RaycastHit2D[] results, float distance = Mathf.Infinity)
        {
            var hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (!c.enabled) continue;
                float z = c.transform.position.z;
                float t = ray.direction.z != 0f ? (z - ray.origin.z) / ray.direction.z : 0f;
                Vector3 at = ray.GetPoint(t);
                if (c.ContainsXY(at)) hits.Add(new RaycastHit2D { collider = c });
            }
            int n = 0;
            foreach (RaycastHit2D h in hits.OrderBy(h => h.collider.transform.position.z))
            {
                if (n >= results.Length) break;
                results[n++] = h;
            }
            return n;
        }
    }
}
