/*
 * Drives the drag toys with simulated pointer input and checks their values and transforms: a
 * TriggerSlider feeding a MoveAtoB, TriggerRotate knobs within their angle limits, and a held
 * TriggerButton pushing a SlideManual. Each case builds its objects with Make, presses, drags or
 * taps in world units, advances the engine by frames or seconds, and then compares currentValue
 * with positions and rotations.
 */
using UnityEngine;
using Xunit;

public class DragToyTests : Kit
{
	[Fact]
	public void DraggedSliderRunsAlongItsLineAndDrivesItsTarget()
	{
		// The asserts place the lift at y = half the slider value: value 0.6 puts it at (5, 0.3)
		// and value 1 at (5, 0.5).
		var lift = Make<MoveAtoB>("Lift", 5f, 0f);
		var slider = Make<TriggerSlider>("Slider", set: s => s.OnSliderChange.AddListener(lift.SetNormalizedPosition));
		// The pointer ends at (0.5, 0.6), but the slider only takes the part along its line, so it
		// sits at (0, 0.6) with value 0.6.
		Drag(new Vector2(0f, 0f), new Vector2(0.5f, 0.6f));
		Near(new Vector3(0f, 0.6f, 0f), slider.transform.position);
		Assert.Equal(0.6f, slider.currentValue, 4);
		Near(new Vector3(5f, 0.3f, 0f), lift.transform.position);
		// Dragging to y 3 overshoots the line's end, so the slider stops at (0, 1) with the lift
		// at its top.
		Drag(new Vector2(0f, 0.6f), new Vector2(0f, 3f));
		Near(new Vector3(0f, 1f, 0f), slider.transform.position);
		Near(new Vector3(5f, 0.5f, 0f), lift.transform.position);
		// Dragging a slider must not pan the camera from its start at z -10.
		Near(new Vector3(0f, 0f, -10f), Camera.main.transform.position);
	}

	[Fact]
	public void CenteredSliderWigglesAndSpringsBackToZero()
	{
		var slider = Make<TriggerSlider>("Slider", set: s => {
			s.minPosition = new Vector2(0f, -1f);
			s.centerIsZero = s.animateBackToZero = true;
			s.backToZeroDelay = 1f;
		});
		// A tap with no movement makes the slider wiggle; within 0.3 s it is back at rest and its
		// MoveOnSinus is gone.
		Tap(0f, 0f);
		Frames(3);
		Assert.NotEqual(0f, slider.transform.position.magnitude, 3);
		EngineHost.RunSeconds(0.3f);
		Near(Vector3.zero, slider.transform.position);
		Assert.Null(slider.GetComponent<MoveOnSinus>());
		// A drag 2 units down clamps to minPosition with value -1. It stays there at 0.5 s, before
		// the 1 s backToZeroDelay runs out, and is back at 0 by 2 s.
		Drag(Vector2.zero, new Vector2(0f, -2f));
		Assert.Equal(-1f, slider.currentValue);
		EngineHost.RunSeconds(0.5f);
		Near(new Vector3(0f, -1f, 0f), slider.transform.position);
		EngineHost.RunSeconds(1.5f);
		Assert.Equal(0f, slider.currentValue);
		Near(Vector3.zero, slider.transform.position);
	}

	[Fact]
	public void DraggedKnobTurnsWithinItsLimits()
	{
		// The pointer starts at x 5. The value goes 0.5 to 1 (x 5.5), then 1 to 0 (x 4.5), so
		// ChangePositionX gets the change, not the value.
		var pointer = Make<TransformExposer>("Pointer", 5f, 0f);
		float sent = 0f;
		var knob = Make<TriggerRotate>("Knob", set: k => {
			k.sendValueChange = true;
			k.OnRotationChange.AddListener(pointer.ChangePositionX);
			k.OnRotationChange.AddListener(v => sent += v);
		});
		Frames(1);
		Assert.Equal(0.5f, knob.currentValue);
		// A quarter circle from 0° to 90° takes the value from 0.5 to 1, and the knob's right axis
		// ends at 45°. The sent deltas sum to 0.5.
		Drag(new Vector2(0.4f, 0f), new Vector2(0f, 0.4f));
		Assert.Equal(1f, knob.currentValue, 4);
		Near(new Vector3(0.7071f, 0.7071f), knob.transform.rotation * Vector3.right);
		Assert.Equal(0.5f, sent, 4);
		Assert.Equal(5.5f, pointer.transform.position.x, 4);
		Drag(new Vector2(0f, 0.4f), new Vector2(0f, -0.4f), 60);
		Assert.Equal(0f, knob.currentValue, 4);
		Assert.Equal(4.5f, pointer.transform.position.x, 4);
	}

	// Press on the knob's rim at angle from (degrees), go round to angle to, release.
	static void Turn(float from, float to)
	{
		// A point on the knob's rim, radius 0.4 around the origin where the knob sits.
		Vector2 At(float a) => new Vector2(0.4f * Mathf.Cos(a * Mathf.Deg2Rad), 0.4f * Mathf.Sin(a * Mathf.Deg2Rad));
		Press(At(from));
		for (int i = 1; i <= 20; i++) {
			// Each step moves along the arc, not the chord, so a 200° sweep never passes through
			// the knob's centre.
			EngineHost.mousePosition = Camera.main.WorldToScreenPoint(At(Mathf.Lerp(from, to, i / 20f)));
			EngineHost.Step();
		}
		Release();
	}

	[Fact]
	public void FullTurnKnobStaysAtItsEndWhenTurnedPastIt()
	{
		// With maxAngles 360 the traced values are 0 at 0°, 0.5 facing up and 1 facing -x. Turning
		// to 200° stays at 1.
		var knob = Make<TriggerRotate>("Knob", set: k => k.maxAngles = 360);
		Frames(1);
		Assert.Equal(0f, knob.currentValue, 4);
		Turn(0f, 200f);
		Assert.Equal(1f, knob.currentValue, 4);
		Near(new Vector3(-1f, 0f, 0f), knob.transform.rotation * Vector3.right);
		Turn(180f, 90f);
		Assert.Equal(0.5f, knob.currentValue, 4);
		Near(Vector3.up, knob.transform.rotation * Vector3.right);
	}

	[Fact]
	public void KnobWhoseRangeIsTurnedFromItsSpriteStillTurns()
	{
		// Shifting the range by maxAnglesBase 90 makes the knob start at value 1; turning from
		// -45° to -90° gives 0.5, pointing down.
		var knob = Make<TriggerRotate>("Knob", set: k => k.maxAnglesBase = 90f);
		Frames(1);
		Assert.Equal(1f, knob.currentValue, 4);
		Turn(-45f, -90f);
		Assert.Equal(0.5f, knob.currentValue, 4);
		Near(-Vector3.up, knob.transform.rotation * Vector3.right);
	}

	[Fact]
	public void HeldButtonSlidesHandleWithInertia()
	{
		// The asserted position is 5 + 2 × value, so the handle runs from x 5 to x 7.
		var handle = Make<SlideManual>("Handle", 5f, 0f, h => h.point1Green = new Vector2(2f, 0f));
		Make<TriggerButton>("Button", set: b => {
			b.triggerWhileHolding = true;
			b.OnButtonPress.AddListener(() => handle.ChangeValue(1f));
		});
		Press(Vector2.zero);
		EngineHost.RunSeconds(1f);
		Release();
		float held = handle.currentValue;
		// After 1 s of holding the value is about 0.5. It then keeps drifting 0.05–0.1 further in
		// the second after release.
		Assert.InRange(held, 0.49f, 0.52f);
		EngineHost.RunSeconds(1f);
		Assert.InRange(handle.currentValue, held + 0.05f, held + 0.1f);
		Assert.Equal(5f + 2f * handle.currentValue, handle.transform.position.x, 4);
		Press(Vector2.zero);
		// Two more held seconds saturate the handle at value 1, x 7.
		EngineHost.RunSeconds(2f);
		Release();
		Assert.Equal(1f, handle.currentValue);
		Assert.Equal(7f, handle.transform.position.x, 4);
	}
}
