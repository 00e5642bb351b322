// Job 2: the level-selection menu.
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class LevelSelectionTests : GameKit
{
	// The dot's sprite, or the label's text where a label took the dot's place.
	static string State(string level)
	{
		// The true argument includes inactive children, because a button showing a label has its
		// dot turned off; the label is then the last Text under the level's object.
		Image dot = Obj(level).GetComponentsInChildren<Image>(true).First(i => i.name == "Dot");
		return dot.gameObject.activeSelf ? dot.sprite.name : Obj(level).GetComponentsInChildren<Text>().Last().text;
	}

	[Fact]
	public void LockedLevelPlaysTheErrorSound_UnlockedOneFadesAndLoads()
	{
		// In a fresh save Jungle is locked: its click plays only the interface sound and a second
		// later the menu is still active. JungleTutorial is open, so its click starts a fade that
		// is visible after six frames and loads the level within a second.
		Boot();
		Assert.False(InterfaceSoundPlaying);
		Click("Jungle");
		Assert.True(InterfaceSoundPlaying);
		EngineHost.RunSeconds(1f);
		Assert.Equal(LevelManager.menuLevelSelection, Active);

		Click("JungleTutorial");
		Assert.True(InterfaceSoundPlaying);
		Frames(6);
		Image fade = Get<Image>("Fade");
		Assert.True(fade.enabled && fade.color.a > 0f);
		EngineHost.RunSeconds(1f);
		Assert.Equal("JungleTutorial", Active);
	}

	[Fact]
	public void EachButtonShowsItsLevelsStateFromTheSave()
	{
		WriteSave(LevelManager.menuLevelSelection,
			new[] { Level("JungleTutorial", enoughFound: true), Level("Jungle", enoughFound: true), Level("Camping", challenge: true) },
			Target("JungleTutorial", "Ada"), Target("JungleTutorial", "Bo"),
			Target("Jungle", "Cleo"), Target("Jungle", "Dex", false));
		// The hook sets fields on the menu's buttons before their states are drawn: Farm gets
		// newInVersion 2 and Lab is marked coming soon.
		Boot(before: () => {
			Obj("Farm").GetComponent<LevelSelectionButton>().newInVersion = 2f;
			Obj("Lab").GetComponent<LevelSelectionButton>().comingSoon = true;
		});
		Assert.Equal("LevelDone", State("JungleTutorial"));		// every target found
		Assert.Equal("LevelInProgress", State("Jungle"));
		Assert.Equal("LevelAvailable", State("TreetopWalk"));		// the one before is unlocked and enough was found there
		Assert.Equal("LevelAvailable", State("CampingTutorial"));	// the one after is unlocked
		Assert.Equal("LevelDone", State("Camping"));				// its challenge is done
		Assert.Equal("LevelAvailable", State("FarmTutorial"));		// after a finished challenge
		Assert.Equal("LevelLock", State("Farm"));					// new, but locked
		Assert.Equal("LevelLock", State("Desert"));
		Assert.Equal("Coming soon", State("Lab"));
		// Neither TreetopWalk nor CampingTutorial was in the written save; drawing the menu
		// unlocks both in the save and logs the unlock.
		Assert.True(SaveGame.GetLevelUnlocked("TreetopWalk") && SaveGame.GetLevelUnlocked("CampingTutorial"));
		Assert.Contains("[Log] Found a level that should be unlocked:TreetopWalk. Unlocking now!", logs);

		// unlocked and new in this version
		Fresh();
		EngineHost.Reset();
		WriteSave(LevelManager.menuLevelSelection, new[] { Level("JungleTutorial", enoughFound: true), Level("Jungle") });
		Boot(before: () => Obj("Jungle").GetComponent<LevelSelectionButton>().newInVersion = 2f);
		Assert.Equal("New", State("Jungle"));
	}

	[Fact]
	public void ResetAsksFirst_ThenForgetsEverythingAndStartsTheFirstLevel()
	{
		WriteSave(LevelManager.menuLevelSelection, new[] { Level("JungleTutorial", enoughFound: true), Level("Jungle") },
			Target("JungleTutorial", "Ada"));
		Boot();
		// The confirmation replaces the level buttons while it shows, so Buttons is gone; No
		// removes it and stays on the menu.
		Click("ResetButton");
		Assert.Null(Obj("Buttons"));
		Click("ResetNo");
		Assert.Null(Obj("ResetAreYouSure"));
		Assert.Equal(LevelManager.menuLevelSelection, Active);

		Click("ResetButton");
		// Yes clears the found targets and the level sessions from the save and loads
		// JungleTutorial within 1.5 s.
		Click("ResetYes");
		EngineHost.RunSeconds(1.5f);
		Assert.Equal("JungleTutorial", Active);
		Assert.DoesNotContain("\"found\":true", Saved("targets.data"));
		Assert.DoesNotContain("\"level\":\"Jungle\"", Saved("sessions.data"));
	}

	[Fact]
	public void CreditsButtonOpensTheCredits_QuitButtonEndsTheGame()
	{
		Boot();
		// Credits is its own scene; Back returns to the menu, then Quit sets the host's quit flag
		// and leaves the last played version in the player prefs.
		Click("CreditsButton");
		EngineHost.RunSeconds(1f);
		Assert.Equal(LevelManager.menuCredits, Active);
		Click("BackButton");
		EngineHost.RunSeconds(1f);
		Click("QuitButton");
		Assert.True(EngineHost.quitRequested);
		Assert.Contains("\"LastPlayedVersion\":\"1.0\"", Saved("PlayerPrefs.json"));
	}

	[Fact]
	public void DraggingTheLevelsScrollsThemAndSnapsOneToTheMiddle()
	{
		Boot();
		RectTransform content = Get<RectTransform>("Content");
		float start = content.anchoredPosition.x;
		// An 800 px drag to the left moves the content by more than 500; a second later one level
		// button sits within a pixel of the middle, its anchored x cancelling the content's, and
		// no level was loaded.
		DragScreen(new Vector2(1500f, 540f), new Vector2(700f, 540f));
		Assert.True(content.anchoredPosition.x < start - 500f);
		EngineHost.RunSeconds(1f);
		float x = content.anchoredPosition.x;
		Assert.Contains(LevelManager.requiredLevelSequence, l => Mathf.Abs(Get<RectTransform>(l).anchoredPosition.x + x) < 1f);
		Assert.True(Get<Button>("Jungle").interactable);
		Assert.Equal(LevelManager.menuLevelSelection, Active);
	}

	[Fact]
	public void OnTvOS_TheFirstUnfinishedLevelIsSelected()
	{
		WriteSave(LevelManager.menuLevelSelection, new[] { Level("JungleTutorial", enoughFound: true), Level("Jungle") },
			Target("JungleTutorial", "Ada"));
		// JungleTutorial is enough-found, so on tvOS the event system selects Jungle, the first
		// unfinished level; opening the reset dialog selects No.
		Boot(RuntimePlatform.tvOS);
		Assert.Equal("Jungle", EventSystem.current.currentSelectedGameObject.name);
		Click("ResetButton");
		Assert.Equal("ResetNo", EventSystem.current.currentSelectedGameObject.name);
	}
}
