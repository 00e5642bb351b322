/*
 * Steps a SpriteRenderer through sprites on each quick tap, optionally in shuffled order, and sets
 * currentValue to the current index divided by the last index. onEnd is invoked at the end of the
 * frame in which the last sprite is reached. With loop on, the index then wraps to 0 and the order
 * is reshuffled. With loop off, onEnd fires once and later taps fail until ResetToFirstFrame.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class TriggerSpriteSwap : TriggerBehaviour
{
	public Sprite[] sprites;
	public bool loop = true;
	public bool randomSpriteOrder;
	private int currentSpriteId;
	public UnityEvent onEnd;
	private bool onEndActivated;

	private void Start()
	{
		if (this.randomSpriteOrder)
		{
			this.ShuffleSprites();
		}
	}

	private void ShuffleSprites()
	{
		// Fisher–Yates shuffle: each slot swaps with a random slot at or after it, since the
		// integer overload of Range excludes its upper bound.
		for (int i = 0; i < this.sprites.Length; i++)
		{
			int randomIndex = UnityEngine.Random.Range(i, this.sprites.Length);
			Sprite sprite = this.sprites[randomIndex];
			this.sprites[randomIndex] = this.sprites[i];
			this.sprites[i] = sprite;
		}
	}

	public void ResetToFirstFrame()
	{
		this.currentSpriteId = 0;
		base.GetComponent<SpriteRenderer>().sprite = this.sprites[this.currentSpriteId];
		this.currentValue = (float)this.currentSpriteId / ((float)this.sprites.Length - 1f);
		this.onEndActivated = false;
	}

	public void Trigger()
	{
		this.TriggerQuickTap();
	}

	public override bool TriggerQuickTap()
	{
		// Example with four sprites and loop on: taps go to 1, 2, 3 (onEnd fires, value 1), then 0
		// (value 0).
		this.currentSpriteId++;
		if (this.loop)
		{
			if (this.currentSpriteId == this.sprites.Length - 1)
			{
				base.StartCoroutine("WaitAndInvokeAfterFrameEnd", this.onEnd);
			}
			if (this.currentSpriteId >= this.sprites.Length)
			{
				this.currentSpriteId = 0;
				if (this.randomSpriteOrder)
				{
					this.ShuffleSprites();
				}
			}
		}
		else if (this.currentSpriteId == this.sprites.Length - 1)
		{
			if (!this.onEndActivated)
			{
				this.onEndActivated = true;
				base.StartCoroutine("WaitAndInvokeAfterFrameEnd", this.onEnd);
			}
		}
		else if (this.currentSpriteId >= this.sprites.Length)
		{
			// The index stays past the end and keeps climbing on each refused tap, so only
			// ResetToFirstFrame brings the sequence back.
			return false;
		}
		base.GetComponent<SpriteRenderer>().sprite = this.sprites[this.currentSpriteId];
		this.currentValue = (float)this.currentSpriteId / ((float)this.sprites.Length - 1f);
		return true;
	}

	private IEnumerator WaitAndInvokeAfterFrameEnd(UnityEvent evnt)
	{
		yield return new WaitForEndOfFrame();
		evnt.Invoke();
	}
}
