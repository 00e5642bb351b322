// Job 11: taps reaching the objects tapped, and the requirements that let them through (the two
// ranges of InteractionRequirementDual are tested with the event toys).
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class InteractionTests : GameKit
{
	/// <summary>
	/// Counts the clones of the kit's inactive TapSmoke object by the "(Clone)" suffix Unity gives
	/// instantiated copies; a puff marks a tap that hit nothing.
	/// </summary>
	static int Smokes => EngineHost.AllGameObjects().Count(g => g.name == "TapSmoke(Clone)");

	[Fact]
	public void ATapReachesTheTappedTrigger_ATapOnNothingPuffs_TheInterfaceKeepsTaps()
	{
		Sounds("Tap1", "Tap2");
		int down = 0, up = 0, quick = 0;
		// With both once flags off, every press and release fires its event, so the counters can
		// climb past one.
		Make<TriggerScriptEvents>("Lever", 2f, 0f, t => {
			t.invokeDownOnce = t.invokeUpOnce = false;
			t.onTriggerDown.AddListener(() => down++);
			t.onTriggerUp.AddListener(() => up++);
			t.onTriggerQuickTap.AddListener(() => quick++);
		});
		// Press plus Release is one frame each, so it counts as quick: down, up and quick each
		// fire once, and a tap on a trigger plays no tap sound and leaves no puff.
		Tap(2f, 0f);
		Assert.Equal((1, 1, 1), (down, up, quick));
		Assert.Empty(Playing());
		Assert.Equal(0, Smokes);

		Press(new Vector2(2f, 0f));	// held past a quick tap
		// Half a second held makes the release count only as down and up, so quick stays at 1.
		EngineHost.RunSeconds(0.5f);
		Release();
		Assert.Equal((2, 2, 1), (down, up, quick));

		// Nothing lies at x -3, so one of the Sounds clips plays and one puff appears at the
		// tapped world point.
		Tap(-3f, 0f);
		Assert.Contains(Playing(), n => n.StartsWith("Tap"));
		Assert.Equal(1, Smokes);
		Assert.Equal(new Vector3(-3f, 0f, 0f), EngineHost.AllGameObjects().Last(g => g.name == "TapSmoke(Clone)").transform.position);

		// a panel over the lever
		new GameObject("EventSystem").AddComponent<EventSystem>();
		RectTransform canvas = Make<Canvas>("Canvas", 960f, 540f).GetComponent<RectTransform>();
		canvas.sizeDelta = new Vector2(1920f, 1080f);
		Make<Image>("Panel", parent: canvas).rectTransform.sizeDelta = new Vector2(600f, 600f);
		// Both taps land on the panel: the lever counts stay at 2, 2, 1 and no new puff appears,
		// so the interface takes taps before triggers and before the empty-tap puff.
		Tap(2f, 0f);
		Tap(-1f, 0f);
		Assert.Equal((2, 2, 1), (down, up, quick));
		Assert.Equal(1, Smokes);
	}

	[Fact]
	public void ALevelsPuffGoesOncePlayed()
	{
		Boot();
		Go("JungleTutorial");
		// An empty spot in the tutorial gives one puff, and a second later it is gone.
		Tap(0f, -1f);
		Assert.Equal(1, Smokes);
		EngineHost.RunSeconds(1f);
		Assert.Equal(0, Smokes);
	}

	[Fact]
	public void ATriggerTakesTapsOnlyWhileItsRequirementIsMet_AtPressAndRelease()
	{
		ValueBehaviour lamp = Make<ValueBehaviour>("Lamp");
		int quick = 0;
		TriggerScriptEventsQuickTap door = Make<TriggerScriptEventsQuickTap>("Door", 2f, 0f, t => t.onTriggerQuickTap.AddListener(() => quick++));
		// The requirement reads the lamp's currentValue; the frame lets it start before the first
		// tap.
		door.gameObject.AddComponent<InteractionRequirement>().valueBehaviour = lamp;
		Frames(1);
		lamp.currentValue = 0.7f;
		// At 0.7 the tap counts and at 0.5 it is blocked, so quick ends at 1.
		Tap(2f, 0f);
		lamp.currentValue = 0.5f;
		Tap(2f, 0f);
		Assert.Equal(1, quick);
		lamp.currentValue = 1f;
		Press(new Vector2(2f, 0f));
		lamp.currentValue = 0f;	// no longer met when released
		Release();
		Assert.Equal(1, quick);
		// Each of the two blocked taps left a puff, as a tap on empty ground does; the tap let
		// through left none.
		Assert.Equal(2, Smokes);
	}
}
