/*
 * Fires the event toys with taps and timed runs: buttons and script events, tap sequences,
 * value-range requirements, a value collector feeding a two-range trigger, a delayed event and
 * timers. Ev wraps a shared list in a UnityEvent that appends its name, so the asserts check the
 * order and count of firings.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class EventToyTests : Kit
{
	static UnityEvent Ev(List<string> got, string name)
	{
		UnityEvent e = new UnityEvent();
		e.AddListener(() => got.Add(name));
		return e;
	}

	[Fact]
	public void TappedButtonAndScriptEventsFire()
	{
		var got = new List<string>();
		Make<TriggerButton>("Button", 0f, 0f, b => b.OnButtonPress.AddListener(() => got.Add("press")));
		Make<TriggerScriptEvents>("Lever", 2f, 0f, t => {
			t.onTriggerDown = Ev(got, "down");
			t.onTriggerUp = Ev(got, "up");
			t.onTriggerQuickTap = Ev(got, "tap");
		});
		// The two lever taps give one down, one up and two quick taps in all. The tap at (4, 0)
		// hits nothing and adds no entry.
		Tap(0f, 0f);
		Tap(2f, 0f);
		Tap(2f, 0f);
		Tap(4f, 0f);
		Assert.Equal(new[] { "press", "down", "up", "tap", "tap" }, got);
	}

	[Fact]
	public void SequencesCountTapsAndLoop()
	{
		var once = new List<string>();
		var loop = new List<string>();
		var kids = new List<string>();
		Make<TriggerSequence>("Once", 0f, 0f, s => { s.eventSequence = new[] { Ev(once, "a"), Ev(once, "b") }; s.tapsBeforeStart = 2; });
		Make<TriggerSequence>("Loop", 2f, 0f, s => { s.eventSequence = new[] { Ev(loop, "a"), Ev(loop, "b") }; s.tapsBeforeStart = 2; s.loop = true; });
		var children = Make<TriggerChildrenAsSequence>("Children", 4f, 0f, s => {
			foreach (string n in new[] { "a", "b" })
				Child(s.transform, n).AddComponent<TriggerScriptEventsQuickTap>().onTriggerQuickTap = Ev(kids, n);
			s.onSequenceEnd = Ev(kids, "end");
		});
		// Five rounds of taps: Once stops after its two events, Loop wraps round to give a, b, a,
		// b, a, and the children fire in turn and then "end" once.
		for (int i = 0; i < 5; i++) {
			Tap(0f, 0f);
			Tap(2f, 0f);
			Tap(4f, 0f);
			// After one round, one child of two has fired, so the sequence value is 0.5.
			if (i == 0) Assert.Equal(0.5f, children.currentValue);
		}
		Assert.Equal(new[] { "a", "b" }, once);
		Assert.Equal(new[] { "a", "b", "a", "b", "a" }, loop);
		Assert.Equal(new[] { "a", "b", "end" }, kids);
		Assert.Equal(1f, children.currentValue);
	}

	[Fact]
	public void RequirementsPassTapsOnlyInRange()
	{
		var value = Make<ValueBehaviour>("Value", 5f, 5f);
		int taps = 0;
		InteractionRequirementDual req = null;
		Make<TriggerScriptEventsQuickTap>("Door", 0f, 0f, t => {
			t.onTriggerQuickTap.AddListener(() => taps++);
			req = t.gameObject.AddComponent<InteractionRequirementDual>();
			req.valueBehaviour = value;
		});
		// Sets the value, taps the door and reports whether the tap passed the requirement.
		bool Opens(float v)
		{
			value.currentValue = v;
			int before = taps;
			Tap(0f, 0f);
			return taps > before;
		}
		// Inside mode passes |v| from 0.7 to 1 and blocks 0.69 and 0. Outside mode passes 0 and
		// ±0.7 but blocks ±0.8, so 0.7 passes in both modes.
		Assert.Equal(new[] { true, true, true, true, false, false }, new[] { 0.7f, 1f, -0.7f, -1f, 0.69f, 0f }.Select(Opens));
		req.valueMustBeInside = false;
		Assert.Equal(new[] { true, true, true, false, false }, new[] { 0f, 0.7f, -0.7f, 0.8f, -0.8f }.Select(Opens));
	}

	[Fact]
	public void CollectedValueTriggersOnceInEitherRange()
	{
		var a = Make<ValueBehaviour>("A");
		var b = Make<ValueBehaviour>("B");
		int fired = 0;
		var trigger = Make<CurrentValueTriggerDual>("Trigger", set: t => t.onTrigger.AddListener(() => fired++));
		var sum = Make<ValueCollector>("Sum", set: c => {
			c.valueBehaviours = new[] { a, b };
			c.onValueChange.AddListener(trigger.SetCurrentValue);
		});
		a.currentValue = 1f;
		b.currentValue = 0.4f;
		sum.UpdateCurrentValue();
		// The collector averages its inputs: (1 + 0.4) / 2 = 0.7, which is outside the trigger's
		// ranges. With b at 3 the result clamps to 1.
		Assert.Equal(0.7f, sum.currentValue, 4);
		Assert.Equal(0, fired);
		b.currentValue = 3f;
		sum.UpdateCurrentValue();
		sum.UpdateCurrentValue();
		Assert.Equal(1f, sum.currentValue);
		// Two updates at 1 still fire only once, until ResetTriggered. After that, -0.8 in the
		// negative range fires again.
		Assert.Equal(1, fired);
		trigger.ResetTriggered();
		trigger.SetCurrentValue(-0.8f);
		Assert.Equal(2, fired);
	}

	[Fact]
	public void DelayedEventFiresAfterItsDelayOnce()
	{
		int fired = 0;
		Make<TriggerDelayedScriptEvent>("Bell", set: t => { t.triggerOnce = true; t.scriptEvent.AddListener(() => fired++); });
		EngineHost.RunSeconds(1f);
		Tap(0f, 0f);
		// The event fires between 0.9 and 1.1 s after the tap; with triggerOnce, a second tap adds
		// nothing.
		EngineHost.RunSeconds(0.9f);
		Assert.Equal(0, fired);
		EngineHost.RunSeconds(0.2f);
		Assert.Equal(1, fired);
		Tap(0f, 0f);
		EngineHost.RunSeconds(1.5f);
		Assert.Equal(1, fired);
	}

	[Fact]
	public void TimerEndsOnceOrRepeatsUntilStopped()
	{
		int ends = 0, repeats = 0;
		var once = Make<Timer>("Once", set: t => { t.isRunning = true; t.onTimerEnd.AddListener(() => ends++); });
		var rep = Make<Timer>("Repeat", set: t => { t.repeat = true; t.defaultTime = 0.5f; t.onTimerEnd.AddListener(() => repeats++); });
		Frames(1);
		// Starting the repeat timer twice still gives only two ends of 0.5 s in 1.1 s.
		rep.StartTimer();
		rep.StartTimer();
		EngineHost.RunSeconds(1.1f);
		Assert.Equal(1, ends);
		Assert.Equal(2, repeats);
		// The explicit 2 s replaces the default time: no end at 1.9 s, one by 2.1 s.
		once.StartTimer(2f);
		EngineHost.RunSeconds(1.9f);
		Assert.Equal(1, ends);
		EngineHost.RunSeconds(0.2f);
		Assert.Equal(2, ends);
		int before = repeats;
		// After StopTimer(true) exactly one more end arrives within the second; a timer still
		// repeating every 0.5 s would add two.
		rep.StopTimer(true);
		EngineHost.RunSeconds(1f);
		Assert.Equal(before + 1, repeats);
	}
}
