/*
 * Fires onTrigger once, when a value passed to SetCurrentValue falls inside the inclusive
 * valueRange, and then stays silent until ResetTriggered is called.
 */
using UnityEngine;
using UnityEngine.Events;

public class CurrentValueTrigger : MonoBehaviour
{
    public UnityEvent onTrigger;
    public bool wasTriggered;

    [MinMax(-1f, 1f)]
    public Vector2 valueRange = new Vector2(0.75f, 1f);

    public void SetCurrentValue(float val)
    {
        if (wasTriggered)
            return;
        if (IsInRange(val))
        {
            // The flag is set before invoking, so a listener that calls SetCurrentValue again
            // cannot fire the event twice.
            wasTriggered = true;
            onTrigger.Invoke();
        }
    }

    public virtual bool IsInRange(float val)
    {
        return (val >= valueRange.x && val <= valueRange.y);
    }

    public void ResetTriggered()
    {
        wasTriggered = false;

    }
}
