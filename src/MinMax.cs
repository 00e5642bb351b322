/*
 * Property attribute that stores the min and max floats given to its constructor.
 */
using UnityEngine;

public class MinMax : PropertyAttribute
{
    public readonly float max;
    public readonly float min;

    public MinMax(float min, float max)
    {
        this.min = min;
        this.max = max;
    }
}
