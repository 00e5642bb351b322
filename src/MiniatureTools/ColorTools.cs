using UnityEngine;

namespace MiniatureTools
{
    public static class ColorTools
    {
        /// <summary>
        /// Returns a copy of the color with only its alpha changed.
        /// </summary>
        public static Color WithAlpha(Color color, float alpha)
        {
            color.a = alpha;
            return color;
        }
    }
}
