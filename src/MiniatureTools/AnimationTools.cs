using UnityEngine;

namespace MiniatureTools
{
    public static class AnimationTools
    {
        /// <summary>
        /// Puts the object in the pose of the animator's clip at a time in seconds, without playing it.
        /// </summary>
        public static void SampleAnimation(GameObject gameObject, Animator animator, string clipName, float time)
        {
            AnimationClip clip = GetClip(animator, clipName);
            if (clip == null)
            {
                Debug.LogWarning("There is no animation clip called '" + clipName + "' on " + gameObject.name + ".", gameObject);
                return;
            }
            clip.SampleAnimation(gameObject, time);
        }

        /// <summary>
        /// How far the current state has played: 0.5 halfway through, 1.5 halfway through its second loop.
        /// </summary>
        public static float GetNormalizedTimeInState(Animator animator)
        {
            return animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
        }

        /// <summary>
        /// The length in seconds of the clip the state plays (states are named as their clips), or of
        /// the current state when it has that name.
        /// </summary>
        public static float GetAnimationLength(Animator animator, string stateName)
        {
            AnimationClip clip = GetClip(animator, stateName);
            if (clip != null)
                return clip.length;

            AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
            return info.IsName(stateName) ? info.length : 0f;
        }

        static AnimationClip GetClip(Animator animator, string clipName)
        {
            foreach (AnimationClip clip in animator.runtimeAnimatorController.animationClips)
            {
                if (clip != null && clip.name == clipName)
                    return clip;
            }
            return null;
        }
    }
}
