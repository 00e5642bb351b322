using UnityEngine;
using System.Collections.Generic;

namespace MiniatureTools
{
    public static class ListTools
    {
        /// <summary>
        /// Shuffles the list in place by Fisher–Yates: each position, from the end, swaps with a
        /// random position at or before it.
        /// </summary>
        public static void Shuffle<T>(IList<T> list)
        {
            for (int i = list.Count - 1; i > 0; i--)
            {
                int j = Random.Range(0, i + 1);
                T t = list[i];
                list[i] = list[j];
                list[j] = t;
            }
        }
    }
}
