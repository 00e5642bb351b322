using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Follows the LinePaths of a MultiLinePath one at a time. It can stop at the end of a path and
/// fires events there and when all paths are done.
/// </summary>
public class StoppableVehicle : MonoBehaviour
{

    public float speed = 1f;
    private float moveSpeed = 0f;
    private float targetMoveSpeed = 0f;
    private float timeToAccelerate = 0.3f;
    private float moveSmoothDampVelocity = 0;

    public MultiLinePath multiLinePath;
    private List<LinePath> linePaths;
    private Vector3 offsetToMultiLinePath;

    private int linePathIndex = 0;
    private bool stopAtEndOfCurrentPath = false;
    private bool waitingForPathToStart = false;

    public List<PathEvent> pathEvents;
    public UnityEvent onStopped;
    public UnityEvent onEndOfAllPaths;

    public bool pauseAtEnd;
    [HideWhenFalse("pauseAtEnd")]
    public float maxPauseTime = 10f;


    private LinePath currentStopPath
    {
        get { return linePaths[linePathIndex]; }
    }


    void Start()
    {
        linePaths = multiLinePath.linePaths;

        //Find our initial start location
        var closestMag = float.MaxValue;

        // Starts on the path segment nearest to the current position.
        for (int i = 0; i < linePaths.Count; i++)
        {
            var path = linePaths[i];
            var myPos = (Vector2)transform.position;
            var posOnSegment = MiniatureTools.MathVector.ClosestPointOnLineSegment(path.lowerPointWorldSpace, path.higherPointWorldSpace, myPos);
            var mag = (posOnSegment - myPos).magnitude;

            if (mag < closestMag)
            {
                closestMag = mag;
                linePathIndex = i;
                // Kept so the same offset from the path is reapplied when teleporting to a path
                // end.
                offsetToMultiLinePath = myPos - posOnSegment;
            }
        
        }

        //Initialize the move speed
        targetMoveSpeed = speed;

        ValidatePathEndEvents();
    }

    void Update()
    {
        // Nothing to follow before Start or when there are no paths.
        if (linePaths == null || linePaths.Count == 0)
        {
            return;
        }

        //Slow down to a stop if we're about to pick up speed on the next path
        if (waitingForPathToStart)
        {
            // SmoothDamp eases the speed toward this target over about timeToAccelerate (0.3 s),
            // so starting and stopping are gradual.
            targetMoveSpeed = 0;
        }
        else
        {
            targetMoveSpeed = speed;
        }

        //Accelerate at the start of movement
        moveSpeed = Mathf.SmoothDamp(moveSpeed, targetMoveSpeed, ref moveSmoothDampVelocity, timeToAccelerate);

        //Move to the next part of the path
        var pos = transform.position;
        var endReached = currentStopPath.GetNextPosition(ref pos, moveSpeed);
        transform.position = pos;

        // waitingForPathToStart makes the end of a path get handled only once, until NextPath or
        // the teleport clears it.
        if (endReached && !waitingForPathToStart)
        {
            waitingForPathToStart = true;//Wait, so the object sits still at the end of the path (yeah, maybe should even just hide the train)

            if (stopAtEndOfCurrentPath)
            {
                // After a requested stop the vehicle stays waiting. StartMoving resumes it through
                // NextPath.
                TryFirePathEndEvent(linePathIndex);
                onStopped.Invoke();
            }
            else
            {
                NextPath();
            }

           
        }
       
    }


    /// <summary>
    /// Jump to the next path, and check for index out of bound error - respond by looping from one end of another
    /// </summary>
    private void NextPath()
    {
        waitingForPathToStart = false;
        // Moving to a new path drops any pending stop request.
        stopAtEndOfCurrentPath = false;

        // With a non-negative speed the index counts down. With 3 paths starting on 2, the order
        // is 2, 1, 0, then wraps to 2.
        linePathIndex = moveSpeed >= 0 ? linePathIndex-1 : linePathIndex+1;

        //Check if past the end
        float waitForSeconds = pauseAtEnd ? Random.value * maxPauseTime : 0;
        if (linePathIndex < 0)
        {
            // Stays waiting until TeleportToPath clears the flag after the pause, so the vehicle
            // holds still in the meantime.
            linePathIndex = linePaths.Count -1; //Loop around

            waitingForPathToStart = true;//Wait, so the object sits still at the end of the path (yeah, maybe should even just hide the train)
            onEndOfAllPaths.Invoke();

            StartCoroutine(TeleportToPath(waitForSeconds, linePathIndex, false));
        }

        //Check if past the end
        if (linePathIndex >= linePaths.Count)
        {
            linePathIndex = 0;//Loop around
          

            waitingForPathToStart = true;//Wait, so the object sits still at the end of the path (yeah, maybe should even just hide the train)
            onEndOfAllPaths.Invoke();

            // Coroutines can't start on an inactive object, so this wrap only teleports while the
            // object is active.
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine(TeleportToPath(waitForSeconds, linePathIndex, true));
            }
        }
    }

    public void StartMoving()
    {
        // Advances to the next path at once, even if the vehicle is partway along the current one.
        NextPath();
    }

    public void StopMovingAtEndOfPath()
    {
        stopAtEndOfCurrentPath = true;
    }


    private void ValidatePathEndEvents()
    {
        foreach (var e in pathEvents)
        {
            // Only a warning. An event for a missing path index simply never fires.
            if (e.pathIndex >= linePaths.Count)
            {
                var warning = string.Format("Path end event defined for path index {0} in {1}" +
                    "but there are only {2} path(s)!",
                    e.pathIndex, transform.name, linePaths.Count);
                Debug.LogWarning(warning);
            }
        }
    }

    private void TryFirePathEndEvent(int pathIndex)
    {
        if (pathEvents == null) return;

        // Only the first event with a matching index fires.
        var pathEvent = pathEvents.FirstOrDefault(x => x.pathIndex == pathIndex);
        if (pathEvent == null || pathEvent.onEndEvent == null) return;

        pathEvent.onEndEvent.Invoke();
    }

    private IEnumerator TeleportToPath(float waitForSeconds, int pathIndex, bool higherPoint)
    {
        yield return new WaitForSeconds(waitForSeconds);

        waitingForPathToStart = false;

        //Begin moving again - find the nearest line path to attach to>

        var pathToJumpTo = linePaths[pathIndex];

        // The path object's position, plus the starting offset, plus the chosen end point as
        // stored on the path (not its WorldSpace variant).
        transform.position = multiLinePath.transform.position + offsetToMultiLinePath;

        transform.position += (Vector3)(higherPoint ? pathToJumpTo.higherPoint : pathToJumpTo.lowerPoint);


    }


    [System.Serializable]
    public class PathEvent
    {
        public int pathIndex;
        public UnityEvent onEndEvent;
    }

    private void OnDrawGizmosSelected()
    {
        if(multiLinePath == null || multiLinePath.linePaths == null)
        {
            return;
        }

        foreach(var linePath in multiLinePath.linePaths)
        {
            Gizmos.DrawLine(linePath.lowerPointWorldSpace, linePath.higherPointWorldSpace);
            Gizmos.DrawWireSphere(linePath.higherPointWorldSpace, 0.2f);
        }

    }
}
