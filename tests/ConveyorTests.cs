/*
 * Drives conveyor pieces through the engine host and checks where each load ends up: belts carry
 * their load list toward an end and hand it to the object set there, and the other pieces take a
 * load through Attach and pass it on, hold it or hide it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ConveyorTests : Kit
{
	static Transform Crate(string name, float x = 0f, float y = 0f) => Sr(name, x, y, 0).transform;

	static ConveyorBelt Belt(string name, float x, float y, System.Action<ConveyorBelt> set = null) => Make<ConveyorBelt>(name, x, y, b => {
		b.automatic = false;
		b.greenPoint = new Vector2(2f, 0f);
		set?.Invoke(b);
	});

	/// <summary>
	/// Counts only instantiated copies, whose names get "(Clone)"; the template named Crate is not
	/// counted.
	/// </summary>
	static int Crates() => EngineHost.AllGameObjects().Count(g => g.name == "Crate(Clone)");

	[Fact]
	public void CreatedLoadRidesTheBeltToTheDestroyer()
	{
		Transform prefabs = Child(null, "Prefabs").transform;
		prefabs.gameObject.SetActive(false);
		Transform crate = Crate("Crate");
		crate.SetParent(prefabs, false);
		var destroyer = Make<Destroyer>("Destroyer", 3f, 0f);
		var belt = Make<ConveyorBelt>("Belt", set: b => { b.speed = 1f; b.greenPoint = new Vector2(2f, 0f); b.nextObjectAfterGreenPoint = destroyer.gameObject; });
		Creator creator = null;
		Make<TriggerScriptEventsQuickTap>("Machine", -2f, 0f, t => {
			creator = t.gameObject.AddComponent<Creator>();
			creator.objectToCreate = crate.gameObject;
			creator.createPosition = new Vector2(2f, 0f);
			creator.objectToAttachTo = belt.gameObject;
			creator.maxObjectCount = 1;
			t.onTriggerQuickTap.AddListener(creator.CreateObject);
		});
		destroyer.creatorToNotify = creator;
		EngineHost.RunSeconds(1f);
		Tap(-2f, 0f);
		EngineHost.RunSeconds(1.1f);
		// The second tap, 1.1 s after the first, makes nothing: maxObjectCount 1 is reached while
		// the first crate rides the belt.
		Tap(-2f, 0f);
		Assert.Equal(1, Crates());
		Transform load = Assert.Single(belt.load);
		Assert.InRange(load.position.x, 0.9f, 1.2f);
		// In one more second the crate reaches the destroyer, which removes it and tells the
		// creator, so a new tap creates again.
		EngineHost.RunSeconds(1f);
		Assert.Equal(0, Crates());
		Assert.Empty(belt.load);
		Tap(-2f, 0f);
		Assert.Equal(1, Crates());
	}

	[Fact]
	public void BeltEndsHoldOrHandOnBothWays()
	{
		Transform moving = Crate("Moving"), parked = Crate("Parked", 1f, 0f);
		parked.gameObject.SetActive(false);
		var flipper = Make<FlipSpriteOnAttach>("Flipper", -3f, 0f);
		var belt = Belt("Belt", 0f, 0f, b => {
			b.automatic = true;
			b.speed = 1f;
			b.nextObjectAfterRedPoint = flipper.gameObject;
			b.gameObject.AddComponent<SpriteRenderer>().sprite = Spr("Belt", 300, 100);
			b.GetComponent<SpriteRenderer>().sortingOrder = 5;
			b.load.Add(moving);
			b.load.Add(parked);
		});
		// After 3 s at speed 1 the crate sits just short of the green point at x=2, with nothing
		// set after that end; the inactive parked crate stays at x=1.
		EngineHost.RunSeconds(3f);
		Assert.InRange(moving.position.x, 1.97f, 1.999f);
		// A load is drawn one above the belt: order 5 gives 6.
		Assert.Equal(6, moving.GetComponent<SpriteRenderer>().sortingOrder);
		Assert.Equal(new[] { moving, parked }, belt.load);
		Assert.Equal(1f, parked.position.x);
		// Reversed, the crate runs back to the red end near x=0 and is handed to the flipper,
		// leaving the load list with its sprite flipped.
		belt.ToggleSpeed();
		EngineHost.RunSeconds(3f);
		Assert.InRange(moving.position.x, 0.001f, 0.03f);
		Assert.Equal(new[] { parked }, belt.load);
		Assert.True(moving.GetComponent<SpriteRenderer>().flipX);
	}

	[Fact]
	public void ModulesRouteTheLoad()
	{
		var beltA = Belt("BeltA", 0f, 3f);
		var beltB = Belt("BeltB", 0f, -3f);
		var gate = Child(null, "Gate");
		Transform key = Crate("Key");
		var matcher = Make<MatchOrAttach>("Matcher", set: m => { m.match = key; m.toggleActiveOnMatch = new[] { gate }; m.nextObjectToAttachTo = beltB.gameObject; });
		var teleporter = Make<Teleporter>("Teleporter", 5f, 0f, t => { t.teleportAfterRandomDelay = false; t.positionToTeleportTo = new Vector2(1f, 1f); t.nextObjectToAttachTo = matcher.gameObject; });
		Sprite up = Spr("Up"), right = Spr("Right");
		var redirector = Make<Redirector>("Redirector", set: r => {
			r.arrowRenderer = r.gameObject.AddComponent<SpriteRenderer>();
			r.directions = new[] { new Redirector.Direction { arrow = up, attachingObject = beltA.gameObject }, new Redirector.Direction { arrow = right, attachingObject = teleporter.gameObject } };
		});
		Assert.Equal(up, redirector.arrowRenderer.sprite);
		Transform first = Crate("First"), second = Crate("Second");
		// The redirector starts on its first direction (up, belt A); after the toggle, load goes
		// right to the teleporter.
		redirector.gameObject.SendMessage("Attach", first);
		redirector.ToggleDirection();
		redirector.gameObject.SendMessage("Attach", second);
		redirector.gameObject.SendMessage("Attach", key);
		Assert.Equal(right, redirector.arrowRenderer.sprite);
		Assert.Equal(new[] { first }, beltA.load);
		Assert.Equal(new[] { second }, beltB.load);
		// The teleporter at (5, 0) sends its load to (1, 1) from itself, giving (6, 1), then to
		// the matcher, which puts it on belt B.
		Near(new Vector3(6f, 1f, 0f), second.position);
		// The key matches, so the gate is toggled off and the key goes onto no belt.
		Assert.False(gate.activeSelf);
		redirector.ToggleDirection();
		Assert.Equal(up, redirector.arrowRenderer.sprite);

		var random = Make<RandomAttach>("Random", set: r => r.objectsToAttachTo = new[] { beltA.gameObject, beltB.gameObject });
		for (int i = 0; i < 20; i++) random.Attach(Crate("Box" + i));
		// The 20 boxes plus first and second make 22, shared between both belts.
		Assert.Equal(22, beltA.load.Count + beltB.load.Count);
		Assert.True(beltA.load.Count > 1 && beltB.load.Count > 1);
		var flipper = Make<FlipSpriteOnAttach>("Flipper");
		flipper.Attach(first);
		flipper.Attach(second);
		flipper.Attach(second);
		// Each attach toggles flipX: first once gives true, second twice gives false.
		Assert.Equal((true, false), (first.GetComponent<SpriteRenderer>().flipX, second.GetComponent<SpriteRenderer>().flipX));
	}

	[Fact]
	public void LiftCarriesOneLoadAtATime()
	{
		var belt = Belt("Top", 0f, 2f);
		var lift = Make<QueuedAttach>("Lift", set: q => {
			q.gameObject.AddComponent<SpriteRenderer>().sortingOrder = 7;
			q.greenDropLocation = new Vector2(0f, 2f);
			q.nextPickupObject = belt.gameObject;
			var loop = q.gameObject.AddComponent<MovementLoop>();
			loop.direction = 90f;
			loop.speed = 2f;
			loop.travelDistance = 2.5f;
		});
		Transform a = Crate("A"), b = Crate("B");
		lift.Attach(a);
		lift.Attach(b);
		// Attaching a again while it is carried adds nothing, so b is the only one waiting; a
		// draws one above the lift, 7 giving 8.
		lift.Attach(a);
		Frames(1);
		Assert.Equal(lift.transform, a.parent);
		Assert.Equal(8, a.GetComponent<SpriteRenderer>().sortingOrder);
		Assert.Equal(new[] { b }, lift.waitingLoad);
		// At speed 2 the lift covers the 2 units to the drop point at y=2 in about 1 s, when a
		// goes onto the top belt and is unparented.
		EngineHost.RunSeconds(1f);
		Assert.Equal(new[] { a }, belt.load);
		Assert.Null(a.parent);
		Assert.Null(lift.carryingObject);
		// The free lift then takes the waiting b, which is on the belt behind a 1.2 s later.
		EngineHost.RunSeconds(0.4f);
		Assert.Equal(lift.transform, b.parent);
		EngineHost.RunSeconds(1.2f);
		Assert.Equal(new[] { a, b }, belt.load);
	}

	[Fact]
	public void TappedChestShowsItsHiddenLoadOneByOne()
	{
		Transform a = Crate("A", 0.2f, 0f), b = Crate("B", 0.4f, 0f);
		var chest = Belt("Chest", 0f, 0f, c => {
			c.load.Add(a);
			c.gameObject.AddComponent<TriggerToggleAttachedActive>();
		});
		var toggle = chest.GetComponent<TriggerToggleAttachedActive>();
		chest.gameObject.SendMessage("Attach", b);
		// After one frame the toggle has hidden every load, a from setup and b attached later,
		// with currentValue 1.
		Frames(1);
		Assert.Equal(new[] { a, b }, chest.load);
		Assert.False(a.gameObject.activeSelf || b.gameObject.activeSelf);
		Assert.Equal(1f, toggle.currentValue);
		// Each tap on the chest shows the next hidden load in list order; once all are shown
		// currentValue is 0.
		Tap(0f, 0f);
		Assert.True(a.gameObject.activeSelf);
		Assert.False(b.gameObject.activeSelf);
		Tap(0f, 0f);
		Assert.True(b.gameObject.activeSelf);
		Assert.Equal(0f, toggle.currentValue);
	}
}
