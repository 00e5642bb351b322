/*
 * Toggles each listed SpriteSwapAnimator on a quick tap, starting the stopped ones and stopping
 * the playing ones, and fires the start or stop event for each.
 */
using UnityEngine;
using UnityEngine.Events;

public class TriggerSpriteSwapAnimator : TriggerBehaviour
{
	public SpriteSwapAnimator[] animators;
	public bool loop = true;
	public UnityEvent onAnimatorStart;
	public UnityEvent onAnimatorStopped;

	public override bool TriggerQuickTap()
	{
		foreach (SpriteSwapAnimator spriteSwapAnimator in this.animators)
		{
			if (spriteSwapAnimator.playing)
			{
				// With loop off, a playing animator cannot be stopped by tapping, and the tap
				// returns false.
				if (!this.loop)
				{
					return false;
				}
				spriteSwapAnimator.Stop();
				this.onAnimatorStopped.Invoke();
				// currentValue ends up reflecting the last animator processed.
				this.currentValue = 0f;
			}
			else
			{
				this.onAnimatorStart.Invoke();
				spriteSwapAnimator.Play();
				this.currentValue = 1f;
			}
		}
		return true;
	}
}
