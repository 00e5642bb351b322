/*
 * Plays an AnimationCurve over time and pushes each sampled value through sendValue, toggling
 * between a forward and a backward curve on each tap. Animate is the single coroutine that does
 * the sampling. played and isPlaying gate taps, so a tap during playback is refused. Forward
 * playback can schedule an automatic backward run.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

public class TriggerAnimationCurve : TriggerBehaviour {

	public ValueBehaviour.SendValueEvent sendValue;

	private bool played;
	private bool isPlaying;
	
	[HideWhenFalse("overrideLength")]
	public float maxRandomLengthOffset;
	public bool interactForwardOnly;
	public bool autoAnimateBack;
	public bool sendValueChange;

	public UnityEvent onForwardEnd;
	public UnityEvent onBackwardEnd;

	public AnimationCurve curveForward = AnimationCurve.EaseInOut(0, 0, 1, 1);
	public AnimationCurve curveBackward = AnimationCurve.EaseInOut(0, 1, 1, 0);

	public bool overrideLength = true;
	[HideWhenFalse("overrideLength")]
	public float animationLength = 1;

	[HideWhenFalse("autoAnimateBack")]
	public float autoAnimateTime = 5;

	/// <summary>
	/// Shortens the length by a random amount up to the offset, e.g. length 1 and offset 0.2 gives
	/// 0.8 to 1.0 seconds.
	/// </summary>
	void Awake() {
		if (maxRandomLengthOffset > 0) {
			animationLength = animationLength - maxRandomLengthOffset + Random.value * maxRandomLengthOffset;
		}
	}

	void Start() {
		sendValue.Invoke(curveForward.Evaluate(0));
	}

	public override bool TriggerQuickTap() {
		if (interactForwardOnly && played) {
			return false;
		}
		if (isPlaying) {
			return false;
		}
		// StopAllCoroutines also cancels a pending auto-back wait, so the backward run doesn't
		// play twice.
		if (played) {
			played = false;
			StopAllCoroutines();
			StartCoroutine(Animate(curveBackward, onBackwardEnd));
		} else {
			played = true;
			StartCoroutine(Animate(curveForward, onForwardEnd, autoAnimateBack));
		}
		return true;
	}

	public void Trigger() {
		TriggerQuickTap();
	}

	/// <summary>
	/// Clears played so an interactForwardOnly trigger can run forward again.
	/// </summary>
	public void ReEnable() {
		played = false;
	}

	IEnumerator Animate(AnimationCurve curve, UnityEvent endEvent, bool animateBack = false) {
		isPlaying = true;
		currentValue = 0;
		float t = curve.Evaluate(0);
		// In delta mode the starting value isn't sent; consumers get only the per-frame
		// differences.
		if (!sendValueChange) {
			sendValue.Invoke(t);
		}
		// With the default curves ending at time 1, stepScale is 1/animationLength, so length 2
		// reaches the end after 2 seconds.
		float stepScale = overrideLength ? curve[curve.length - 1].time / animationLength : 1;
		yield return new WaitForEndOfFrame();
		while (currentValue < 1) {
			currentValue += Time.deltaTime * stepScale;
			if (currentValue > 1) {
				currentValue = 1;
			}
			float lastT = t;
			t = curve.Evaluate(currentValue);
			sendValue.Invoke(sendValueChange ? t - lastT : t);
			yield return new WaitForEndOfFrame();
		}
		isPlaying = false;
		endEvent.Invoke();
		// Only runs that were started with animateBack wait and then reverse, so backward runs
		// never chain.
		if (autoAnimateBack && animateBack) {
			yield return new WaitForSeconds(autoAnimateTime);
			played = false;
			StartCoroutine(Animate(curveBackward, onBackwardEnd));
		}
	}
}
