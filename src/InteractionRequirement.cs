/*
 * Gates triggers on a value: Start adds this component to the requirements of each
 * TriggerBehaviour on its GameObject, and IsMet checks the linked value's current reading against
 * a range that subclasses may redefine.
 */
using UnityEngine;

public class InteractionRequirement : MonoBehaviour
{
	// inspector
	public ValueBehaviour valueBehaviour;

	[MinMax(-1, 1)]
	public Vector2 triggerRange = new Vector2(0.7f, 1);

	// methods
	void Start()
	{
		if (valueBehaviour == null) {
			Debug.LogWarning("No valuebehaviour was added to this InteractionRequirement!", this);
		}

		TriggerBehaviour[] triggers = gameObject.GetComponents<TriggerBehaviour>();
		foreach (TriggerBehaviour t in triggers) {
			t.requirements.Add(this);
		}
	}

	[InspectorButton]
	void DebugValues()
	{
		Debug.Log("Value for " + valueBehaviour.gameObject.name + ": " + valueBehaviour.GetCurrentValue());
	}

	public bool IsMet()
	{
		return IsInRange(valueBehaviour.GetCurrentValue());
	}

	public virtual bool IsInRange(float val)
	{
		// Both ends are inclusive, so with the default 0.7 to 1 a value of exactly 0.7 passes.
		return (val >= triggerRange.x && val <= triggerRange.y);
	}


	public void Remove()
	{
		Object.Destroy(this);
	}
}
