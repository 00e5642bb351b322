// Job 26, the level scripts' helpers: a target copied into the interface, depth sorting, sprite
// overlaps, angle maths and the analytics events.
using System.Linq;
using GameAnalyticsSDK;
using GameAnalyticsSDK.Events;
using MiniatureTools;
using UnityEngine;
using Xunit;

public class HelperTests : LateJobsKit
{
	// The interface's copy of a target: in the locator, on the UI layer, drawn just above its canvas,
	// no longer a target nor tappable; the target itself stays as it was.
	[Fact]
	public void TargetCopiedIntoTheInterface()
	{
		Findable target = Make<Findable>("Ada", 2f, 1f, f => f.GetComponent<BoxCollider2D>().offset = new Vector2(0f, 0.5f));
		SpriteRenderer body = Sr("Body", 0f, 0f, 10, target.transform), head = Sr("Head", 0f, 0.5f, 13, target.transform);
		Canvas canvas = Make<Canvas>("Panel", set: c => { c.sortingOrder = 20; c.sortingLayerName = "UI"; });
		Transform locator = Child(canvas.transform, "Locator", 300f, 100f).transform;

		GameObject copy = InterfaceTools.CreateInterfaceFindable(locator, target);
		Assert.Equal(new[] { target }, Findable.targets);
		Frames(1);
		Assert.Same(locator, copy.transform.parent);
		Assert.Equal(locator.position - new Vector3(0f, 0.5f, 0f), copy.transform.position);
		Assert.Equal(Vector3.one * 256f, copy.transform.localScale);
		SpriteRenderer[] srs = copy.GetComponentsInChildren<SpriteRenderer>();
		Assert.Equal(new[] { 21, 24 }, srs.Select(s => s.sortingOrder));
		Assert.All(srs, s => Assert.Equal(("UI", 5), (s.sortingLayerName, s.gameObject.layer)));
		Assert.Null(copy.GetComponent<Findable>());
		Assert.Null(copy.GetComponent<BoxCollider2D>());
		Assert.Equal((10, 13, "Default"), (body.sortingOrder, head.sortingOrder, head.sortingLayerName));
	}

	// Lower on screen sorts in front; a group moved to an outmost order keeps its inner order, its
	// backmost (or with push its frontmost) landing there.
	[Fact]
	public void SortOrdersFollowDepthAndKeepGroupsTogether()
	{
		SpriteRenderer low = Sr("Low", 0f, -2f, 0);
		LevelTools.SortDepth(low);
		Assert.Equal(250, low.sortingOrder);

		SpriteRenderer[] group = { Sr("A", 0f, 0f, 5), Sr("B", 0f, 0f, 8), Sr("C", 0f, 0f, 2) };
		LevelTools.SortDepthRelativeToOutmost(group, 100);
		Assert.Equal(new[] { 103, 106, 100 }, group.Select(s => s.sortingOrder));
		LevelTools.SortDepthRelativeToOutmost(group, 100, true);
		Assert.Equal(new[] { 97, 100, 94 }, group.Select(s => s.sortingOrder));
		LevelTools.SortDepthRelativeToOutmost(new[] { low }, 7);
		Assert.Equal(7, low.sortingOrder);
	}

	// Only other active sprites on the same sorting layer whose bounds meet count; a character's own
	// parts never do.
	[Fact]
	public void OverlapsCountOtherActiveSpritesOnTheSameLayer()
	{
		SpriteRenderer me = Sr("Me", 0f, 0f, 0), near = Sr("Near", 0.5f, 0f, 0), far = Sr("Far", 3f, 0f, 0);
		SpriteRenderer hidden = Sr("Hidden", 0.2f, 0f, 0), other = Sr("Other", 0f, 0.2f, 0);
		hidden.gameObject.SetActive(false);
		other.sortingLayerName = "Front";
		SpriteRenderer[] all = { me, near, far, hidden, other };
		Assert.Equal(new[] { near }, LevelTools.GetOverlappingSprites(me, all));

		Character c = Make<Character>("C", set: ch =>
			ch.head = ch.body = ch.armL = ch.armR = ch.legL = ch.legR = Sr("Part", 0f, 0f, 0, ch.transform));
		Assert.Equal(new[] { me, near }, LevelTools.GetOverlappingSprites(c, all.Append(c.body).ToArray()));
	}

	[Fact]
	public void AnglesWrapAndClampAroundTheirBase()
	{
		Assert.Equal(330f, MathFloat.WrapAngle(-30f), 3);
		Assert.Equal(5f, MathFloat.WrapAngle(725f), 3);
		float Clamp(float a, float b) => Mathf.Repeat(MathFloat.ClampAngle(a, -30f, 30f, b), 360f);
		Assert.Equal(350f, Clamp(350f, 0f), 3);
		Assert.Equal(30f, Clamp(90f, 0f), 3);
		Assert.Equal(330f, Clamp(200f, 0f), 3);
		Assert.Equal(120f, Clamp(200f, 90f), 3);
		Assert.Equal(2f, MathFloat.HermiteInterpolation(2f, 6f, -1f, 5f, 5f));
		Assert.Equal(6f, MathFloat.HermiteInterpolation(2f, 6f, 3f, 5f, 5f));
		Assert.Equal(4f, MathFloat.HermiteInterpolation(2f, 6f, 0.5f, 0f, 0f));
	}

	// A design event without a value is not one of value 0; a score of 0 is still sent.
	[Fact]
	public void AnalyticsEventsKeepValuesAndScoresApart()
	{
		GameAnalytics.NewDesignEvent("Hint");
		GameAnalytics.NewDesignEvent("Hint", 0f);
		GA_Progression.NewEvent(GAProgressionStatus.Complete, "Level", 0);
		GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "Level", "Jungle");
		Assert.Equal(new[] { "[Log] [GameAnalytics] design Hint", "[Log] [GameAnalytics] design Hint value=0",
			"[Log] [GameAnalytics] progression Complete:Level score=0", "[Log] [GameAnalytics] progression Start:Level:Jungle" }, logs);
	}
}
