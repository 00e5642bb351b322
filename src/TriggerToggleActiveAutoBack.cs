/*
 * Toggles on like its base class, then toggles back automatically after a random delay; taps are
 * refused while it is on.
 */
using System;
using UnityEngine;

public class TriggerToggleActiveAutoBack : TriggerToggleActive
{
	public float minAutoBackTime = 3f;
	public float maxAutoBackTime = 6f;
	private float backTime;

	private void Update()
	{
		// Calling the base method directly skips the override's refusal and does not schedule a
		// new time. It flips currentValue to 0, which ends these checks.
		if (this.currentValue == 1f && Time.time > this.backTime)
		{
			base.TriggerQuickTap();
		}
	}

	public override bool TriggerQuickTap()
	{
		if (this.currentValue == 1f)
		{
			return false;
		}
		// The delay is uniform between the minimum and maximum; with 3 and 6 and a Random.value of
		// 0.5, it is 4.5 s.
		this.backTime = Time.time + this.minAutoBackTime + (this.maxAutoBackTime - this.minAutoBackTime) * UnityEngine.Random.value;
		return base.TriggerQuickTap();
	}
}
