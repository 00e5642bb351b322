/*
 * Slides a UI panel between two anchored positions. It tracks progress as a value from 0 to 1,
 * which Update advances by Time.deltaTime / animationDuration while isAnimating is set. AnimateIn
 * and AnimateOut only fire the start event and choose the direction. Update moves the panel each
 * frame, shapes the motion through curveIn or curveOut, and at the end snaps to the exact
 * endpoint, fires the matching event and stops. With animateRelativeToFullscreen, Awake replaces
 * both endpoints with offsets one panel size plus margin away from the centre.
 */
using UnityEngine;
using UnityEngine.Events;

public class AnimatableInterfacePanel : MonoBehaviour
{
	public enum Position
	{
		Center,
		Left,
		Right,
		Up,
		Down
	}

	/// <summary>
	/// Progress from positionAtZero (0) to positionAtOne (1). It overshoots briefly inside Update
	/// and is set back to exactly 0 or 1 there, which is what lets isAtOne compare with exact
	/// equality.
	/// </summary>
	private float animatablePosition;
	public bool animateRelativeToFullscreen;
	[HideWhenFalse("animateRelativeToFullscreen")]
	public AnimatableInterfacePanel.Position fullscreenPositionAtZero;
	[HideWhenFalse("animateRelativeToFullscreen")]
	public AnimatableInterfacePanel.Position fullscreenPositionAtOne = AnimatableInterfacePanel.Position.Down;
	[HideWhenFalse("animateRelativeToFullscreen")]
	public float fullscreenMargin;
	private RectTransform rectTransform;
	[HideWhenTrue("animateRelativeToFullscreen")]
	public Vector2 positionAtZero = Vector2.zero;
	[HideWhenTrue("animateRelativeToFullscreen")]
	public Vector2 positionAtOne = Vector2.zero;
	public AnimationCurve curveIn = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
	public AnimationCurve curveOut = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
	public float animationDuration = 0.75f;
	public UnityEvent onStartAnimatingToZero;
	public UnityEvent onStartAnimatingToOne;
	public UnityEvent onPositionAtZero;
	public UnityEvent onPositionAtOne;
	public bool isAnimating;
	public bool animateIn = true;

	public bool isAtOne
	{
		get
		{
			return this.animatablePosition == 1f;
		}
	}

	private void Awake()
	{
		this.rectTransform = base.GetComponent<RectTransform>();
		if (this.animateRelativeToFullscreen)
		{
			this.positionAtZero = this.GetPosition(this.fullscreenPositionAtZero);
			this.positionAtOne = this.GetPosition(this.fullscreenPositionAtOne);
		}
		// The panel starts at the zero end, matching the initial progress of 0.
		this.rectTransform.anchoredPosition = this.positionAtZero;
	}

	private void Update()
	{
		if (!this.isAnimating)
		{
			return;
		}
		if (this.animateIn)
		{
			// Example: with a duration of 0.75 and 60 fps frames of about 0.0167 s, each frame
			// adds about 0.022, so about 45 frames cover the whole range.
			this.animatablePosition += Time.deltaTime / this.animationDuration;
		}
		else
		{
			this.animatablePosition -= Time.deltaTime / this.animationDuration;
		}
		// Both curves are evaluated at the same progress value, so curveOut maps progress to
		// position while moving from 1 back toward 0.
		AnimationCurve animationCurve = (!this.animateIn) ? this.curveOut : this.curveIn;
		this.rectTransform.anchoredPosition = Vector2.Lerp(this.positionAtZero, this.positionAtOne, animationCurve.Evaluate(this.animatablePosition));
		// A direction change in mid-animation continues from the current progress. Calling
		// AnimateIn when the panel is already at one pushes progress past 1 on the next frame, so
		// this snap runs again and onPositionAtOne fires again.
		if (this.animateIn && this.animatablePosition >= 1f)
		{
			this.animatablePosition = 1f;
			this.rectTransform.anchoredPosition = this.positionAtOne;
			this.onPositionAtOne.Invoke();
			this.isAnimating = false;
		}
		if (!this.animateIn && this.animatablePosition <= 0f)
		{
			this.animatablePosition = 0f;
			this.rectTransform.anchoredPosition = this.positionAtZero;
			this.onPositionAtZero.Invoke();
			this.isAnimating = false;
		}
	}

	public void AnimateIn()
	{
		this.onStartAnimatingToOne.Invoke();
		this.isAnimating = true;
		this.animateIn = true;
	}

	public void AnimateOut()
	{
		this.onStartAnimatingToZero.Invoke();
		this.isAnimating = true;
		this.animateIn = false;
	}

	/// <summary>
	/// Each offset moves the panel one full width or height plus fullscreenMargin away from the
	/// centre. For example, a panel 600 high with a margin of 20 gives (0, -620) for Down.
	/// </summary>
	private Vector2 GetPosition(AnimatableInterfacePanel.Position p)
	{
		switch (p)
		{
		case AnimatableInterfacePanel.Position.Center:
			return Vector2.zero;
		case AnimatableInterfacePanel.Position.Up:
			return new Vector2(0f, this.rectTransform.rect.height + this.fullscreenMargin);
		case AnimatableInterfacePanel.Position.Down:
			return new Vector2(0f, -this.rectTransform.rect.height - this.fullscreenMargin);
		case AnimatableInterfacePanel.Position.Left:
			return new Vector2(-this.rectTransform.rect.width - this.fullscreenMargin, 0f);
		case AnimatableInterfacePanel.Position.Right:
			return new Vector2(this.rectTransform.rect.width + this.fullscreenMargin, 0f);
		default:
			return Vector2.zero;
		}
	}
}
