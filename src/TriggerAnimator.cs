/*
 * Plays a named Animator state on tap, activating the animator's object first if needed. With
 * playOnce, isPlaying is never cleared, so the state plays only once. Otherwise a coroutine clears
 * it after the state's length.
 */
using UnityEngine;
using System.Collections;
using MiniatureTools;

public class TriggerAnimator : TriggerBehaviour {

	public string animationStateToPlay = string.Empty;
	public Animator animator;
	public bool playOnce = true;
	[HideWhenTrue("playOnce")]
	public bool disableAnimatorOnStop;

	bool isPlaying;
	float animationLength;

	public override bool TriggerQuickTap() {
		if (isPlaying) {
			return false;
		}
		PlayAnimation();
		return true;
	}

	public void PlayAnimation() {
		if (isPlaying) {
			return;
		}
		if (!animator.gameObject.activeSelf) {
			animator.gameObject.SetActive(true);
		}
		animator.Play(animationStateToPlay);
		isPlaying = true;
		currentValue = 1;
		if (!playOnce) {
			// The length is looked up once and cached; a result of zero is looked up again next
			// time.
			if (animationLength == 0) {
				animationLength = AnimationTools.GetAnimationLength(animator, animationStateToPlay);
			}
			StartCoroutine("ResetIsPlaying");
		}
	}

	IEnumerator ResetIsPlaying() {
		yield return new WaitForSeconds(animationLength);
		isPlaying = false;
		currentValue = 0;
		if (disableAnimatorOnStop) {
			animator.gameObject.SetActive(false);
		}
	}
}
