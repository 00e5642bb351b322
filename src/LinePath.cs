/*
 * Describes a straight path between lowerPoint and higherPoint, both relative to the object, and
 * advances positions along it. Awake caches the world-space ends, the direction and whether the
 * path is mostly horizontal. Outside play mode the world-space properties are recomputed from the
 * current transform, so they follow edits in the editor.
 */
using UnityEngine;
using System;
using MiniatureTools;

public class LinePath : MonoBehaviour {
    [NonSerialized]
    public Vector3 lowerToHigher;
    private Vector3 dirLowerToHigher;
    private Vector2 _higherPointWorldSpace;
    public Vector2 higherPointWorldSpace {
        get {
            if (Application.isPlaying) {
                return _higherPointWorldSpace;
            } else {
                return higherPoint + (Vector2)transform.position;
            }
        }
    }
    private Vector2 _lowerPointWorldSpace;
    public Vector2 lowerPointWorldSpace {
        get {
            if (Application.isPlaying) {
                return _lowerPointWorldSpace;
            } else {
                return lowerPoint + (Vector2)transform.position;
            }
        }
    }
    public Vector2 lowerPoint = new Vector2(0f, -0.5f);
    public Vector2 higherPoint = new Vector2(0f, 0.5f);
    [NonSerialized]
    public bool isHorizontal = true;


    void Awake () {

        _higherPointWorldSpace = higherPoint + (Vector2)transform.position;
        _lowerPointWorldSpace = lowerPoint + (Vector2)transform.position;

        lowerToHigher = higherPoint - lowerPoint;
        dirLowerToHigher = lowerToHigher.normalized;

        // Ties such as a 45 degree path count as vertical.
        if (Mathf.Abs(lowerToHigher.x) > Mathf.Abs(lowerToHigher.y)) {
            isHorizontal = true;
        } else {
            isHorizontal = false;
        }
    }

    /// <summary>
    /// Moves position by speed per second along the lower-to-higher direction and returns true when
    /// its projection onto the segment equals the end it heads for; position is written even when
    /// the result is true.
    /// </summary>
    public bool GetNextPosition (ref Vector3 position, float speed) {
        position = position + (dirLowerToHigher * speed) * Time.deltaTime;
        Vector2 end = speed > 0 ? higherPointWorldSpace : lowerPointWorldSpace;
        Vector2 closestPointOnLine = MathVector.ClosestPointOnLineSegment(lowerPointWorldSpace, higherPointWorldSpace, position);
        if (closestPointOnLine == end) {
            return true;
        } else {
            return false;
        }
    }

}
