/*
 * A pressable button: TriggerDown marks it held and shows the pressed look, and TriggerUp fires
 * OnButtonPress once and restores the look. Update releases it when input stops.
 */
using UnityEngine;
using UnityEngine.Events;

public class TriggerButton : TriggerBehaviour {

	public UnityEvent OnButtonPress;

	public bool triggerWhileHolding;
	
	[Header("Pressed")]
	public Sprite pressedSprite;
	public SpriteRenderer[] otherButtonsToDisable;
	public Vector2 pressDeltaForChildren = Vector2.zero;
	
	SpriteRenderer spriteRenderer;
	Sprite unpressedSprite;
	protected bool isHeld;

	void Awake() {
		
		spriteRenderer = GetComponent<SpriteRenderer>();
		
		if (spriteRenderer != null) {
			unpressedSprite = spriteRenderer.sprite;
		}
	}
	
	public override bool TriggerDown() {
		isHeld = true;
		CameraBehaviour.instance.WaitForInteraction();
		SetVisuals(true);
		return true;
	}

	/// <summary>
	/// OnButtonPress fires only if the button was held, so a stray release just resets visuals.
	/// </summary>
	public override bool TriggerUp() {
		if (isHeld) {
			isHeld = false;
			OnButtonPress.Invoke();
		}
		SetVisuals(false);
		return true;
	}

	void Update() {
		if (isHeld) {
			// With triggerWhileHolding the event fires every held frame, plus once more on
			// release.
			if (triggerWhileHolding) {
				OnButtonPress.Invoke();
			}
			// Releases the button once Inp.ut.any turns false.
			if (!Inp.ut.any) {
				TriggerUp();
			}
		}
	}

	void SetVisuals(bool pressed) {
		
		// The sprite is swapped only when both a renderer and a pressed sprite exist.
		if (spriteRenderer != null && pressedSprite != null) {
			spriteRenderer.sprite = pressed ? pressedSprite : unpressedSprite;
		}

		// Children shift by the delta on press and back by it on release, so a press followed by a
		// release leaves them where they started.
		if (pressDeltaForChildren != Vector2.zero) {
			for (int i = 0; i < transform.childCount; i++) {
				if (pressed) {
					transform.GetChild(i).position += (Vector3)pressDeltaForChildren;
				} else {
					transform.GetChild(i).position -= (Vector3)pressDeltaForChildren;
				}
			}
		}
		
		// The listed renderers are hidden while pressed and shown again on release.
		if (otherButtonsToDisable.Length > 0) {
			foreach (SpriteRenderer sr in otherButtonsToDisable) {
				sr.enabled = !pressed;
			}
		}
		
	}
}
