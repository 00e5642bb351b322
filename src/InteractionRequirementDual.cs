/*
 * Extends the range check to two ranges, passing a value inside either one or, with
 * valueMustBeInside off, outside both.
 */
using UnityEngine;

public class InteractionRequirementDual : InteractionRequirement
{

	// inspector
	[MinMax(-1, 1)]
	public Vector2 triggerRange2 = new Vector2(-1, -0.7f);

	public bool valueMustBeInside = true;

	// Methods
	public override bool IsInRange (float val)
	{
		if (valueMustBeInside) {
			return (val >= triggerRange.x && val <= triggerRange.y) || (val >= triggerRange2.x && val <= triggerRange2.y);
		} else {
			// Here the ends count as outside, so with the defaults a value of 0.7 passes both
			// tests.
			return (val <= triggerRange.x || val >= triggerRange.y) && (val <= triggerRange2.x || val >= triggerRange2.y);
		}
	}

	[InspectorButton]
	void DebugValues() {
		Debug.Log("Value for " + valueBehaviour.gameObject.name + ": " + valueBehaviour.GetCurrentValue());
	}
}
