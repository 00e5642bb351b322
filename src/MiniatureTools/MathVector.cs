using UnityEngine;

namespace MiniatureTools
{
    public static class MathVector
    {
        public static Vector3 SetZ(Vector3 v, float z)
        {
            v.z = z;
            return v;
        }

        /// <summary>
        /// The point on the endless line through a and b that is closest to point.
        /// </summary>
        public static Vector2 ClosestPointOnLine(Vector2 a, Vector2 b, Vector2 point)
        {
            Vector2 direction = (b - a).normalized;
            return a + direction * Vector2.Dot(point - a, direction);
        }

        /// <summary>
        /// The point between a and b that is closest to point; beyond an end it is exactly that end.
        /// </summary>
        public static Vector2 ClosestPointOnLineSegment(Vector2 a, Vector2 b, Vector2 point)
        {
            Vector2 ab = b - a;
            float t = ab.sqrMagnitude > 0f ? Vector2.Dot(point - a, ab) / ab.sqrMagnitude : 0f;
            if (t <= 0f)
                return a;
            if (t >= 1f)
                return b;
            return a + ab * t;
        }

        /// <summary>
        /// The unit vector at an angle in degrees, counter-clockwise from the right as rotations around z go.
        /// </summary>
        public static Vector3 ToVector3(this float degrees)
        {
            float radians = degrees * Mathf.Deg2Rad;
            return new Vector3(Mathf.Cos(radians), Mathf.Sin(radians), 0f);
        }

        /// <summary>
        /// The angle of a vector in degrees, the inverse of ToVector3.
        /// </summary>
        public static float ToAngle(Vector2 vector)
        {
            return Mathf.Atan2(vector.y, vector.x) * Mathf.Rad2Deg;
        }
    }
}
