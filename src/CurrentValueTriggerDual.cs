/*
 * Extends the single-shot trigger so that a value in either of two inclusive ranges fires it; by
 * default these are the ranges near +1 and near -1.
 */
using UnityEngine;
using UnityEngine.Events;

public class CurrentValueTriggerDual : CurrentValueTrigger
{
    [MinMax(-1f, 1f)]
    public Vector2 valueRange2 = new Vector2(-1f, -0.75f);

    public override bool IsInRange(float val)
    {
        return (val >= valueRange.x && val <= valueRange.y) || (val >= valueRange2.x && val <= valueRange2.y);
    }
}
