// Stand-in for the game engine's 2D physics: no simulation, only picking the colliders under a ray.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }

        // The shape's outline in world x, y.
        internal abstract Vector2[] WorldOutline();
        internal abstract bool ContainsXY(Vector2 p);

        public Bounds bounds
        {
            get
            {
                Vector2[] o = WorldOutline();
                var b = new Bounds(o.Length > 0 ? (Vector3)o[0] : (Vector3)(Vector2)transform.position, Vector3.zero);
                foreach (Vector2 p in o) b.Encapsulate(p);
                b.center = new Vector3(b.center.x, b.center.y, transform.position.z);
                return b;
            }
        }

        protected Vector2[] ToWorld(IEnumerable<Vector2> local) =>
            local.Select(p => (Vector2)transform.TransformPoint(p + offset)).ToArray();

        // Point in polygon by counting edge crossings.
        protected static bool InPolygon(Vector2[] poly, Vector2 p)
        {
            bool inside = false;
            for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
                if ((poly[i].y > p.y) != (poly[j].y > p.y) &&
                    p.x < (poly[j].x - poly[i].x) * (p.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x)
                    inside = !inside;
            return inside;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override Vector2[] WorldOutline()
        {
            float hx = size.x / 2f, hy = size.y / 2f;
            return ToWorld(new[] { new Vector2(-hx, -hy), new Vector2(hx, -hy), new Vector2(hx, hy), new Vector2(-hx, hy) });
        }

        // Inside or on the edge of the transformed box (a parallelogram in x, y).
        internal override bool ContainsXY(Vector2 p)
        {
            Vector2[] c = WorldOutline();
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

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } = new Vector2[0];
        internal override Vector2[] WorldOutline() => ToWorld(points);
        internal override bool ContainsXY(Vector2 p) => points.Length >= 3 && InPolygon(WorldOutline(), p);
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
                if (c.ContainsXY(at)) hits.Add(new RaycastHit2D { collider = c, point = at, distance = t });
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
