/*
 * Destroys a chosen GameObject when tapped, either at once or after delayTime seconds. wasInvoked
 * lets only the first successful tap count.
 */
using UnityEngine;

public class TriggerDestroy : TriggerBehaviour {

    public GameObject objectToDestroy;
    public bool delayed;
    [HideWhenFalse("delayed")]
    public float delayTime = 1;

    bool wasInvoked;

	/// <summary>
    /// When triggered.
    /// </summary>
    /// <returns>Whether the trigger actually happened</returns>
    public override bool TriggerQuickTap()
    {
        if (objectToDestroy == null || wasInvoked)
            return false;
        
        if (delayed)
        {
            // Invoke finds the method by its string name, so renaming DestroyTheThing silently
            // breaks the delayed path.
            Invoke("DestroyTheThing", delayTime);
        }
        else
        {
            DestroyTheThing();
        }

        wasInvoked = true;
        return true;
    }

    void DestroyTheThing()
    {
        Destroy(objectToDestroy);
    }
}
