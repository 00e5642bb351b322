// Jobs 6 and 7 (challenge levels, level transitions) and the rules of the way through the game:
// what unlocks the next level, the level order, LoadLevel's routing.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ProgressionTests : GameKit
{
	/// <summary>
	/// Scenes registered from scratch build their own main-tagged orthographic camera at z -10 with
	/// size 5 and a CameraBehaviour.
	/// </summary>
	static void Camera(string name = "Main Camera")
	{
		GameObject cam = new GameObject(name) { tag = "MainCamera" };
		cam.transform.position = new Vector3(0f, 0f, -10f);
		cam.AddComponent<Camera>().orthographicSize = 5f;
		cam.AddComponent<CameraBehaviour>();
	}

	// A level without targets: its challenge is done when the bell is tapped.
	static void BootWithChallenge() => Boot(before: () => EngineHost.RegisterScene("CampingTutorial", () => {
		// The bell sits at the origin, so Tap(0, 0) hits it and calls FinishChallenge.
		Camera();
		new GameObject("LevelResources").AddComponent<LevelResources>();
		GameObject bell = new GameObject("Bell");
		LoadLevelHelper helper = bell.AddComponent<LoadLevelHelper>();
		bell.AddComponent<TriggerScriptEventsQuickTap>().onTriggerQuickTap.AddListener(helper.FinishChallenge);
	}));

	[Fact]
	public void FinishingAChallengeUnlocksTheNextLevelOnce()
	{
		WriteSave(LevelManager.menuLevelSelection, new[] { Level("CampingTutorial", visited: false) });
		BootWithChallenge();
		Go("CampingTutorial");
		// Before the challenge is done there is no button leading on.
		Assert.Null(Obj("LoadLevelButton"));
		Tap(0f, 0f);
		// The bell is tapped twice, yet the analytics line is asserted to appear exactly once.
		Tap(0f, 0f);
		Assert.True(SaveGame.GetLevelChallengeCompleted("CampingTutorial"));
		// Level builds a JSON object. Trimming its closing brace makes this a prefix match, so the
		// saved entry may carry further fields.
		Assert.Contains(Level("Camping", visited: false).TrimEnd('}'), Saved("sessions.data"));
		Assert.Single(logs, l => l.Contains("design AllTargetsFound:CampingTutorial"));
		Assert.Equal("Go to Camping", Get<Button>("LoadLevelButton").GetComponentInChildren<Text>().text);
		EngineHost.RunSeconds(2.5f);
		// The header text is expected only after 2.5 seconds have passed.
		Assert.Equal("Challenge done!", Text("Header"));
	}

	[Theory]
	[InlineData(false, "Go to Camping")]
	[InlineData(true, "Back to the menu")]
	public void EnteringADoneChallengeAgain_OffersTheWayOn(bool nextDone, string button)
	{
		// With Camping also done there is nowhere new to go, so the button is expected to lead
		// back to the menu instead.
		WriteSave(LevelManager.menuLevelSelection, nextDone ? Done("CampingTutorial", "Camping") : Done("CampingTutorial"));
		BootWithChallenge();
		Go("CampingTutorial");
		Assert.Equal(button, Get<Button>("LoadLevelButton").GetComponentInChildren<Text>().text);
		Assert.Null(Obj("TargetsLeft"));
	}

	[Fact]
	public void ALevelFadesOutBeforeItLoads_TheNextFadesIn()
	{
		Boot();
		Assert.False(Get<Image>("Fade").enabled);
		LevelManager.LoadLevel("JungleTutorial");
		Image fade = Get<Image>("Fade");
		float alpha = 0f;
		int frames = 0;
		// Frames are stepped while the menu is still active, capped at 120. The fade image must
		// stay enabled and its alpha must never drop during the fade-out.
		for (; Active == LevelManager.menuLevelSelection && frames < 120; frames++) {
			Assert.True(fade.enabled && fade.color.a >= alpha);
			alpha = fade.color.a;
			EngineHost.Step();
		}
		Assert.InRange(frames, 15, 17);	// a quarter of a second
		Frames(2);
		// The image is looked up again after the scene change before its fade-in is checked.
		fade = Get<Image>("Fade");
		Assert.True(fade.enabled && fade.color.a > 0.9f);
		EngineHost.RunSeconds(0.4f);
		Assert.True(fade.enabled && fade.color.a < 0.5f);
		EngineHost.RunSeconds(0.3f);
		// Fully transparent after about 0.7 s in the new level, the image is disabled.
		Assert.False(fade.enabled);
	}

	[Theory]
	[InlineData(RuntimePlatform.LinuxPlayer, false)]
	[InlineData(RuntimePlatform.IPhonePlayer, true)]	// not rated yet: the in-between asks first
	public void AnEpiloguePlaysAfterItsLevel_ThenTheNextLevel(RuntimePlatform platform, bool inBetween)
	{
		WriteSave(LevelManager.menuLevelSelection, new[] { Level("Camping") });
		Boot(platform);
		Go("Camping");
		// Four targets are found, and then the button is pressed.
		Find(0, 1, 2, 3);
		Click("LoadLevelButton");
		EngineHost.RunSeconds(1.5f);
		Assert.Equal("CampingEpilogue", Active);
		// While the epilogue plays, the saved last level is already the following level, not the
		// epilogue.
		Assert.Equal("FarmTutorial", SaveGame.GetLastLevel());
		EngineHost.RunSeconds(5f);
		if (inBetween) {
			Assert.Equal(LevelManager.menuInBetween, Active);
			Click("ContinueButton");
			EngineHost.RunSeconds(1.5f);
		}
		Assert.Equal("FarmTutorial", Active);
		// The pending in-between target is cleared once the next level has loaded.
		Assert.Equal("", LevelManager.loadInBetween);
		NoExceptions();
	}

	[Fact]
	public void FinishingEveryLevel_LeadsThroughTheLastEpilogueToTheCredits()
	{
		// The first 13 levels are saved as done and Lab is left open, so finding its five targets
		// completes the game.
		string[] before = LevelManager.requiredLevelSequence.Take(13).ToArray();
		WriteSave(LevelManager.menuLevelSelection, Done(before).Append(Level("Lab")).ToArray());
		Boot();
		Go("Lab");
		Find(0, 1, 2, 3, 4);
		Assert.True(SaveGame.GetGameCompleted());
		Assert.Equal("See who made it", Get<Button>("LoadLevelButton").GetComponentInChildren<Text>().text);
		EngineHost.RunSeconds(2.5f);
		Assert.Equal("You finished the game!", Text("Header"));
		Assert.Contains("alltargetsfound", Saved("achievements.data"));

		Click("LoadLevelButton");
		EngineHost.RunSeconds(1.5f);
		Assert.Equal("LabEpilogue", Active);
		EngineHost.RunSeconds(5f);
		Assert.Equal(LevelManager.menuInBetween, Active);	// the sign-up offer
		Click("ContinueButton");
		EngineHost.RunSeconds(1.5f);
		Assert.Equal(LevelManager.menuCredits, Active);
		// After the credits the saved last level is the level-selection menu.
		Assert.Contains("\"lastLevelName\":\"Menu-LevelSelection\"", Saved("sessions.data"));
		NoExceptions();
	}

	[Theory]
	[InlineData(RuntimePlatform.LinuxPlayer, LevelManager.menuLevelSelection)]
	[InlineData(RuntimePlatform.tvOS, "Lab")]	// the menu is never where the next start begins
	public void AfterTheLastLevelComesTheMenu_RememberedAsTheLastLevelExceptOnTvOS(RuntimePlatform platform, string last)
	{
		WriteSave(LevelManager.menuLevelSelection, new[] { Level("Lab") });
		Boot(platform);
		Go("Lab");
		// Lab is the last level, so the next level after it is the menu.
		LevelManager.LoadNextLevel();
		EngineHost.RunSeconds(1.5f);
		Assert.Equal(LevelManager.menuLevelSelection, Active);
		Assert.Contains("\"lastLevelName\":\"" + last + "\"", Saved("sessions.data"));
	}

	[Fact]
	public void TheLevelOrderStopsAtBothEnds_AndRefusesUnknownLevels()
	{
		Assert.Equal("Jungle", LevelManager.NextLevel("JungleTutorial"));
		// At the ends the order does not move: NextLevel of Lab is Lab, and PreviousLevel of
		// JungleTutorial is JungleTutorial.
		Assert.Equal("Lab", LevelManager.NextLevel("Lab"));
		Assert.Equal("LabTutorial", LevelManager.PreviousLevel("Lab"));
		Assert.Equal("JungleTutorial", LevelManager.PreviousLevel("JungleTutorial"));
		Assert.Equal("", LevelManager.NextLevel("Nowhere"));
		Assert.Equal("", LevelManager.PreviousLevel("Nowhere"));
		// Each unknown name returns "" and logs one error, two in all.
		Assert.Equal(2, logs.Count(l => l.StartsWith("[Error]") && l.Contains("(Nowhere)")));
	}

	[Fact]
	public void CustomLevelsLoadWithTheInterfaceOrTheEditor_AndKeepNoProgress()
	{
		// MyLevel is registered with nothing but a camera.
		Boot(before: () => EngineHost.RegisterScene("MyLevel", () => Camera()));
		LevelManager.LoadCustomLevel("MyLevel");
		EngineHost.RunSeconds(1.5f);
		Assert.Equal("MyLevel", Active);
		Assert.NotNull(Obj("TargetsPanel"));
		LevelManager.LoadCustomLevelEditor("MyLevel");
		EngineHost.RunSeconds(1.5f);
		Assert.NotNull(Obj("CustomEditor"));
		Assert.Null(Obj("TargetsPanel"));
		// Custom levels write no session data and send no analytics.
		Assert.False(SaveGame.HasLevelSessionData("MyLevel"));
		Assert.DoesNotContain(logs, l => l.Contains("[GameAnalytics]"));

		LevelManager.ExitCustomLevel(LevelManager.menuLevelSelection);
		EngineHost.RunSeconds(1.5f);
		Assert.Equal(LevelManager.menuLevelSelection, Active);
		Go("JungleTutorial");
		// After leaving the custom level, a normal level records its visit and analytics again.
		Assert.True(SaveGame.GetLevelVisited("JungleTutorial"));
		Assert.Contains("[Log] [GameAnalytics] progression Start:Level:JungleTutorial", logs);
	}

	[Fact]
	public void UnlockingTakesTheTablesCount_OrTheLevelsOwn()
	{
		int[] counts = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 20 };
		// Worked values from the table: 4 targets give 4, 5 to 7 give 4, 8 to 10 give 5, 13 gives
		// 7, 14 gives 8 and 20 gives 14.
		Assert.Equal(new[] { 0, 1, 2, 3, 4, 4, 4, 4, 5, 5, 5, 6, 6, 7, 8, 14 }, counts.Select(Findable.GetUnlockAmountForTargetCount));

		// The handler is attached before Boot and acts only on JungleTutorial, forcing its count
		// of targets to find down to 2.
		SceneManager.sceneLoaded += (s, mode) => {
			if (s.name != "JungleTutorial") return;
			LevelResources.instance.overrideTargetsToBeFound = true;
			LevelResources.instance.targetsToBeFound = 2;
		};
		Boot();
		Go("JungleTutorial");
		Assert.Equal("Find 2 more to open the next area", Text("TargetsLeft"));
		Find(0);
		Assert.Equal("Find 1 more to open the next area", Text("TargetsLeft"));
		Find(1);
		// The second find reaches the overridden count of 2 and unlocks the next level.
		Assert.True(SaveGame.GetLevelUnlocked("Jungle"));
		Find(2);	// past the level's count
		Assert.Equal("Go to Jungle", Get<Button>("LoadLevelButton").GetComponentInChildren<Text>().text);
		// Once the next area is open the remaining-count text is removed.
		Assert.Null(Obj("TargetsLeft"));
	}
}
