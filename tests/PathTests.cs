/*
 * Tests of movers that follow line paths: a train on a two-segment track that stops when tapped,
 * walkers that bounce on a lane or switch paths through selectors, and a traffic jam whose cars
 * drive only in turn. Each test builds its objects with Make at world positions, advances the
 * clock with EngineHost.RunSeconds, taps world points and asserts positions, animation names or
 * recorded events. Path and Walker are shared factories. Walkers are given speed 1, so the
 * expected positions follow from elapsed seconds.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class PathTests : Kit
{
	/// <summary>
	/// Both end points are set inside Make's setup callback. V at x 1 with lower (0,0) and higher
	/// (0,2) is expected to run from (1,0) up to (1,2), as the walker test's asserted positions
	/// show.
	/// </summary>
	static LinePath Path(string name, float x, float y, Vector2 lower, Vector2 higher) =>
		Make<LinePath>(name, x, y, p => { p.lowerPoint = lower; p.higherPoint = higher; });

	static T Walker<T>(string name, float x, float y, LinePath path, System.Action<T> set = null) where T : CharacterWalker => Make<T>(name, x, y, w => {
		// The controller holds the five states that currentAnimation is compared against: Idle and
		// the four walk directions, each a one-second clip.
		w.gameObject.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController("Walker",
			new[] { "Idle", "WalkLeft", "WalkRight", "WalkUp", "WalkDown" }.Select(s => new AnimationClip(s, 1f)).ToArray());
		w.path = path;
		w.speed = 1f;
		// The optional setter runs after path and speed are set, so a caller can override them or
		// add fields such as currentSelector.
		set?.Invoke(w);
	});

	[Fact]
	public void TappedTrainStopsAtTheNextStationThenGoesRound()
	{
		var got = new List<string>();
		var track = Make<MultiLinePath>("Track", set: m => m.linePaths = new List<LinePath> {
			Path("East", 0f, 0f, Vector2.zero, new Vector2(2f, 0f)), Path("West", 0f, 0f, new Vector2(-2f, 0f), Vector2.zero) });
		var train = Make<StoppableVehicle>("Train", -2f, 0f, v => {
			v.multiLinePath = track;
			// A foreach variable is fresh in each iteration, so each listener records its own
			// index (station0 or station1) rather than the last one.
			foreach (int i in new[] { 0, 1 }) {
				var e = new StoppableVehicle.PathEvent { pathIndex = i, onEndEvent = new UnityEvent() };
				e.onEndEvent.AddListener(() => got.Add("station" + i));
				v.pathEvents.Add(e);
			}
			v.onStopped.AddListener(() => got.Add("stopped"));
			v.onEndOfAllPaths.AddListener(() => got.Add("round"));
			// The tap calls StopMovingAtEndOfPath rather than stopping at once, so the train runs
			// on to the end of its current segment first.
			v.gameObject.AddComponent<TriggerScriptEventsQuickTap>().onTriggerQuickTap.AddListener(v.StopMovingAtEndOfPath);
		});
		EngineHost.RunSeconds(1f);
		Tap(train.transform.position.x, 0f);
		EngineHost.RunSeconds(3f);
		float stoppedAt = train.transform.position.x;
		// The tap at -1 came mid-segment, so the train is expected to stop near the West segment's
		// end at 0, with up to 0.5 of slack.
		Assert.InRange(stoppedAt, 0f, 0.5f);
		EngineHost.RunSeconds(1.5f);
		Assert.Equal(stoppedAt, train.transform.position.x, 2);
		Assert.Equal(new[] { "station1", "stopped" }, got);
		train.StartMoving();
		EngineHost.RunSeconds(2.5f);
		// After StartMoving the only new entry is "round", and 2.5 seconds later the train is back
		// between -2 and -1.
		Assert.Equal(new[] { "station1", "stopped", "round" }, got);
		Assert.InRange(train.transform.position.x, -2f, -1f);
	}

	[Fact]
	public void WalkersTurnBackOrTakeTheChosenPaths()
	{
		// The stroller has no selector. At one unit per second it is expected to bounce between
		// the lane's ends, going 0, 1, -1, 1, -1 by 7 s. Half a second later it is walking right
		// at -0.5, which is what the last two asserts check.
		var lane = Path("Lane", 0f, -3f, new Vector2(-1f, 0f), new Vector2(1f, 0f));
		var stroller = Walker<CharacterWalker>("Stroller", 0f, -3f, lane);
		LinePath h = Path("H", 0f, 0f, new Vector2(-1f, 0f), new Vector2(1f, 0f));
		LinePath v = Path("V", 1f, 0f, Vector2.zero, new Vector2(0f, 2f));
		LinePath t = Path("T", 0f, 2f, new Vector2(-1f, 0f), new Vector2(1f, 0f));
		var a = Make<LinePathSelector>("A", set: s => s.linePathsInOrder = new[] { h });
		int waits = 0;
		var b = Make<LinePathSelector>("B", set: s => {
			s.linePathsInOrder = new[] { v, t };
			// B runs V and then T as a sequence and waits at T's end. The wait is counted through
			// onWait.
			s.isLinePathSequence = s.waitOnEnd = true;
			s.onWait.AddListener(() => waits++);
		});
		var walker = Walker<CharacterWalkerRedirectable>("Walker", -1f, 0f, h, w => w.currentSelector = a);
		// SetNextSelector is called at once, so when the walker leaves H under A it carries on
		// into V under B.
		Make<LinePathSelectorHelper>("Helper", set: x => { x.currentSelector = a; x.nextSelector = b; x.nextPath = v; }).SetNextSelector();
		// The sign at (-4,4) is tapped later to hand the walker from B back to A on path T, ending
		// the wait.
		Make<TriggerLinePathSelection>("Sign", -4f, 4f, x => { x.currentSelector = b; x.nextSelector = a; x.nextPath = t; });
		Character kid = walker.GetComponent<Character>();
		var seen = new List<string>();
		// Cumulative times are 1, 3, 5 and 6.5 s. At 1 s the walker is mid-H going right. At 3 s
		// it is halfway up V. At 5 s it is at (0,2) on T going left. At 6.5 s it has waited at
		// (-1,2) since 6 s, so it is Idle.
		foreach (float s in new[] { 1f, 2f, 2f, 1.5f }) {
			EngineHost.RunSeconds(s);
			seen.Add(kid.currentAnimation);
		}
		Assert.Equal(new[] { "WalkRight", "WalkUp", "WalkLeft", "Idle" }, seen);
		Near(new Vector3(-1f, 2f, 0f), walker.transform.position, 0.1f);
		Assert.Equal(1, waits);
		Tap(-4f, 4f);
		EngineHost.RunSeconds(1f);
		Assert.Equal("WalkRight", kid.currentAnimation);
		// One second after the tap it has walked one unit right along T from its waiting point.
		Near(new Vector3(0f, 2f, 0f), walker.transform.position, 0.1f);
		Assert.Equal("WalkRight", stroller.GetComponent<Character>().currentAnimation);
		Assert.InRange(stroller.transform.position.x, -1f, 0f);
	}

	[Fact]
	public void JammedCarsDriveOnlyInTurnAndWrapAround()
	{
		Transform car0 = null, car1 = null;
		var jam = Make<TrafficJam>("Jam", set: j => {
			j.redPointInWorldSpace = new Vector2(-3f, 0f);
			j.greenPointInWorldSpace = new Vector2(3f, 0f);
			// Both cars are sprite children of the jam. car0 at 3.2 is already past the green
			// point at 3.
			car0 = Sr("Car0", 3.2f, 0f, 0, j.transform).transform;
			car1 = Sr("Car1", 1.5f, 0f, 0, j.transform).transform;
			foreach (Transform car in new[] { car0, car1 }) {
				Transform c = car;
				c.gameObject.AddComponent<TriggerScriptEventsQuickTap>().onTriggerQuickTap.AddListener(() => j.DriveVehicle(c));
			}
		});
		Tap(1.5f, 0f);
		EngineHost.RunSeconds(1.2f);
		// car1 is not the drivable vehicle yet, so tapping it leaves it exactly where it was.
		Assert.Equal(1.5f, car1.position.x);
		Tap(3.2f, 0f);
		EngineHost.RunSeconds(1.2f);
		// car0 is expected to reappear on the red side, just past -3, then move on about half a
		// unit in the next 1.2 s.
		Assert.InRange(car0.position.x, -2.3f, -2.2f);
		EngineHost.RunSeconds(1.2f);
		Assert.InRange(car0.position.x, -1.8f, -1.7f);
		jam.DriveNextVehicle();
		EngineHost.RunSeconds(1.2f);
		Assert.InRange(car1.position.x, 2f, 2.05f);
		// After car0 and then car1 have driven, the turn index is back at 0 for the two cars.
		Assert.Equal(0, jam.drivableVehicle);
	}
}
