// Job 23, debug shortcuts: D+F+G+H turns them on; the level manager's complete, reset, next and
// previous level; hiding and showing the sprites, flattening the sort order, target indicators and
// the show's countdown.
using System.Linq;
using UnityEngine;
using Xunit;

public class DebugShortcutTests : LateJobsKit
{
	/// <summary>
	/// Sets the debug flag before loading, so the level starts with it already in place, then gives
	/// the load a second.
	/// </summary>
	static void Level(string level, bool debug)
	{
		Boot(LevelManager.menuLevelSelection);
		Sett.ings.enableDebugShortkeys = debug;
		LevelManager.LoadLevel(level);
		EngineHost.RunSeconds(1f);
	}

	/// <summary>
	/// Holds the keys and runs a second, long enough for any scene load they start to finish.
	/// </summary>
	static void Keys(params KeyCode[] keys)
	{
		EngineHost.HoldKeys(keys);
		EngineHost.RunSeconds(1f);
	}

	/// <summary>
	/// A standalone settings object with shortcuts on, for cases that build their objects without
	/// booting.
	/// </summary>
	static Sett DebugSett() => Make<Sett>("Sett", set: s => s.enableDebugShortkeys = true);

	[Fact]
	public void DFGHTurnsOnShortcutsForNextAndPreviousLevel()
	{
		Level("Jungle", false);
		// With shortcuts off, Ctrl+Period does nothing and the scene stays Jungle.
		Keys(KeyCode.LeftControl, KeyCode.Period);
		Assert.Equal("Jungle", Scene());
		// One frame with all four keys held sets both the shortcut flag and disableAnalytics.
		EngineHost.HoldKeys(KeyCode.D, KeyCode.F, KeyCode.G, KeyCode.H);
		Frames(1);
		Assert.True(Sett.ings.enableDebugShortkeys && Sett.ings.disableAnalytics);
		Keys(KeyCode.LeftControl, KeyCode.Period);
		Assert.Equal("TreetopWalk", Scene());
		Keys(KeyCode.LeftControl, KeyCode.Comma);
		Assert.Equal("Jungle", Scene());
	}

	// Ctrl+Shift+R finds every target and opens the next level; Ctrl+R forgets them and reloads.
	[Fact]
	public void CompleteThenResetTheLevel()
	{
		Level("Jungle", true);
		// Kept so that, after the reload, the old target can be checked as destroyed.
		Findable first = Findable.targets[0];
		EngineHost.HoldKeys(KeyCode.LeftControl, KeyCode.LeftShift, KeyCode.R);
		Frames(1);
		// Completing marks all five of Jungle's targets found and unlocks the next level without
		// leaving the scene.
		Assert.Equal(5, SaveGame.GetFindablesFoundCount("Jungle"));
		Assert.True(SaveGame.GetLevelUnlocked("TreetopWalk"));
		Assert.Equal("Jungle", Scene());

		Frames(1);
		Keys(KeyCode.LeftControl, KeyCode.R);
		Assert.Equal("Jungle", Scene());
		// The reload destroyed the old target, so its reference compares false, and the found
		// count is back to 0.
		Assert.False(first);
		Assert.Equal(0, SaveGame.GetFindablesFoundCount("Jungle"));
	}

	[Fact]
	public void CompletingDoesNothingInTheMenu()
	{
		Boot(LevelManager.menuLevelSelection);
		Sett.ings.enableDebugShortkeys = true;
		EngineHost.HoldKeys(KeyCode.LeftControl, KeyCode.LeftShift, KeyCode.R);
		Frames(1);
		// The menu has no level to complete: nothing throws and no session data appears for the
		// menu or the first required level.
		Assert.DoesNotContain(logs, l => l.Contains("Exception"));
		Assert.False(SaveGame.HasLevelSessionData(LevelManager.menuLevelSelection));
		Assert.False(SaveGame.HasLevelSessionData(LevelManager.requiredLevelSequence[0]));
	}

	// Alt+H hides every sprite but the interface's, Alt+J shows them again a few a frame.
	[Fact]
	public void AltHHidesWorldSpritesAndAltJShowsThem()
	{
		DebugSett();
		Make<FakeSpriteLoader>("FakeSpriteLoader");
		// 25 world sprites at x 0–24; layer 5 is Unity's built-in UI layer, which Alt+H leaves
		// alone.
		SpriteRenderer[] world = Enumerable.Range(0, 25).Select(i => Sr("S" + i, i, 0f, 0)).ToArray();
		SpriteRenderer ui = Sr("Ui", 0f, 0f, 0);
		ui.gameObject.layer = 5;
		EngineHost.HoldKeys(KeyCode.LeftAlt, KeyCode.H);
		Frames(1);
		Assert.All(world, s => Assert.False(s.enabled));
		Assert.True(ui.enabled);
		EngineHost.HoldKeys(KeyCode.LeftAlt, KeyCode.J);
		Frames(1);
		// One frame after Alt+J only some sprites are back (the first but not the 25th); three
		// more frames restore them all.
		Assert.True(world[0].enabled);
		Assert.False(world[24].enabled);
		Frames(3);
		Assert.All(world, s => Assert.True(s.enabled));
	}

	[Fact]
	public void AltSFlattensEverySortOrderAndRestoresIt()
	{
		DebugSett();
		Make<SortingFucker>("SortingFucker");
		SpriteRenderer a = Sr("A", 0f, 0f, 7), b = Sr("B", 1f, 0f, -3);
		EngineHost.HoldKeys(KeyCode.LeftAlt, KeyCode.S);
		Frames(1);
		// Alt+S sets every order to 0; the second Alt+S brings back the saved 7 and -3.
		Assert.Equal((0, 0), (a.sortingOrder, b.sortingOrder));
		Frames(1);
		EngineHost.HoldKeys(KeyCode.LeftAlt, KeyCode.S);
		Frames(2);
		Assert.Equal((7, -3), (a.sortingOrder, b.sortingOrder));
	}

	// Alt+T puts an indicator on each target that follows it; again takes them away.
	[Fact]
	public void AltTMarksEachTarget()
	{
		DebugSett();
		GameObject prefabs = new GameObject("Prefabs");
		// The template sits under an inactive parent, so FindObjectsOfType counts only the spawned
		// marks.
		prefabs.SetActive(false);
		GameObject mark = Child(prefabs.transform, "Mark");
		mark.AddComponent<PositionFollow>();
		FindableIndicator fi = Make<FindableIndicator>("FindableIndicator", set: f => f.indicator = mark);
		Findable a = Make<Findable>("A", 1f, 2f), b = Make<Findable>("B", -3f, 0f);
		EngineHost.HoldKeys(KeyCode.LeftAlt, KeyCode.T);
		Frames(1);
		a.transform.position = new Vector3(4f, 4f, 0f);
		Frames(1);
		PositionFollow[] marks = Object.FindObjectsOfType<PositionFollow>();
		// Marks sorted by x descending match A's new (4, 4) and B's (-3, 0), so each mark follows
		// its target after placement.
		Assert.Equal(new[] { a.transform.position, b.transform.position }, marks.Select(m => m.transform.position).OrderByDescending(p => p.x));
		EngineHost.HoldKeys(KeyCode.LeftAlt, KeyCode.T);
		Frames(2);
		Assert.Empty(Object.FindObjectsOfType<PositionFollow>());
	}

	// Counts down from 100 s; keypad minus takes 10 s off, plus adds a minute; past zero the show starts.
	[Fact]
	public void CountdownCountsAndShowStarts()
	{
		CountdownTimer t = Make<CountdownTimer>("Countdown", set: c => {
			c.showStartsText = Child(c.transform, "Starts").AddComponent<TextMesh>();
			c.timerText = Child(c.transform, "Timer").AddComponent<TextMesh>();
		});
		EngineHost.RunSeconds(1.5f);
		// 100 s less 1.5 s leaves 98.5 s, shown as 01m, 38s, so the seconds are rounded down.
		Assert.Equal("01m, 38s", t.timerText.text);
		// Nine minus presses take off 90 s; the following 9 s run past zero into the "show starts"
		// text.
		for (int i = 0; i < 9; i++) { EngineHost.HoldKeys(KeyCode.KeypadMinus); Frames(2); }
		EngineHost.RunSeconds(9f);
		Assert.Equal(("Show starts", "any time now!!!"), (t.showStartsText.text, t.timerText.text));
		EngineHost.HoldKeys(KeyCode.KeypadPlus);
		EngineHost.RunSeconds(0.5f);
		// A minute added, less the half second run, reads 00m, 59s.
		Assert.Equal(("The show starts in", "00m, 59s"), (t.showStartsText.text, t.timerText.text));
	}
}
