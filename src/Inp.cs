using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

/// <summary>
/// The pointer input of this frame, from the mouse and from touches. The mouse counts as finger 0;
/// touches go first when there are any. "First" is the finger that pressed first.
/// </summary>
public class Inp : MonoBehaviour {

	// Static
	static Inp instance;

	// Brought up to date the first time it's read in a frame, so every script's Update sees this frame
	public static Inp ut {
		get {
			if (instance != null) {
				instance.Refresh();
			}
			return instance;
		}
	}

	// A press released within this time that moved less than this many pixels is a quick tap
	public const float quickTapTime = 0.3f;
	public const float quickTapDistance = 10f;

	// How many frames of positions are kept per finger
	const int historyLength = 10;

	// Inspector
	public bool mouseEnabled = true;
	public bool touchEnabled = true;

	// This frame
	public bool any { get; private set; }
	public bool firstDown { get; private set; }
	public bool firstUp { get; private set; }
	public bool firstQuickTap { get; private set; }
	// The first press can't be a quick tap anymore: held too long or moved too far
	public bool firstIsPastQuickTap { get; private set; }
	public bool isOverUI { get; private set; }
	// Screen pixels
	public Vector2 firstPosition { get; private set; }
	public Vector2 firstDeltaPosition { get; private set; }

	// Attributes
	private int refreshedFrame = -1;
	private int firstFingerId = -1;
	private float pressTime;
	private Vector2 pressPosition;
	private bool movedFar;
	// Newest position first
	private Dictionary<int, List<Vector2>> history = new Dictionary<int, List<Vector2>>();
	private List<int> fingersSeen = new List<int>();
	private List<int> fingersGone = new List<int>();

	void Awake () {
		if (instance != null && instance != this) {
			Destroy(this);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void Update () {
		Refresh();
	}

	public Vector3 To2DWorld (Vector2 screenPosition, float z = 0f) {
		return MiniatureTools.MathVector.SetZ(Camera.main.ScreenToWorldPoint(screenPosition), z);
	}

	public Vector2 Position (int fingerId) {
		return PreviousPosition(fingerId, 0);
	}

	public Vector2 PreviousPosition (int fingerId, int framesBack) {
		List<Vector2> positions;
		if (!history.TryGetValue(fingerId, out positions)) {
			return Vector2.zero;
		}
		return positions[Mathf.Min(framesBack, positions.Count - 1)];
	}

	public Vector2 DeltaPosition (int fingerId) {
		return Position(fingerId) - PreviousPosition(fingerId, 1);
	}

	void Refresh () {
		if (refreshedFrame == Time.frameCount) {
			return;
		}
		refreshedFrame = Time.frameCount;

		any = firstDown = firstUp = false;
		fingersSeen.Clear();

		if (touchEnabled && Input.touchCount > 0) {
			// Keep following the first finger, else take the first touch
			Touch first = Input.GetTouch(0);
			for (int i = 0; i < Input.touchCount; i++) {
				Touch t = Input.GetTouch(i);
				if (t.phase == TouchPhase.Began) {
					history.Remove(t.fingerId);
				}
				Record(t.fingerId, t.position);
				if (t.fingerId == firstFingerId) {
					first = t;
				}
			}
			firstFingerId = first.fingerId;
			any = true;
			firstDown = first.phase == TouchPhase.Began;
			firstUp = first.phase == TouchPhase.Ended || first.phase == TouchPhase.Canceled;
		} else if (mouseEnabled) {
			Record(0, Input.mousePosition);
			firstFingerId = 0;
			firstDown = Input.GetMouseButtonDown(0);
			firstUp = Input.GetMouseButtonUp(0);
			any = firstDown || firstUp || Input.GetMouseButton(0);
		} else {
			firstFingerId = -1;
		}

		// Forget fingers that left
		fingersGone.Clear();
		foreach (int fingerId in history.Keys) {
			if (!fingersSeen.Contains(fingerId)) {
				fingersGone.Add(fingerId);
			}
		}
		foreach (int fingerId in fingersGone) {
			history.Remove(fingerId);
		}

		if (history.ContainsKey(firstFingerId)) {
			firstPosition = Position(firstFingerId);
			firstDeltaPosition = firstDown ? Vector2.zero : DeltaPosition(firstFingerId);
		} else {
			firstDeltaPosition = Vector2.zero;
		}

		// Quick tap
		if (firstDown) {
			pressTime = Time.time;
			pressPosition = firstPosition;
			movedFar = false;
		}
		if (any && (firstPosition - pressPosition).magnitude > quickTapDistance) {
			movedFar = true;
		}
		firstIsPastQuickTap = any && !firstDown && (movedFar || Time.time - pressTime > quickTapTime);
		firstQuickTap = firstUp && !firstIsPastQuickTap;

		isOverUI = EventSystem.current != null && EventSystem.current.IsPointerOverGameObject();
	}

	void Record (int fingerId, Vector2 position) {
		List<Vector2> positions;
		if (!history.TryGetValue(fingerId, out positions)) {
			positions = new List<Vector2>();
			history.Add(fingerId, positions);
		}
		positions.Insert(0, position);
		if (positions.Count > historyLength) {
			positions.RemoveAt(historyLength);
		}
		fingersSeen.Add(fingerId);
	}
}
