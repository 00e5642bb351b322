/*
 * Bobs the object back and forth along the line set by angle, one full cycle every loopTime
 * seconds, spanning height in total. The phase is the inherited currentValue, running from 0 to 1.
 * Each frame moves the object only by the change in sin(2π·phase), so other movement of the
 * transform is kept. Optional flipping mirrors the sprite during the middle half of the cycle, and
 * the multiplier setters can slow or stop it.
 */
using UnityEngine;
using UnityEngine.Serialization;
using MiniatureTools;
using System;

public class MoveOnSinus : ValueBehaviour {

    [Range(0, 360)]
    public float angle;
    private Vector3 dir;
    [Range(0f, 1f)]
    public float startOffset = 0;
    [FormerlySerializedAs("speed")]
    public float loopTime = 2;
    public float height = 0.03f;
    public bool flipSpriteOnEnds;
    private SpriteRenderer sr;
    private bool flippedOnStart;
    public bool addRandomOffset = true;
    private float speedMultiplier = 1;

    private Vector3 up;
    private Vector3 down;

    // Use this for initialization
    void Start () {
        currentValue += startOffset;
        // Half the height, so the sine sweeps ±height/2; height 0.03 gives ±0.015.
        dir = angle.ToVector3() * (height / 2);
        if (addRandomOffset) {
            // A random phase replaces startOffset.
            currentValue = UnityEngine.Random.value;
            loopTime *= UnityEngine.Random.Range(0.8f, 1.2f);
        }
        // The Translate moves the object to the start phase, because Update applies only differences.
        transform.Translate(dir * Mathf.Sin(currentValue * Mathf.PI * 2));
        if (flipSpriteOnEnds) {
            sr = GetComponent<SpriteRenderer>();
            flippedOnStart = sr.flipX;
        }
    }

    private void Update () {
        // A zero multiplier skips everything, freezing both phase and flip state.
        if (speedMultiplier == 0) {return;}
        float prevValue = currentValue;
        // E.g. loopTime 2 at multiplier 1 adds 0.5 per second.
        currentValue += Time.deltaTime * (1f / loopTime) * speedMultiplier;
        // The sine is periodic, so subtracting 1 causes no jump in position.
        if (currentValue > 1) {currentValue -= 1;}
        if (flipSpriteOnEnds) {
            // Between 0.25 and 0.75 the sine runs from its maximum to its minimum, the return half
            // of the swing; exactly 0.25 or 0.75 leaves the flip as is.
            if (currentValue > 0.25f && currentValue < 0.75f && sr.flipX == flippedOnStart) {
                sr.flipX = !flippedOnStart;
            } else if (currentValue < 0.25f || currentValue > 0.75f) {
                if (sr.flipX != flippedOnStart) {
                    sr.flipX = flippedOnStart;
                }
            }
        }
        Vector3 prevPos = dir * Mathf.Sin(prevValue * Mathf.PI * 2);
        Vector3 currentPos = dir * Mathf.Sin(currentValue * Mathf.PI * 2);
        Vector3 toMove = currentPos - prevPos;
        transform.Translate(toMove);
    }

    public void SetSpeedMultiplier (float mult) {
        // Clamped to 0–1, so the multiplier can only slow the motion; the inverted setter maps 1
        // to stopped.
        speedMultiplier = Mathf.Clamp01(mult);
    }

    public void SetSpeedMultiplierInverted(float mult) {
        speedMultiplier = 1 - Mathf.Clamp01(mult);
    }

    private void OnDrawGizmosSelected () {
        Gizmos.color = Color.blue;
        Gizmos.DrawLine(transform.position + angle.ToVector3() * (height / 2), transform.position - angle.ToVector3() * (height / 2));
    }

}
