/*
 * Routes walkers between line paths. When a walker reaches a path end, ArrivedAtEnd either moves
 * it back and forth through linePathsInOrder or stops it and fires onWait. A stopped walker is
 * released by SetNextSelector, which gives it a new selector and path. If no walker is waiting
 * yet, the request is queued, and Update applies it on the first frame a walker is waiting.
 * SetSpeedToWalkPath sets the sign of the walker's speed so that it heads away from the path end
 * it is nearest.
 */
using UnityEngine;
using System;
using UnityEngine.Events;

public class LinePathSelector : MonoBehaviour
{
    public bool waitOnEnd;
    public UnityEvent onWait;
    public bool isLinePathSequence;
    public LinePath[] linePathsInOrder;

    private LinePathSelector queuedSelector;
    private LinePath queuedPath;
    private CharacterWalkerRedirectable waitingWalker;

    void Awake()
    {
        if (linePathsInOrder.Length == 0)
        {
            Debug.LogError("This selector doesn't have enough paths to select from!", gameObject);
            return;
        }
    }

    private void Update()
    {
        // Applies a request that came in before a walker was waiting, then clears the queue so it
        // is applied only once.
        if (waitingWalker != null && queuedSelector != null)
        {
            SetNextSelector(queuedSelector, queuedPath);
            queuedSelector = null;
            queuedPath = null;
        }
    }

    //Called externally (linePathSelectorHelper script for now)
    public bool SetNextSelector(LinePathSelector selector, LinePath path)
    {
        // Returns false when nothing is waiting, and a later call replaces any request already
        // queued.
        if (waitingWalker == null)
        {
            queuedSelector = selector;
            queuedPath = path;
            return false;
        }
        SetSpeedToWalkPath(waitingWalker, path);

        waitingWalker.currentSelector = selector;
        waitingWalker.path = path;
        waitingWalker.walkAfterEndInvoke = true;
        waitingWalker.StartWalking();
        waitingWalker = null;
        return true;
    }
    
    public void ArrivedAtEnd(CharacterWalkerRedirectable walker)
    {
        if(isLinePathSequence)
            WalkPath(walker);
        else
            Wait(walker);
    }

    private void Wait(CharacterWalkerRedirectable walker)
    {
        waitingWalker = walker;
        waitingWalker.StopWalking();
        onWait.Invoke();
    }

    private void WalkPath(CharacterWalkerRedirectable walker)
    {
        var currentI = Array.IndexOf(linePathsInOrder, walker.path);
        if (currentI == -1)
        {
            Debug.LogError("This path isn't in the list of this selector.", gameObject);
            return;
        }

        // The target is the last index when walking forward and the first when walking backward.
        // Reaching it either stops the walker or flips walkingForward for its next arrival.
        var targetI = walker.walkingForward ? linePathsInOrder.Length - 1 : 0;
        if (currentI == targetI)
        {
            if (waitOnEnd)
            {
                Wait(walker);
            }
            else
            {
                walker.walkingForward = !walker.walkingForward;
            }
        }
        else
        {
            var nextI = walker.walkingForward ? currentI + 1 : currentI - 1;
            walker.walkAfterEndInvoke = true;
            walker.path = linePathsInOrder[nextI];
            SetSpeedToWalkPath(walker, linePathsInOrder[nextI]);

            walker.UpdateAnimation();
        }
    }

    private void SetSpeedToWalkPath(CharacterWalkerRedirectable walker, LinePath path)
    {
        var closestPoint = MiniatureTools.MathVector.ClosestPointOnLineSegment(path.lowerPointWorldSpace, path.higherPointWorldSpace, walker.transform.position);
        bool walkingForward = true;
        if (closestPoint == path.lowerPointWorldSpace)
            walkingForward = true;
        else if (closestPoint == path.higherPointWorldSpace)
            walkingForward = false;
        else
        {
            var distToHigher = Vector2.Distance(closestPoint, path.higherPointWorldSpace);
            var distToLower = Vector2.Distance(closestPoint, path.lowerPointWorldSpace);
            // Heads toward the farther end. For example, a closest point 0.2 from the lower end
            // and 0.8 from the higher end gives distToHigher > distToLower, so the speed is made
            // positive.
            walkingForward = distToHigher > distToLower;
        }

        if (walkingForward)
            walker.speed = Mathf.Abs(walker.speed);
        else
            walker.speed = Mathf.Abs(walker.speed) * -1f;
    }
}
