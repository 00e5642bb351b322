using UnityEngine;
using UnityEngine.Events;

public class TriggerSequence : TriggerBehaviour
{

    public UnityEvent[] eventSequence;
    private int currentEvent = -1;

    public bool loop;
    
    [HideWhenTrue("loop")]
    public int tapsBeforeStart = 0;
    
    void Start()
    {
        if (!loop)
        {
            currentEvent -= tapsBeforeStart;
        }
    }

    #region Overrides
    public override bool TriggerQuickTap()
    {
        currentEvent += 1;


        //Not yet! (waiting for the 3rd tap start + before start 2 = after start tap count 1)
        if (currentEvent < 0)
            return false;



        //Check if we're at the end of our sequence.
        if (currentEvent >= eventSequence.Length)
        {
            //Loop back?
            if (loop)
            {
                currentEvent = 0;
            }
            else
            {
                return false;
            }
        }

        //Invoke the event.
        eventSequence[currentEvent].Invoke();

        return true;
    }
    #endregion

}
