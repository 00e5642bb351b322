using UnityEngine;
using UnityEngine.Events;
using System.Collections;

public class ValueBehaviour : MonoBehaviour {

	// The value this behaviour has now, read by requirements, collectors and sounds
	public float currentValue;

	// The value at the end of the previous frame
	protected float lastCurrentValue;

	public virtual float GetCurrentValue() {
		return currentValue;
	}

	// Sets the value once everything of this frame has read the old one
	public void SetCurrentValueOnEndOfFrame(float value) {
		StartCoroutine(SetCurrentValueAtEndOfFrame(value));
	}

	IEnumerator SetCurrentValueAtEndOfFrame(float value) {
		yield return new WaitForEndOfFrame();
		currentValue = value;
	}

	// No subclass declares its own LateUpdate, so this one runs for all of them
	void LateUpdate() {
		lastCurrentValue = currentValue;
	}

	[System.Serializable]
	public class SendValueEvent : UnityEvent<float> {}
}
