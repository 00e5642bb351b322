/*
 * Each late frame, moves the camera to a fixed offset from its target while that target is active,
 * then, if zooming is allowed, sets a wanted orthographic size from the scroll wheel or a
 * two-finger pinch. A pinch can push past the size limits. When fewer than two touches remain, the
 * size eases back inside them. Any change is applied to the camera and reported to SoundManager.
 */
using UnityEngine;

public class CameraFixed : CameraBehaviour {

	public Transform followTarget;
	public bool allowZooming;

	//Variables for camera follow
	private Vector3 offset = new Vector3(0f, 0f, -10f);

	void LateUpdate() {

		//Move camera
		if (followTarget != null && followTarget.gameObject.activeSelf) {
			transform.position = followTarget.position + offset;
		}


		if (allowZooming) {
			if (Inp.ut.mouseEnabled) {
				//Scroll wheel zoom
				if (Input.mouseScrollDelta.y != 0) {
					wantedOrthographicSize = Mathf.Clamp(cam.orthographicSize - Input.mouseScrollDelta.y * scrollSensitivity, minimumOrthographicSize, maximumOrthographicSize);
				}
			}
			if (Inp.ut.touchEnabled) {
				//Zoom
				if (Input.touchCount >= 2) {
					int f0 = Input.GetTouch (0).fingerId;
					int f1 = Input.GetTouch (1).fingerId;
					Vector2 touchPrevMag = Inp.ut.PreviousPosition(f0, 1) - Inp.ut.PreviousPosition (f1, 1);
					Vector2 touchCurrentMag = Inp.ut.Position(f0) - Inp.ut.Position(f1);
					// This is positive when the fingers move closer, which enlarges the size; e.g.
					// a distance going from 200 to 150 gives 50, adding 0.4.
					float changeVal = touchPrevMag.magnitude - touchCurrentMag.magnitude;
					if (wantedOrthographicSize > maximumOrthographicSize) {
						wantedOrthographicSize += changeVal * 0.004f;
					} else if (wantedOrthographicSize < minimumOrthographicSize) {
						wantedOrthographicSize += changeVal * 0.0015f;
					} else {
						wantedOrthographicSize += changeVal * 0.008f;
					}
				} else {
					if (wantedOrthographicSize > maximumOrthographicSize + 0.01f) {
						// Removes a tenth of the overshoot per frame; e.g. maximum 10 and wanted
						// 11 gives 10.9.
						wantedOrthographicSize -= (wantedOrthographicSize - maximumOrthographicSize) * 0.1f;
						cam.orthographicSize = wantedOrthographicSize;
					} else if (wantedOrthographicSize < minimumOrthographicSize - 0.01f) {
						wantedOrthographicSize += (minimumOrthographicSize - wantedOrthographicSize) * 0.1f;
						cam.orthographicSize = wantedOrthographicSize;
					}
				}
			}
			//Set to wanted
			if (cam.orthographicSize != wantedOrthographicSize) {
				cam.orthographicSize = wantedOrthographicSize;
				// Maps the minimum size to 1 and the maximum to 0; e.g. minimum 2, maximum 10 and
				// size 6 give 0.5.
				SoundManager.SetZoom(1f - (wantedOrthographicSize - minimumOrthographicSize) / (maximumOrthographicSize - minimumOrthographicSize));
			}
		}
	}
}
