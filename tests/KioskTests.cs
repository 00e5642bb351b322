// Job 22, kiosk reset: with the setting on, a level left idle shows a notice after 20 s and starts
// the game over from the first level at 30 s; any input restarts the count.
using UnityEngine;
using Xunit;

public class KioskTests : LateJobsKit
{
	// The menu booted with the kiosk setting, then the level loaded as the menu loads it.
	static void Kiosk(string level)
	{
		Boot(LevelManager.menuLevelSelection, "resetAfter30Seconds");
		LevelManager.LoadLevel(level);
		EngineHost.RunSeconds(1f);
		Assert.Equal(level, Scene());
	}

	static GameObject Notice() => Object.FindObjectOfType<EventResetCheck>().noticePanel;
	static string Header() => Object.FindObjectOfType<EventResetCheck>().resetHeader.text;

	[Fact]
	public void IdleLevelStartsOverFromTheFirstLevel()
	{
		Kiosk("Jungle");
		Assert.True(SaveGame.HasLevelSessionData("Jungle"));
		EngineHost.RunSeconds(31f);
		Assert.Equal(LevelManager.requiredLevelSequence[0], Scene());
		Assert.False(SaveGame.HasLevelSessionData("Jungle"));
	}

	[Fact]
	public void NoticeAfter20SecondsResetAt30AndInputRestartsTheCount()
	{
		Kiosk("Jungle");
		EngineHost.RunSeconds(20.5f);
		Assert.True(Notice().activeSelf);
		Tap(0f, 3.5f);
		Assert.False(Notice().activeSelf);
		EngineHost.RunSeconds(19.5f);
		Assert.False(Notice().activeSelf);
		EngineHost.RunSeconds(2.9f);
		Assert.True(Notice().activeSelf);
		Assert.Equal("Starting over in 8 seconds", Header());

		EngineHost.HoldKeys(KeyCode.Space);
		Frames(1);
		Assert.False(Notice().activeSelf);
		EngineHost.RunSeconds(29.5f);
		Assert.Equal("Starting over in 1 seconds", Header());
		Assert.Equal("Jungle", Scene());
		EngineHost.RunSeconds(1.5f);
		Assert.Equal(LevelManager.requiredLevelSequence[0], Scene());
	}

	// On the first level the count waits for the first input; without the setting there is no count.
	[Fact]
	public void CountIsOffOnTheFirstLevelUntilInputAndWithoutTheSetting()
	{
		Kiosk(LevelManager.requiredLevelSequence[0]);
		EngineHost.RunSeconds(25f);
		Assert.False(Notice().activeSelf);
		Tap(0f, 3.5f);
		EngineHost.RunSeconds(21f);
		Assert.True(Notice().activeSelf);

		Sett.ings.resetAfter30Seconds = false;
		LevelManager.LoadLevel("Jungle");
		EngineHost.RunSeconds(1f);
		Assert.Empty(Object.FindObjectsOfType<EventResetCheck>());
		EngineHost.RunSeconds(31f);
		Assert.Equal("Jungle", Scene());
	}
}
