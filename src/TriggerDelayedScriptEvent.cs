/*
 * Runs a UnityEvent a set delay after a tap, through a coroutine that TriggerQuickTap starts.
 * lastTrigger stays 0 until the first tap and drives both the once-only gate and a refusal of taps
 * that come before delay seconds have passed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

public class TriggerDelayedScriptEvent : TriggerBehaviour {

    public bool triggerOnce;
    public float delay = 1;
    public UnityEvent scriptEvent;
    private float lastTrigger;


    /// <summary>
    /// When triggered.
    /// </summary>
    /// <returns>Whether the trigger actually happened</returns>
    public override bool TriggerQuickTap()
    {
        if (lastTrigger != 0 && triggerOnce)
        {
            return false;
        }
        if (lastTrigger != 0 && Time.time < lastTrigger + delay)
        {
            return false;
        }

        lastTrigger = Time.time;
        StartCoroutine(DelayedEvent());
        return true;
    }

    IEnumerator DelayedEvent()
    {
        // Subtracting one frame's deltaTime shortens the wait: with delay 1 and a 0.016 s frame,
        // it waits 0.984 s.
        yield return new WaitForSeconds(delay - Time.deltaTime);
        scriptEvent.Invoke();
    }
}
