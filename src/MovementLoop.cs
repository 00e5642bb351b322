/*
 * Moves the object along a compass direction at speed times speedMultiplier until it has covered
 * travelDistance. It then fires onEnd and snaps back to where it began, optionally after a random
 * pause drawn from timeAfterLoop. currentValue reports progress as the fraction of the distance
 * covered. With randomOffsetOnStart, the loop starts parked past its end and begins only after an
 * initial random delay.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.Events;
using UnityEngine.Serialization;

public class MovementLoop : ValueBehaviour
{
    [Range(0, 360)]
    public float direction;

    private float currentDistance;
    public bool randomOffsetOnStart;

    
    public float speed = .5f;
    private float speedMultiplier = 1f;

    // distance until the platform disappears and sets back to zero
    [FormerlySerializedAs("dieDistance")] 
    public float travelDistance = 1f;

    [MinMax(0f, 30f)]
    public Vector2 timeAfterLoop = Vector2.zero;

    public UnityEvent onStart = new UnityEvent();
    public UnityEvent onEnd = new UnityEvent();

    void Start()
    {
        if (randomOffsetOnStart)
        {
            // Pushing the distance past travelDistance stops Update from moving the object until
            // WaitAndStart resets it to zero.
            currentDistance = travelDistance + .1f;
            StartCoroutine(WaitAndStart());
        }

        
    }

    void Update()
    {
        // A zero speed or multiplier pauses movement without losing progress.
        if (currentDistance < travelDistance && speed != 0 && speedMultiplier != 0)
        {
            float dx = Time.deltaTime * speed * speedMultiplier;
            currentDistance += dx;
            currentValue = currentDistance / travelDistance;
            transform.Translate(dx * MiniatureTools.MathVector.ToVector3(direction));

            // The last step can overshoot. BackToStart reverses the whole currentDistance, so the
            // overshoot is removed as well.
            if (currentDistance >= travelDistance)
            {
                onEnd.Invoke();
                // Only the upper bound is checked: when y is zero, the object returns in the same
                // frame.
                if (timeAfterLoop.y == 0f)
                    BackToStart();
                else
                    StartCoroutine(WaitAndRepeat());
            }
        }
    }

    IEnumerator WaitAndStart()
    {
        // The wait is uniform between x and y. For example, x=1, y=3 and a random value of 0.5
        // give 2 seconds.
        var waitTime = timeAfterLoop.x + ((timeAfterLoop.y - timeAfterLoop.x) * UnityEngine.Random.value);
        yield return new WaitForSeconds(waitTime);
        currentDistance = 0f;
        currentValue = 0f;
        onStart.Invoke();
    }

    IEnumerator WaitAndRepeat()
    {
        var waitTime = timeAfterLoop.x + ((timeAfterLoop.y - timeAfterLoop.x) * UnityEngine.Random.value);
        yield return new WaitForSeconds(waitTime);
        BackToStart();
    }

    private void BackToStart()
    {
        transform.Translate(-currentDistance * MiniatureTools.MathVector.ToVector3(direction));
        currentDistance = 0f;
        currentValue = 0f;
        onStart.Invoke();
    }

    public void SetSpeedMultiplier(float m)
    {
        speedMultiplier = m;
    }

    public void SelfDestruct()
    {
        Destroy(gameObject);
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawLine(transform.position, transform.position + transform.TransformDirection(MiniatureTools.MathVector.ToVector3(direction)) * travelDistance);
    }
}
