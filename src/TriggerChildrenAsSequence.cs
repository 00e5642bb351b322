using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class TriggerChildrenAsSequence : TriggerBehaviour
{

    public UnityEvent onSequenceEnd;
    private List<GameObject> sequence = new List<GameObject>();
    int startCount;

    // Use this for initialization
    void Start ()
    {
        //Loop through all children
        for (int i = 0; i < transform.childCount; i++)
        {
            //Disable its colliders
            var boxColliders = transform.GetChild(i).GetComponentsInChildren<Collider2D>();
            foreach (var box in boxColliders)
            {
                box.enabled = false;
            }

            //Add child to the event sequence
            sequence.Add(transform.GetChild(i).gameObject);
        }

        startCount = sequence.Count;
    }

    // Update is called once per frame
    void Update()
    {

    }

    #region Overrides

    /// <summary>
    /// When the player taps this trigger.
    /// </summary>
    /// <returns>If we were able to successfully trigger this trigger.</returns>
    public override bool TriggerQuickTap()
    {
        
        if (sequence.Count > 0)
        {
            TriggerBehaviour[] triggerBehaviours = sequence[0].GetComponentsInChildren<TriggerBehaviour>();
            bool triggered = false;
            foreach (var behaviour in triggerBehaviours)
            {
                if (behaviour.TriggerQuickTap())
                {
                    triggered = true;
                }
            }

            if (triggered)
            {
                sequence.RemoveAt(0);
                currentValue = 1 - ((float)sequence.Count / (float)startCount);
            }

            if(sequence.Count == 0)
            {
                onSequenceEnd.Invoke();
            }

            return triggered;
        }
        return false;
    }
    #endregion
}
