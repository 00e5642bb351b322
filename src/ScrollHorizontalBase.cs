/*
 * Shared logic for a horizontal strip of child rects that snaps so one child sits at the
 * viewport's origin. Subclasses assign cam and viewport and run the per-frame motion. AnimateTo
 * only records the start position, target and time, and the subclass Update interpolates while
 * snapping is true. Child positions are measured by taking each child's pivot through screen space
 * into another rect's local coordinates.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System;
using UnityEngine.UI;

public class ScrollHorizontalBase : MonoBehaviour {

	protected RectTransform viewport;
	public RectTransform content;
	public RectTransform window;

	/// <summary>
	/// ignoreFirstAndLastChild leaves out index 0 and the last child. lastChildIndex is exclusive,
	/// so 5 children give indices 1 to 3.
	/// </summary>
	public int firstChildIndex {
		get {
			return ignoreFirstAndLastChild ? 1 : 0;
		}
	}

	public int lastChildIndex {
		get {
			return ignoreFirstAndLastChild ? content.childCount - 1 : content.childCount;
		}
	}

	protected Camera cam;

	public bool ignoreFirstAndLastChild;

	public ScrollRectEvent OnRectCentered;
	public ScrollRectEvent OnRectQuickTap;

	protected bool snapping;
	protected Vector2 contentTouchEndPosition;
	protected float touchEndTime;
	protected Vector2 contentRetreatPosition;

	/// <summary>
	/// Read by subclasses. No code here changes it.
	/// </summary>
	protected bool snapToClosestContentChild = true;

	public void SnapToRectClosestToCenter() {
		RectTransform closestToCenter = GetRectClosestToCenter();

		if (closestToCenter != null) {
			AnimateTo(closestToCenter);
		}

		// The event fires whenever content has children, even when closestToCenter is null. For
		// example, 2 children with ignoreFirstAndLastChild set give an empty range and a null
		// argument.
		if (content.transform.childCount > 0) {
			OnRectCentered.Invoke(closestToCenter);
		}
	}

	public void AnimateTo(RectTransform rectTransform) {

		// Forces a layout update so child positions are current before they are measured.
		Canvas.ForceUpdateCanvases();

		// The target position is the negative of the child's x in content space. For example, a
		// child at x = 300 gives a target anchoredPosition of (-300, 0).
		float overShot = GetRectInRectPosition(rectTransform, content).x;

		snapping = true;
		contentRetreatPosition = new Vector2(-overShot, 0f);
		// The subclass Update lerps from this position, starting at touchEndTime.
		contentTouchEndPosition = content.anchoredPosition;
		touchEndTime = Time.time;
	}

	/// <summary>
	/// Jumps to the child without animating. It is virtual so the touch subclass can also record
	/// the centred rect.
	/// </summary>
	public virtual void SetTo(RectTransform rectTransform) {

		float overShot = GetRectInRectPosition(rectTransform, content).x;

		content.anchoredPosition = new Vector2(-overShot, 0f);
	}

	/// <summary>
	/// Takes a raw child index, not shifted by ignoreFirstAndLastChild.
	/// </summary>
	public void SetTo(int index) {
		SetTo((RectTransform)content.transform.GetChild(index));
	}

	/*
	 * Util
	 */

	protected RectTransform GetRectClosestToCenter () {

		float bestDistance = float.PositiveInfinity;
		RectTransform bestRect = null;

		for (int i = firstChildIndex; i < lastChildIndex; i++) {
			
			RectTransform rectTr = content.GetChild(i) as RectTransform;
			// Distance is measured from the viewport's local origin along x only.
			float dist = Mathf.Abs(GetRectInRectPosition(rectTr, viewport).x);

			if (dist < bestDistance) {
				bestDistance = dist;
				bestRect = rectTr;
			}
		}

		return bestRect;
	}

	protected Vector2 GetRectInRectPosition (RectTransform insideRect, RectTransform outsideRect) {
		
		// The child's pivot in world space, converted through the camera to screen space and then
		// into outsideRect's local space.
		Vector3 localRectPos = insideRect.TransformPoint(Vector3.zero);

		Vector2 localPointInWindow = Vector2.zero;
		Vector2 localScreenPos = Vector2.zero;

		localScreenPos = RectTransformUtility.WorldToScreenPoint(cam, localRectPos);

		RectTransformUtility.ScreenPointToLocalPointInRectangle(outsideRect, localScreenPos, cam, out localPointInWindow);

		return localPointInWindow;
	}

	[Serializable]
	public class ScrollRectEvent : UnityEvent <RectTransform> {}
	
}
