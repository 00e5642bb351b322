/*
 * Plays the interval sound whenever a fed value moves far enough from the last value that played a
 * sound, or lands exactly on 0, 1 or -1.
 */
using UnityEngine;

public class TriggerSoundAtIntervals : TriggerSound
{
	//The sound it will play.
	public Sound soundOnInterval;
	public float triggerAtDeltaValue = 0.2f;
   
	protected override void CheckForEmptySounds()
	{
		if (string.IsNullOrEmpty(soundOnInterval.name))
		{
			Debug.LogWarning("This sound on interval trigger doesn't have a sound on interval!", gameObject);
		}
	}

	#region Method Events
	public void SetCurrentValue(float newCurrentValue)
	{
		// currentValue changes only when a sound plays. With 0.2 and a last value of 0, feeding
		// 0.1, then 0.25, then 0.35 plays only at 0.25.
		if ((Mathf.Abs(currentValue - newCurrentValue) > triggerAtDeltaValue) ||
			(currentValue != 0 && newCurrentValue == 0 ||
			 currentValue != 1 && newCurrentValue == 1 ||
			 currentValue != -1 && newCurrentValue == -1))
		{
			currentValue = newCurrentValue;
			PlaySound(soundOnInterval);
		}
	}

	#endregion
}
