/*
 * Keeps the registered triggers. When one reports being triggered, Untrigger is called on every
 * other one, so only the caller stays triggered.
 */
using UnityEngine;
using System.Collections.Generic;

public class TriggerRoot : MonoBehaviour
{
    private List<TriggerBehaviour> triggers = new List<TriggerBehaviour>();

    public void RegisterTrigger(TriggerBehaviour trigger)
    {
        triggers.Add(trigger);
    }

    public void Triggered(TriggerBehaviour trigger)
    {
        foreach (TriggerBehaviour triger in triggers)
        {
            if (triger != trigger)
            {
                triger.Untrigger();
            }
        }
    }
}
