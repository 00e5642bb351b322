/*
 * Invokes onTimerEnd after a coroutine wait, optionally restarting the wait each time it ends,
 * with isRunning guarding StartTimer against overlapping waits.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

public class Timer : MonoBehaviour
{
    public bool isRunning;
    public bool repeat;
    public float defaultTime = 1f;

    public UnityEvent onTimerEnd;

    // Use this for initialization
    void Start()
    {
        // Set in the Inspector, isRunning starts the first wait here without passing through
        // StartTimer.
        if (isRunning)
        {
            StartCoroutine(Timing(defaultTime));
        }

    }


    public void StartTimer()
    {
        StartTimer(defaultTime);
    }

    public void StopTimer(bool endWithInvoke)
    {
        isRunning = false;
        StopAllCoroutines();

        if(endWithInvoke && onTimerEnd != null)
        {
            onTimerEnd.Invoke();
        }
    }

    public void StartTimer(float time)
    {
        if (isRunning) return;

        isRunning = true;
        StartCoroutine(Timing(time));
    }

    IEnumerator Timing(float time)
    {

        yield return new WaitForSeconds(time);




        if (onTimerEnd != null)
        {
            onTimerEnd.Invoke();
        }

      if (repeat)
        {
            // A repeat starts a fresh wait with the same time and leaves isRunning true until
            // StopTimer stops all coroutines.
            StartCoroutine(Timing(time));
        }
        else
        {
        isRunning = false;
        }

     

    }

}
