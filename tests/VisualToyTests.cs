/*
 * Tests toy components that react to taps or calls: toggled objects and children, sprite swaps and
 * sprite animation, animator states, an animation curve, character poses, and effects such as
 * wiggles, sort order, delayed destroy, particles and visibility. Each test builds objects with
 * Make, Child, Sr or Spr at world positions, taps those positions and checks the resulting state.
 * Many components expose currentValue, which the tests read as 1 for on and 0 for off.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class VisualToyTests : Kit
{
	/// <summary>
	/// Reads the current state of base layer 0 on the component's own Animator.
	/// </summary>
	static bool IsState(Component c, string state) => c.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);

	[Fact]
	public void TappedSwitchShowsAndHidesItsObjects()
	{
		GameObject light = Child(null, "Light");
		var sw = Make<TriggerToggleActive>("Switch", set: t => t.objectsToToggle = new[] { light });
		// The switch is expected to hide its objects as soon as it is set up.
		Assert.False(light.activeSelf);
		Tap(0f, 0f);
		Assert.True(light.activeSelf);
		Assert.Equal(1f, sw.currentValue);
		Tap(0f, 0f);
		Assert.False(light.activeSelf);
		Assert.Equal(0f, sw.currentValue);
	}

	[Fact]
	public void ChildTogglesCycleAndDoorsCloseByThemselves()
	{
		GameObject open = Child(null, "Open");
		// With the minimum and maximum equal, the door closes itself after exactly 1 s. The test
		// expects it still open after two quick taps.
		var door = Make<TriggerToggleActiveAutoBack>("Door", 0f, 0f, t => { t.objectsToToggle = new[] { open }; t.minAutoBackTime = t.maxAutoBackTime = 1f; });
		var row = Make<TriggerToggleChildrenActive>("Row", 2f, 0f, t => {
			// The row starts showing only its first child. Each tap moves to the next one and
			// wraps: b, c, then a.
			t.oneByOne = t.keepFirstEnabled = true;
			foreach (string n in new[] { "a", "b", "c" }) Child(t.transform, n);
		});
		var lamps = Make<ToggleChildren>("Lamps", 4f, 0f, t => Child(t.transform, "Lamp"));
		var sign = Make<DisableAfterAwake>("Sign", 6f, 0f);
		// Concatenates the names of the active children in order, for example "a".
		string Shown() => string.Concat(Enumerable.Range(0, 3).Select(i => row.transform.GetChild(i)).Where(c => c.gameObject.activeSelf).Select(c => c.name));
		Frames(1);
		Assert.Equal("a", Shown());
		Assert.False(lamps.transform.GetChild(0).gameObject.activeSelf);
		// After one frame the lamp child is hidden and the DisableAfterAwake object has
		// deactivated itself.
		Assert.False(sign.gameObject.activeSelf);
		Tap(0f, 0f);
		Tap(0f, 0f);
		Assert.True(open.activeSelf);
		var seen = new List<string>();
		for (int i = 0; i < 3; i++) {
			Tap(2f, 0f);
			seen.Add(Shown());
		}
		Assert.Equal(new[] { "b", "c", "a" }, seen);
		lamps.EnableChildren();
		sign.ToggleActive();
		Assert.True(lamps.transform.GetChild(0).gameObject.activeSelf);
		Assert.Equal(1f, lamps.currentValue);
		Assert.True(sign.gameObject.activeSelf);
		EngineHost.RunSeconds(1.1f);
		Assert.False(open.activeSelf);
		Assert.Equal(0f, door.currentValue);
	}

	[Fact]
	public void SpriteSwapsStepToTheirEnd()
	{
		Sprite[] frames = { Spr("f0"), Spr("f1"), Spr("f2") };
		int ends = 0, loopEnds = 0;
		var swap = Make<TriggerSpriteSwap>("Swap", 0f, 0f, t => {
			t.gameObject.AddComponent<SpriteRenderer>().sprite = frames[0];
			t.sprites = (Sprite[])frames.Clone();
			t.loop = false;
			t.onEnd.AddListener(() => ends++);
		});
		var looped = Make<TriggerSpriteSwap>("Looped", 2f, 0f, t => {
			t.gameObject.AddComponent<SpriteRenderer>().sprite = frames[0];
			t.sprites = (Sprite[])frames.Clone();
			t.onEnd.AddListener(() => loopEnds++);
		});
		var shown = new List<string>();
		for (int i = 0; i < 3; i++) {
			Tap(0f, 0f);
			Tap(2f, 0f);
			shown.Add(swap.GetComponent<SpriteRenderer>().sprite.name + looped.GetComponent<SpriteRenderer>().sprite.name);
		}
		// Three taps each give f1, f2, f2 for the non-looping swap, which stops on its last
		// sprite. The looping swap gives f1, f2, f0.
		Assert.Equal(new[] { "f1f1", "f2f2", "f2f0" }, shown);
		Assert.Equal(1, ends);
		// Each swap fires onEnd once: the non-looping one on reaching f2, the looping one on
		// wrapping to f0.
		Assert.Equal(1, loopEnds);
		Assert.Equal(1f, swap.currentValue);

		var fan = Make<SpriteSwapAnimator>("Fan", 4f, 0f, a => {
			a.gameObject.AddComponent<SpriteRenderer>();
			a.frames = frames;
			a.playing = false;
			a.randomTimeOffset = false;
			// At 10 frames per second each sprite shows for 0.1 s, so after 0.15 s the fan is on
			// f1.
			a.framesPerSecond = 10;
		});
		Make<TriggerSpriteSwapAnimator>("FanSwitch", 6f, 0f, t => t.animators = new[] { fan });
		Assert.Equal("f0", fan.GetComponent<SpriteRenderer>().sprite.name);
		Tap(6f, 0f);
		Assert.True(fan.playing);
		EngineHost.RunSeconds(0.15f);
		Assert.Equal("f1", fan.GetComponent<SpriteRenderer>().sprite.name);
		Tap(6f, 0f);
		Assert.False(fan.playing);
		Assert.Equal(0f, fan.currentValue);
		fan.loop = false;
		fan.Play();
		EngineHost.RunSeconds(1f);
		Assert.False(fan.playing);
		// With loop off, one second passes the third frame, and the fan stops on f2.
		Assert.Equal("f2", fan.GetComponent<SpriteRenderer>().sprite.name);
	}

	[Fact]
	public void AnimatorTriggersPlayTheirStates()
	{
		var controller = new RuntimeAnimatorController("Box", new AnimationClip("Open", 1f), new AnimationClip("Shut", 1f));
		GameObject lid = Child(null, "Lid");
		lid.AddComponent<Animator>().runtimeAnimatorController = controller;
		// The lid starts inactive. Tapping the box is expected to activate it and play Open.
		lid.SetActive(false);
		var box = Make<TriggerAnimator>("Box", set: t => {
			t.animator = lid.GetComponent<Animator>();
			t.animationStateToPlay = "Open";
			t.playOnce = false;
			t.disableAnimatorOnStop = true;
		});
		var sign = Make<PlayAnimatorState>("Sign", 3f, 0f, p => {
			p.gameObject.AddComponent<Animator>().runtimeAnimatorController = controller;
			p.animationState = "Shut";
		});
		Assert.True(IsState(sign, "Shut"));
		Tap(0f, 0f);
		Assert.True(lid.activeSelf);
		Assert.True(IsState(lid.transform, "Open"));
		Assert.Equal(1f, box.currentValue);
		EngineHost.RunSeconds(1.1f);
		Assert.False(lid.activeSelf);
		// After the one-second Open clip the lid is inactive again and the trigger reports 0,
		// because disableAnimatorOnStop is set.
		Assert.Equal(0f, box.currentValue);
		Tap(0f, 0f);
		// With playOnce false, a second tap plays the lid again.
		Assert.True(lid.activeSelf);
	}

	[Fact]
	public void AnimationCurveRunsForwardThenBack()
	{
		var values = new List<float>();
		int forward = 0, back = 0;
		Make<TriggerAnimationCurve>("Crank", set: t => {
			t.sendValue.AddListener(values.Add);
			t.onForwardEnd.AddListener(() => forward++);
			t.onBackwardEnd.AddListener(() => back++);
		});
		Tap(0f, 0f);
		// The second tap in the same frame is expected to leave the curve running forward.
		Tap(0f, 0f);
		EngineHost.RunSeconds(1.1f);
		Assert.Equal(1, forward);
		Assert.Equal(1f, values.Last());
		// The values are sent in rising order only and end at 1.
		Assert.Equal(values.OrderBy(v => v), values);
		Tap(0f, 0f);
		EngineHost.RunSeconds(1.1f);
		Assert.Equal(1, back);
		Assert.Equal(0f, values.Last());

		int wound = 0;
		// With autoAnimateBack set, a single tap runs the spring forward to its end once.
		Make<TriggerAnimationCurve>("Spring", 3f, 0f, t => { t.autoAnimateBack = true; t.onForwardEnd.AddListener(() => wound++); });
		Tap(3f, 0f);
		EngineHost.RunSeconds(1.1f);
		Assert.Equal(1, wound);
	}

	[Fact]
	public void TappedCharacterSwapsPoseAndArmsThenBack()
	{
		Sprite down = Spr("ArmDown"), up = Spr("ArmUp");
		var kid = Make<Character>("Kid", set: k => {
			k.gameObject.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController("Character", new AnimationClip("Idle", 1f), new AnimationClip("Dance", 1f));
			k.armL = Sr("ArmL", -0.2f, 0f, 0, k.transform);
			k.armR = Sr("ArmR", 0.2f, 0f, 0, k.transform);
			k.armL.sprite = k.armR.sprite = down;
			k.hasCustomAnimation = true;
			k.customAnimationName = "Idle";
			var t = k.gameObject.AddComponent<TriggerCharacterAnimation>();
			t.characters = new[] { k };
			t.triggerOnce = false;
			t.cooldown = 1f;
			// One replacement animation is given: Dance with both arms swapped to ArmUp and the
			// arm curve Up. The one-second cooldown limits how soon the pose can change again.
			t.animations = new[] { new TriggerCharacterAnimation.ReplacementAnimation { armCurve = CharacterRandomizer.ArmCurve.Up, replacementArms = new[] { up }, stateName = "Dance" } };
		});
		Assert.True(IsState(kid, "Idle"));
		Tap(0f, 0f);
		Assert.Equal("Dance", kid.currentAnimation);
		Assert.True(IsState(kid, "Dance"));
		Assert.Equal(new[] { up, up }, new[] { kid.armL.sprite, kid.armR.sprite });
		Tap(0f, 0f);
		// A tap inside the cooldown keeps the Dance pose.
		Assert.Equal("Dance", kid.currentAnimation);
		EngineHost.RunSeconds(1f);
		Tap(0f, 0f);
		Assert.True(IsState(kid, "Idle"));
		Assert.Equal(new[] { down, down }, new[] { kid.armL.sprite, kid.armR.sprite });
		// After the cooldown a tap restores Idle, the down arms and the Down arm curve.
		Assert.Equal(CharacterRandomizer.ArmCurve.Down, kid.armCurve);
		kid.PlayAnimation("Fly");
		Assert.Contains(logs, l => l.Contains("no animation called 'Fly'"));
		// An unknown state name logs a message and leaves the current state playing.
		Assert.True(IsState(kid, "Idle"));
	}

	[Fact]
	public void TapEffectsActOnceOrComeToRest()
	{
		var sign = Make<TriggerWiggle>("Sign", 0f, 0f);
		var pot = Make<TriggerWiggle>("Pot", 2f, 0f, w => w.wiggleType = TriggerWiggle.WiggleType.Directional);
		SpriteRenderer front = Sr("Front", 9f, 9f, 5);
		Make<TriggerSetSortOrder>("Flap", 4f, 0f, s => {
			s.gameObject.AddComponent<SpriteRenderer>().sortingOrder = 10;
			s.renderersToSort = new[] { front };
			s.push = true;
		});
		GameObject vase = Child(null, "Vase");
		Make<TriggerDestroy>("Shelf", -2f, 0f, d => { d.objectToDestroy = vase; d.delayed = true; d.delayTime = 0.5f; });
		GameObject puff = Child(null, "Puff");
		puff.SetActive(false);
		Make<TriggerSpawnParticle>("Chimney", -4f, 0f, p => { p.objectToSpawn = puff; p.cooldown = 1f; p.lifetime = 0.5f; });
		GameObject[] Puffs() => EngineHost.AllGameObjects().Where(g => g.name == "Puff(Clone)").ToArray();

		EngineHost.RunSeconds(1f);
		// Each tap lands on one toy. The chimney is tapped twice, but its one-second cooldown
		// allows only one puff.
		foreach (float x in new[] { 0f, 2f, 4f, -2f, -4f, -4f }) Tap(x, 0f);
		Frames(5);
		Assert.NotEqual(0f, (sign.transform.rotation * Vector3.right).y, 3);
		Assert.NotEqual(2f, pot.transform.position.x, 3);
		// Pushing puts the front renderer one above the flap's own order 10.
		Assert.Equal(11, front.sortingOrder);
		// The destroy is delayed 0.5 s, so the vase still exists five frames later.
		Assert.True(vase);
		Near(new Vector3(-4f, 0f, 0f), Assert.Single(Puffs()).transform.position);
		EngineHost.RunSeconds(0.6f);
		Near(Vector3.right, sign.transform.rotation * Vector3.right);
		Near(new Vector3(2f, 0f, 0f), pot.transform.position);
		// After 0.6 s the sign is back at rest and the rotating component it used is removed.
		Assert.Null(sign.GetComponent<Rotator>());
		Assert.False(vase);
		// Each spawned clone lives 0.5 s, so none are left after 0.6 s.
		Assert.Empty(Puffs());
	}

	[Fact]
	public void HiddenThingAnswersOnlyWhenUncovered()
	{
		int found = 0;
		SpriteRenderer curtain = Sr("Curtain", 0.2f, 0f, 5);
		Make<TriggerScriptEventsQuickTap>("Mouse", set: t => {
			t.onTriggerQuickTap.AddListener(() => found++);
			var seen = t.gameObject.AddComponent<VisibilityCheck>();
			seen.renderersToCheck = new[] { curtain };
			// The mouse's visibility feeds the InteractionRequirement, so a tap counts only when
			// the mouse is uncovered.
			t.gameObject.AddComponent<InteractionRequirement>().valueBehaviour = seen;
		});
		Tap(0f, 0f);
		// The curtain at x 0.2 with order 5 covers the mouse at the origin, so the tap is ignored.
		Assert.Equal(0, found);
		curtain.gameObject.SetActive(false);
		Tap(0f, 0f);
		Assert.Equal(1, found);
	}

	[Fact]
	public void HiddenThingChecksTheBoxItDraws_NotItsPivot()
	{
		SpriteRenderer curtain = Sr("Curtain", 0f, 0f, 5);
		var seen = Make<VisibilityCheck>("Mouse", set: v => {
			// The checked box is 0.05 wide and centred two units right of the pivot, so only that
			// spot decides visibility.
			v.localBounds = new Bounds(new Vector3(2f, 0f, 0f), Vector3.one * .05f);
			v.renderersToCheck = new[] { curtain };
		});
		Assert.Equal(1f, seen.GetCurrentValue());
		curtain.transform.position = new Vector3(2f, 0f, 0f);
		// Moving the curtain onto the box at x 2 drops the value from 1 to 0.
		Assert.Equal(0f, seen.GetCurrentValue());
	}
}
