/*
 * Float helpers: cubic Hermite interpolation between two values with given tangents, and angle
 * wrapping and clamping in degrees.
 */
using UnityEngine;

namespace MiniatureTools
{
    public static class MathFloat
    {
        public static float HermiteInterpolation(float from, float to, float t, float m0, float m1)
        {
            // t is clamped to [0,1], so the result at t 0 is from and at t 1 is to. m0 and m1
            // shape the curve in between.
            if (t < 0)
                t = 0;
            else if (t > 1)
                t = 1;

            float t2 = t * t;
            float t3 = t2 * t;
            float y = (2 * t3 - 3 * t2 + 1) * from;
            y += (t3 - 2 * t2 + t) * m0;
            y += (-2 * t3 + 3 * t2) * to;
            y += (t3 - t2) * m1;
            return y;
        }

        public static float ClampAngle(float angle, float min, float max, float baseAngle = 0.0f)
        {
            // Gives the angle relative to baseAngle in [-180,180), clamps that, then adds 360 and
            // baseAngle back. For example, angle 350 with base 0 and range ±30 gives -10 and
            // returns 350. An angle of 10 returns 370.
            return Mathf.Clamp(WrapAngle(angle - (baseAngle + 180f)) - 180f, min, max) + 360f + baseAngle;
        }

        public static float WrapAngle(float angle)
        {
            while (angle < 0f) angle += 360f;
            // The loop makes the angle non-negative, and Repeat then maps it into [0,360).
            return Mathf.Repeat(angle, 360f);
        }
    }
}
