using UnityEngine;

public class ValueCollector : ValueBehaviour
{
    public SendValueEvent onValueChange;

    /// <summary>
    /// Each of the behaviours sums their currentValue
    /// </summary>
    public ValueBehaviour[] valueBehaviours;

    /// <summary>
    /// Value to 100% fill this behaviour
    /// </summary>
    public float requiredTotal = 2;

    /// <summary>
    /// Sums behaviours and notifies SendValueEvent in case one of the behaviours value changes
    /// </summary>
    public void UpdateCurrentValue()
    {
        float value = 0;
        foreach (var vb in valueBehaviours)
            value += vb.GetCurrentValue();

        currentValue = Mathf.Clamp01(value / requiredTotal);
        onValueChange.Invoke(currentValue);
    }
}
