/*
 * Converts a linear volume to mixer decibels as 20·log10: 1 gives 0, 0.1 gives -20, and zero or
 * less gives -80.
 */
using UnityEngine;

namespace MiniatureTools
{
    public static class AudioTools
    {
        // The quietest an audio mixer goes
        const float silentDecibel = -80f;

        public static float LinearToDecibel(float linear)
        {
            if (linear <= 0f)
                return silentDecibel;
            return Mathf.Max(20f * Mathf.Log10(linear), silentDecibel);
        }
    }
}
