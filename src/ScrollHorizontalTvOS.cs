/*
 * Drives the same horizontal strip on tvOS only, and removes itself on other platforms. It scrolls
 * only while ToggleScrolling(true) is in effect. While Inp.ut.any holds, the touch's scaled delta
 * is added up and applied with the same rubber band and centring event as the touch version.
 * Content snaps to the nearest child on release, and there is no quick-tap handling.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
 
public class ScrollHorizontalTvOS : ScrollHorizontalBase {

	private bool scrollingEnabled;

	void Awake () {
		if (Application.platform != RuntimePlatform.tvOS) {
			Destroy(this);
			return;
		}

		cam = FindObjectOfType<Camera>();

		viewport = GetComponent<RectTransform>();

		// The window object is hidden here, but its offsets are still read as the edge limits.
		window.gameObject.SetActive(false);
	}

	void Start () {
	}

	public void ToggleScrolling (bool enable) {
		scrollingEnabled = enable;
		if (enable) {
			// Enabling scrolling snaps right away to the closest child and fires OnRectCentered.
			// Disabling it closes TargetInfo.
			SnapToRectClosestToCenter();
		} else {
			TargetInfo.instance.Close();
		}
	}

	bool isDragging;
	Vector2 touchDeltaPositionFromStart;
	Vector2 contentTouchStartPosition;

	float overshot;
	float retreatSpeed = 0.3f;

	RectTransform rectClosestToCenter;
 
	void Update () {
 
		if (scrollingEnabled && Inp.ut.any) {

			// Reads the first touch so its fingerId can select the delta.
			Touch touch = Input.GetTouch(0);

			if (!isDragging) {
				isDragging = true;
				touchDeltaPositionFromStart = Vector2.zero;
				contentTouchStartPosition = content.anchoredPosition;
			} else {
				
				// Movement is scaled to 30 percent. For example, a 100 unit delta moves the
				// content 30.
				touchDeltaPositionFromStart += Inp.ut.DeltaPosition(touch.fingerId) * 0.3f;

			}
		} else if (isDragging) {

			isDragging = false;

			// Release snaps to the closest child. The overshot check forces a snap even when
			// snapToClosestContentChild is false.
			if (snapToClosestContentChild || overshot != 0) {
				// snap to closes rect

				RectTransform closestRect = GetRectClosestToCenter();

				if (closestRect == null && ignoreFirstAndLastChild) {
					AnimateTo(content.GetChild(1).GetComponent<RectTransform>());
				}

				if (closestRect != null) { 
					AnimateTo(closestRect);
				}
			}
		} 
 
		if (isDragging) {

			float dragDistance = touchDeltaPositionFromStart.x;
			// No accumulated movement returns from Update, skipping the snapping branch for that
			// frame.
			if (dragDistance == 0) return;

			Vector2 posBeforeSnap = contentTouchStartPosition + new Vector2(dragDistance, 0f);

			if (dragDistance > 0f) {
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
				// Same rubber-band curve as the touch version. The visible overshoot approaches
				// half the viewport width.
				float new_overshot = (softness * Mathf.Abs(overshot) * halfVp) / (halfVp + (softness * Mathf.Abs(overshot)));
				new_overshot *= Mathf.Sign(overshot);

				posBeforeSnap.x -= overshot - new_overshot;
			}
			
			content.anchoredPosition = posBeforeSnap;
			

			RectTransform closestToCenter = GetRectClosestToCenter();

			// OnRectCentered fires only when the centred child changes.
			if (closestToCenter != null && closestToCenter != rectClosestToCenter) {
				rectClosestToCenter = closestToCenter;
				OnRectCentered.Invoke(rectClosestToCenter);
			}

		} else if (snapping) {

			// Interpolates over retreatSpeed seconds, and SmoothStep's clamp makes the final frame
			// land exactly on the target.
			content.anchoredPosition = Vector3.Lerp(contentTouchEndPosition, contentRetreatPosition, Mathf.SmoothStep(0f, 1f, (Time.time - touchEndTime)/retreatSpeed));

			if (content.anchoredPosition == contentRetreatPosition) {
				snapping = false;
			}
		}
	}
}
