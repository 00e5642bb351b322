using UnityEngine;

/// <summary>
/// The level camera: drag to pan, wheel or pinch to zoom. It moves in LateUpdate, after the
/// triggers pressed this frame had their say (WaitForInteraction).
/// </summary>
public class CameraBehaviour : MonoBehaviour {

	public static CameraBehaviour instance;

	public Camera cam;
	public float wantedOrthographicSize = 5f;
	public float minimumOrthographicSize = 2f;
	public float maximumOrthographicSize = 8f;
	public float scrollSensitivity = 0.5f;

	private bool controllable = true;
	// The current press doesn't move the camera: it began on the interface, holds a button, slider
	// or knob, or came while the camera wasn't controllable
	private bool ignorePress;

	void Awake () {
		instance = this;

		if (cam == null) {
			cam = GetComponent<Camera>();
		}
	}

	void Start () {
		//Return to where the player left this level
		string level = LevelManager.CurrentLevel();
		if (SaveGame.HasLevelSessionData(level) && SaveGame.GetLastCameraOrthographicSize(level) > 0f) {
			transform.position = SaveGame.GetLastCameraPosition(level);
			cam.orthographicSize = SaveGame.GetLastCameraOrthographicSize(level);
		}

		wantedOrthographicSize = cam.orthographicSize;
		SoundManager.SetZoom(ZoomLevel());
	}

	public void SetControllable (bool controllable) {
		this.controllable = controllable;
	}

	// Leaves the current press to what was pressed, until it's released
	public void WaitForInteraction () {
		ignorePress = true;
	}

	void LateUpdate () {
		if (!controllable || Inp.ut.firstDown && Inp.ut.isOverUI) {
			ignorePress = true;
		}

		//Scroll wheel zoom, towards the pointer
		if (Inp.ut.mouseEnabled && controllable && !Inp.ut.isOverUI && Input.mouseScrollDelta.y != 0) {
			Vector2 pointer = Input.mousePosition;
			ZoomAndMove(cam.orthographicSize - Input.mouseScrollDelta.y * scrollSensitivity, pointer, pointer);
		}

		if (Inp.ut.any && !ignorePress) {
			if (Inp.ut.touchEnabled && Input.touchCount >= 2) {
				//Pinch: the world points under the two fingers stay under them
				int f0 = Input.GetTouch(0).fingerId;
				int f1 = Input.GetTouch(1).fingerId;
				Vector2 previous0 = Inp.ut.PreviousPosition(f0, 1);
				Vector2 previous1 = Inp.ut.PreviousPosition(f1, 1);
				float previousDistance = (previous0 - previous1).magnitude;
				float distance = (Inp.ut.Position(f0) - Inp.ut.Position(f1)).magnitude;
				if (previousDistance > 0f && distance > 0f) {
					ZoomAndMove(cam.orthographicSize * previousDistance / distance, (previous0 + previous1) / 2f, (Inp.ut.Position(f0) + Inp.ut.Position(f1)) / 2f);
				}
			} else if (Inp.ut.firstDeltaPosition != Vector2.zero) {
				//Drag: the world point under the finger stays under it
				ZoomAndMove(cam.orthographicSize, Inp.ut.firstPosition - Inp.ut.firstDeltaPosition, Inp.ut.firstPosition);
			}
		}

		if (!Inp.ut.any || Inp.ut.firstUp) {
			ignorePress = false;
		}
	}

	// Sets the size, then moves so that the world point that was under the screen point 'from' is under 'to'
	void ZoomAndMove (float size, Vector2 from, Vector2 to) {
		Vector3 worldFrom = cam.ScreenToWorldPoint(from);

		if (!Sett.ings || !Sett.ings.allowAnyZoomAndPosition) {
			size = Mathf.Clamp(size, minimumOrthographicSize, maximumOrthographicSize);
		} else if (size <= 0f) {
			size = cam.orthographicSize;
		}
		wantedOrthographicSize = size;
		if (cam.orthographicSize != size) {
			cam.orthographicSize = size;
			SoundManager.SetZoom(ZoomLevel());
		}

		transform.position += worldFrom - cam.ScreenToWorldPoint(to);
	}

	// 1 zoomed in as far as allowed, 0 zoomed out
	float ZoomLevel () {
		return 1f - (cam.orthographicSize - minimumOrthographicSize) / (maximumOrthographicSize - minimumOrthographicSize);
	}
}
