/*
 * On Awake, plays the named state on this object's Animator, and skips the call when the name is
 * empty.
 */
using UnityEngine;
using System;

public class PlayAnimatorState : MonoBehaviour
{
    public string animationState = String.Empty;

    void Awake()
    {
        if(animationState != String.Empty)
            GetComponent<Animator>().Play(animationState);
    }
}
