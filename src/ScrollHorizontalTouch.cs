/*
 * Drives the horizontal strip with touch or mouse on every platform except tvOS, where the
 * component removes itself. A press inside the viewport starts a drag that moves the content by
 * the pointer's offset, with rubber-band resistance past the window edges, and reports each newly
 * centred child. On release the strip either snaps to the nearest child, or for a quick tap
 * animates to the tapped child. Buttons in the strip are disabled during a drag and re-enabled on
 * release.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System;
using UnityEngine.UI;
 
public class ScrollHorizontalTouch : ScrollHorizontalBase {
 
	void Awake () {
		if (Application.platform == RuntimePlatform.tvOS) {
			Destroy(this);
			return;
		}

		cam = FindObjectOfType<Camera>();

		viewport = GetComponent<RectTransform>();

		// Collects inactive buttons as well, so every button in the strip is toggled.
		buttonsInScrollView = GetComponentsInChildren<Button>(true);
	}

	void Start () {
	}

	bool isDragging;

	Vector2 touchStartLocalInRect;
	Vector2 contentTouchStartPosition;

	/// <summary>
	/// Kept from the last drag frame. A non-zero value forces a snap on release even when
	/// snapToClosestContentChild is false.
	/// </summary>
	float overshot;
	/// <summary>
	/// Duration of the snap animation, in seconds.
	/// </summary>
	float retreatSpeed = 0.3f;

	RectTransform rectClosestToCenter;

	Button[] buttonsInScrollView;

	public override void SetTo (RectTransform rectTransform) {
		base.SetTo(rectTransform);
		// Recording the rect stops the next drag from firing OnRectCentered again for the same
		// child.
		rectClosestToCenter = rectTransform;
	}

	void Update () {
 
		// A drag starts only when the press is over UI and inside the viewport rect. The content's
		// position at that moment is the drag origin.
		if (Inp.ut.firstDown && Inp.ut.isOverUI && RectTransformUtility.ScreenPointToLocalPointInRectangle(viewport, Inp.ut.firstPosition, cam, out touchStartLocalInRect)) {
			if (viewport.rect.Contains(touchStartLocalInRect)) {
				isDragging = true;
				contentTouchStartPosition = content.anchoredPosition;
			}
		}

		if (isDragging && Inp.ut.firstUp) {
			isDragging = false;

			if (!Inp.ut.firstQuickTap) {
				if (snapToClosestContentChild || overshot != 0) {
					// snap to closes rect
	
					RectTransform closestRect = GetRectClosestToCenter();

					// With the ends excluded, a null result falls back to child 1, the first
					// included child.
					if (closestRect == null && ignoreFirstAndLastChild) {
						AnimateTo(content.GetChild(1).GetComponent<RectTransform>());
					}

					if (closestRect != null) { 
						AnimateTo(closestRect);
					}
				}

				foreach (Button b in buttonsInScrollView) {
					b.interactable = true;
				}
				EventSystem.current.SetSelectedGameObject(null);

			} else {

				// Quick tap
				for (int i = 0; i < content.childCount; i++) {
					RectTransform rectTr = content.GetChild(i).GetComponent<RectTransform>();
					Vector2 localScreenPos;
					RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTr, Inp.ut.firstPosition, cam, out localScreenPos);
					if (rectTr.rect.Contains(localScreenPos)) {
						// A tap on the excluded first or last child animates to its inner
						// neighbour. OnRectQuickTap is raised only for included children.
						if (ignoreFirstAndLastChild) {
							if (i == 0) {
								rectTr = content.GetChild(i + 1).GetComponent<RectTransform>();
							}

							if (i == content.childCount - 1) {
								rectTr = content.GetChild(content.childCount - 2).GetComponent<RectTransform>();
							}
						}

						AnimateTo(rectTr);

						if (!ignoreFirstAndLastChild || (ignoreFirstAndLastChild && i != 0 && i != content.childCount - 1)) {
							OnRectQuickTap.Invoke(rectTr);
						}

						break;
					}
				}
			}
		}

		if (isDragging) {

			Vector2 localTouchCurrentPos;
			RectTransformUtility.ScreenPointToLocalPointInRectangle(viewport, Inp.ut.firstPosition, cam, out localTouchCurrentPos);
			float dragDistance = localTouchCurrentPos.x - touchStartLocalInRect.x;
			// No horizontal movement returns from Update, which also skips the snapping branch for
			// that frame.
			if (dragDistance == 0) return;

			if (Inp.ut.firstIsPastQuickTap) {
				// The strip's buttons are disabled once Inp.ut.firstIsPastQuickTap is set.
				foreach (Button b in buttonsInScrollView) {
					b.interactable = false;
				}
			}

			Vector2 posBeforeSnap = contentTouchStartPosition + new Vector2(dragDistance, 0f);

			if (dragDistance > 0f) {
				// The content's edge is its centre plus or minus half of sizeDelta.x. Dragging
				// right compares the left edge with window.offsetMin.x, and dragging left compares
				// the right edge with window.offsetMax.x.
				if ((posBeforeSnap.x - content.sizeDelta.x/2f) > window.offsetMin.x) {
					overshot = (posBeforeSnap.x - content.sizeDelta.x/2f) - window.offsetMin.x;
				} else {
					overshot = 0f;
				}
			} else if (dragDistance < 0f) {
				if ((posBeforeSnap.x + content.sizeDelta.x/2f) < window.offsetMax.x) {
					overshot = (posBeforeSnap.x + content.sizeDelta.x/2f) - window.offsetMax.x;
				} else {
					overshot = 0f;
				}
			}

			if (overshot != 0) {
				float halfVp = viewport.rect.width/2f;
				
				float softness = 0.55f;
				// Rubber band: new = s·|o|·h / (h + s·|o|), which approaches h as the overshoot
				// grows. For example, h = 400 and o = 200 give 44000/510 ≈ 86, so only about 86 of
				// the 200 overshoot is shown.
				float new_overshot = (softness * Mathf.Abs(overshot) * halfVp) / (halfVp + (softness * Mathf.Abs(overshot)));
				new_overshot *= Mathf.Sign(overshot);

				posBeforeSnap.x -= overshot - new_overshot;
			}

			content.anchoredPosition = posBeforeSnap;
			

			RectTransform closestToCenter = GetRectClosestToCenter();

			// The event fires only when the centred child changes during a drag.
			if (closestToCenter != null && closestToCenter != rectClosestToCenter) {
				rectClosestToCenter = closestToCenter;
				OnRectCentered.Invoke(rectClosestToCenter);
			}

		} else if (snapping) {

			// SmoothStep clamps t to 0..1, so after 0.3 s the position equals the target exactly
			// and the equality check ends snapping.
			content.anchoredPosition = Vector3.Lerp(contentTouchEndPosition, contentRetreatPosition, Mathf.SmoothStep(0f, 1f, (Time.time - touchEndTime)/retreatSpeed));

			if (content.anchoredPosition == contentRetreatPosition) {
				snapping = false;
			}
		}
	}
}
