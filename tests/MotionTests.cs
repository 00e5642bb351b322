/*
 * Drives motion, sorting, matching and panel components through the kit's engine host. Each test
 * sets a component's fields before it wakes, then steps frames or seconds and checks positions,
 * rotations, scales, sort orders and event counts at chosen moments. Each test builds its own
 * objects on the kit's reset engine, so no test depends on another.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MotionTests : Kit
{
	[Fact]
	public void AmbientMoversBobAndTravelThenComeBack()
	{
		// Random offset is off so the timing is exact: after a quarter second the bird is half a
		// unit up, and after a full second it is back at the start.
		var bird = Make<MoveOnSinus>("Bird", set: m => { m.angle = 90f; m.height = 1f; m.loopTime = 1f; m.addRandomOffset = false; });
		int ends = 0, starts = 0;
		// At speed 1 over a distance of 2 the boat is halfway at 1 s (x 1, currentValue 0.5) and
		// at the end by 2.2 s, with onEnd fired. After the 0.5 s wait it has started again by 2.55
		// s, about 0.05 along, with onStart fired.
		var boat = Make<MovementLoop>("Boat", 0f, -2f, m => {
			m.speed = 1f;
			m.travelDistance = 2f;
			m.timeAfterLoop = new Vector2(0.5f, 0.5f);
			m.onEnd.AddListener(() => ends++);
			m.onStart.AddListener(() => starts++);
		});
		EngineHost.RunSeconds(0.25f);
		Near(new Vector3(0f, 0.5f, 0f), bird.transform.position, 0.01f);
		EngineHost.RunSeconds(0.75f);
		Near(Vector3.zero, bird.transform.position, 0.01f);
		Near(new Vector3(1f, -2f, 0f), boat.transform.position, 0.02f);
		Assert.Equal(0.5f, boat.currentValue, 1);
		EngineHost.RunSeconds(1.2f);
		Near(new Vector3(2f, -2f, 0f), boat.transform.position, 0.02f);
		Assert.Equal((1, 0), (ends, starts));
		EngineHost.RunSeconds(0.35f);
		Near(new Vector3(0.05f, -2f, 0f), boat.transform.position, 0.04f);
		Assert.Equal((1, 1), (ends, starts));
	}

	[Fact]
	public void RotatorsStretchersAndShakersCycle()
	{
		var wheel = Make<Rotator>("Wheel", set: r => r.clockwise = false);
		var swing = Make<Rotator>("Swing", 2f, 0f, r => r.sineAngle = 90f);
		var balloon = Make<Stretcher>("Balloon", 4f, 0f, s => s.loopTime = 1f);
		var engine = Make<Shaker>("Engine", 6f, 0f, s => s.shakeIntensity = new Vector2(0.2f, 0.2f));
		Frames(1);
		var shakes = new HashSet<Vector3>();
		// The engine's position is recorded on each of 14 frames; at least two distinct positions
		// show it shook, and each one lies within 0.15 of its base.
		for (int i = 0; i < 14; i++) {
			Frames(1);
			shakes.Add(engine.transform.position);
		}
		// After 15 frames the counterclockwise wheel's right axis points up, the swing's points at
		// 45° with currentValue 0.25, and the balloon is stretched to y 2, back to 1 half a second
		// later.
		Near(new Vector3(0f, 1f), wheel.transform.rotation * Vector3.right, 0.05f);
		Near(new Vector3(0.7071f, 0.7071f), swing.transform.rotation * Vector3.right, 0.05f);
		Assert.Equal(0.25f, swing.currentValue, 2);
		Near(new Vector3(1f, 2f, 1f), balloon.transform.localScale);
		Assert.InRange(shakes.Count, 2, 14);
		Assert.All(shakes, p => Assert.InRange((p - new Vector3(6f, 0f, 0f)).magnitude, 0f, 0.15f));
		EngineHost.RunSeconds(0.5f);
		Assert.Equal(1f, balloon.transform.localScale.y, 1);
	}

	[Fact]
	public void FollowersAndOverridesHoldTheirPlace()
	{
		var leader = Child(null, "Leader", 2f, 0f);
		var lamp = Child(null, "Lamp");
		// With maintainOffset the follower keeps its -2 offset, so when the leader moves to 3, 1
		// it goes to 1, 1 and the lamp following it lands there too; the shadow, without
		// maintainOffset, sits on the leader.
		var follower = Make<PositionFollow>("Follower", set: f => { f.meFollowObject = leader.transform; f.objectToFollowMe = lamp.transform; f.maintainOffset = true; });
		var shadow = Make<PositionFollow>("Shadow", 0f, -1f, f => f.meFollowObject = leader.transform);
		leader.transform.position = new Vector3(3f, 1f, 0f);
		Frames(1);
		Near(new Vector3(1f, 1f, 0f), follower.transform.position);
		Near(new Vector3(1f, 1f, 0f), lamp.transform.position);
		Near(new Vector3(3f, 1f, 0f), shadow.transform.position);

		Transform hat = null;
		// The hat is set up before the dancer wakes; after the dancer turns 30° and the hat is
		// changed, one frame restores the hat's world rotation, its scale of one and its flipX.
		var dancer = Make<OverrideAnimatedTransforms>("Dancer", set: o => {
			hat = Child(o.transform, "Hat", 0f, 1f).transform;
			hat.gameObject.AddComponent<SpriteRenderer>().flipX = true;
			o.transformsToKeepItsRotation = new[] { hat };
		});
		dancer.transform.rotation = Quaternion.AngleAxis(30f, Vector3.forward);
		hat.localScale = new Vector3(2f, 2f, 1f);
		hat.GetComponent<SpriteRenderer>().flipX = false;
		Frames(1);
		Near(Vector3.right, hat.rotation * Vector3.right);
		Assert.Equal(Vector3.one, hat.localScale);
		Assert.True(hat.GetComponent<SpriteRenderer>().flipX);
	}

	[Fact]
	public void MovingSpritesSortByDepthOrAgainstWhatTheyCross()
	{
		// The cart sorts by depth, 50 at y 0 and 150 at y -1. The hider, pushed against the bushes
		// it crosses, gets 19, one below BushA's 20, and Far is ignored. With push off it gets 31,
		// one above BushB's 30.
		var cart = Make<SortWhileMoving>("Cart", set: s => s.gameObject.AddComponent<SpriteRenderer>().sprite = Spr("Cart"));
		SpriteRenderer[] bushes = { Sr("BushA", 5f, 0f, 20), Sr("BushB", 5.5f, 0f, 30), Sr("Far", 9f, 9f, 5) };
		var hider = Make<SortWhileMoving>("Hider", 5f, 0f, s => {
			s.gameObject.AddComponent<SpriteRenderer>().sprite = Spr("Hider");
			s.relativeToRenderers = bushes;
			s.relativePush = true;
		});
		Frames(1);
		Assert.Equal(50, cart.GetComponent<SpriteRenderer>().sortingOrder);
		Assert.Equal(19, hider.GetComponent<SpriteRenderer>().sortingOrder);
		cart.transform.position = new Vector3(0f, -1f, 0f);
		hider.SetRenderers(bushes, false);
		Frames(1);
		Assert.Equal(150, cart.GetComponent<SpriteRenderer>().sortingOrder);
		Assert.Equal(31, hider.GetComponent<SpriteRenderer>().sortingOrder);
	}

	[Fact]
	public void PositionMatchFiresOnceWhenAllArePlaced()
	{
		var a = Child(null, "A");
		var b = Child(null, "B");
		int fired = 0;
		Make<PositionMatchEvent>("Puzzle", set: p => {
			p.transforms.Add(new PositionMatchEvent.Positions { transform = a.transform, matchPosition = new Vector2(1f, 0f) });
			p.transforms.Add(new PositionMatchEvent.Positions { transform = b.transform, matchPosition = new Vector2(2f, 0f) });
			p.onPositionMatch.AddListener(() => fired++);
		});
		// A is held 0.05 from its match point for 40 frames, then both are moved; the event fires
		// between 20 and 40 frames after the second move and not again in the next 100.
		a.transform.position = new Vector3(1.05f, 0f, 0f);
		Frames(40);
		a.transform.position = Vector3.zero;
		b.transform.position = new Vector3(2f, 0f, 0f);
		Frames(20);
		Assert.Equal(0, fired);
		Frames(20);
		Assert.Equal(1, fired);
		Frames(100);
		Assert.Equal(1, fired);
	}

	[Fact]
	public void InterfacePanelSlidesInAndOut()
	{
		var got = new List<string>();
		// The 300-high panel slides relative to the full screen with a margin of 10, so it rests
		// at y -310 with isAtOne set; sliding out returns it to 0, and the events arrive as one,
		// then zero.
		var panel = Make<AnimatableInterfacePanel>("Panel", set: p => {
			p.gameObject.AddComponent<RectTransform>().sizeDelta = new Vector2(400f, 300f);
			p.animateRelativeToFullscreen = true;
			p.fullscreenMargin = 10f;
			p.onPositionAtOne.AddListener(() => got.Add("one"));
			p.onPositionAtZero.AddListener(() => got.Add("zero"));
		});
		RectTransform rt = panel.GetComponent<RectTransform>();
		panel.AnimateIn();
		EngineHost.RunSeconds(0.4f);
		Assert.InRange(rt.anchoredPosition.y, -300f, -10f);
		EngineHost.RunSeconds(0.4f);
		Assert.Equal(new Vector2(0f, -310f), rt.anchoredPosition);
		Assert.True(panel.isAtOne);
		panel.AnimateOut();
		EngineHost.RunSeconds(0.8f);
		Assert.Equal(Vector2.zero, rt.anchoredPosition);
		Assert.Equal(new[] { "one", "zero" }, got);
	}
}
