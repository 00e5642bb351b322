/*
 * Abstract base for tappable scene objects: subclasses override the Trigger methods, returning
 * true when they handled the input. The base class supplies requirement checks, collider sizing
 * and deferred enabling.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(BoxCollider2D))]
public abstract class TriggerBehaviour : ValueBehaviour { 
	
	[System.NonSerialized]
	public List<InteractionRequirement> requirements = new List<InteractionRequirement>();
	
	/// <summary>
	/// Walks backwards so RemoveAt doesn't skip entries; null requirements are pruned, and an empty
	/// list counts as met.
	/// </summary>
	public bool RequirementsMet() {
		if (requirements.Count == 0) {
			return true;
		}
		for (int i = requirements.Count - 1; i >= 0; i--) {
			if (requirements[i] == null) {
				requirements.RemoveAt(i);
			} else if (!requirements[i].IsMet()) {
				return false;
			}
		}
		return true;
	}

	public virtual bool TriggerUp() {
		return false;
	}

	public virtual bool TriggerDown() {
		return false;
	}

	public virtual bool TriggerQuickTap() {
		return false;
	}

	public virtual bool Untrigger() {
		return false;
	}

	/// <summary>
	/// These wrappers drop the bool result so the calls can be wired as void methods.
	/// </summary>
	public void SimulateTriggerUp() {
		TriggerUp();
	}

	public void SimulateTriggerDown() {
		TriggerDown();
	}

	public void SimulateTriggerQuickTap() {
		TriggerQuickTap();
	}

	protected void ResetColliderIfNecessary() {
		// Only resizes when this is the sole trigger on the object: 0.01 when a polygon collider
		// is also present, otherwise 0.5, raised by 0.17 for a Character.
		if (GetComponents<TriggerBehaviour>().Length == 1) {
			if (GetComponent<PolygonCollider2D>() != null) {
				GetComponent<BoxCollider2D>().size = Vector2.one * 0.01f;
			} else {
				GetComponent<BoxCollider2D>().size = Vector2.one * 0.5f;
				if (GetComponent<Character>() != null) {
					GetComponent<BoxCollider2D>().offset = Vector2.up * 0.17f;
				}
			}
		}
	}

	/// <summary>
	/// Invoke with zero delay defers the change instead of applying it inside the current call.
	/// </summary>
	public void EnableAfterUpdate() {
		Invoke("DoEnable", 0);
	}
	
	public void DisableAfterUpdate() {
		Invoke("DoDisable", 0);
	}
	
	void DoEnable() {
		enabled = true;
	}
	
	void DoDisable() {
		enabled = false;
	}
}
