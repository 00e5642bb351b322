// Jobs 8 and 9: the save game and the achievements kept in it, and the rules they rest on.
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using Xunit;

public class SaveGameTests : GameKit
{
	/// <summary>
	/// A missing achievements file reads as "", so the asserts compare strings instead of throwing.
	/// </summary>
	string Achievements => File.Exists(Path.Combine(EngineHost.persistentDataPath, "achievements.data")) ? Saved("achievements.data") : "";

	[Fact]
	public void PlayingALevelKeepsItsTargetsTimeAndCamera_ForTheNextStart()
	{
		Boot();
		Go("JungleTutorial");
		// On a 1080-pixel-high screen with orthographic size 5, one world unit is 1080 / 10 = 108
		// pixels. Dragging 216 px right and 108 px up moves the camera 2 left and 1 down, so the
		// saved camera is at (-2, -1).
		DragScreen(new Vector2(960f, 540f), new Vector2(1176f, 648f));
		Find(1);
		EngineHost.RunSeconds(5f);
		LevelManager.LoadMenu();
		EngineHost.RunSeconds(1.5f);

		JsonElement level = JsonDocument.Parse(Saved("sessions.data")).RootElement.GetProperty("levelSessions")[0];
		Assert.Equal("JungleTutorial", level.GetProperty("level").GetString());
		// Five seconds of waiting plus the time of loading and playing give the expected 6.5 to 8
		// seconds.
		Assert.InRange(level.GetProperty("timeSpent").GetSingle(), 6.5f, 8f);
		Assert.Equal(-2f, level.GetProperty("cameraPosition").GetProperty("x").GetSingle(), 3);

		// Fresh and Reset stand for a new start, so the values below are read back from disk.
		Fresh();	// the next start reads them back
		EngineHost.Reset();
		Assert.True(SaveGame.GetLevelUnlocked("JungleTutorial") && SaveGame.GetLevelVisited("JungleTutorial"));
		Assert.Equal(new Vector3(-2f, -1f, -10f), SaveGame.GetLastCameraPosition("JungleTutorial"));
		Assert.Equal(5f, SaveGame.GetLastCameraOrthographicSize("JungleTutorial"));
		Assert.InRange(SaveGame.GetTimeSpentInLevel("JungleTutorial"), 6.5f, 8f);
		Assert.Equal(1, SaveGame.GetFindablesFoundCount("JungleTutorial"));
		Assert.Equal(5, SaveGame.GetFindablesTotalCount("JungleTutorial"));
		Assert.Equal(LevelManager.menuLevelSelection, SaveGame.GetLastLevel());
	}

	[Fact]
	public void WithoutADataFileThePlayerPrefsCopyIsRead_ABrokenFileStartsEmptyAndIsKeptAside()
	{
		// With no sessions file on disk, the PlayerPrefs entry under "/sessions.data" holds the
		// copy to read. The targets file is cut off mid-object.
		PlayerPrefs.SetString("/sessions.data", "{\"lastLevelName\":\"Menu-LevelSelection\",\"levelSessions\":[" + Level("Jungle") + "]}");
		File.WriteAllText(Path.Combine(EngineHost.persistentDataPath, "targets.data"), "{\"findableData\":[{\"level\"\n");
		Assert.True(SaveGame.GetLevelUnlocked("Jungle"));
		Assert.Equal(0, SaveGame.GetFindablesTotalCount("Jungle"));
		Assert.Contains(logs, l => l.StartsWith("[Error]") && l.Contains("Json"));
		Assert.Contains(Level("Jungle").TrimEnd('}'), Saved("sessions.data"));
		Assert.Equal("{\"findableData\":[]}", Saved("targets.data").Trim());
		// The unreadable file keeps its exact bytes under a new name, and a new empty targets file
		// is written in its place.
		Assert.Equal("{\"findableData\":[{\"level\"\n", Saved("targets.data.unreadable"));
	}

	[Fact]
	public void AStartDropsLevelsThatAreGone_ALevelDropsTargetsThatAreGone()
	{
		WriteSave(LevelManager.menuLevelSelection, new[] { Level("JungleTutorial"), Level("OldLevel") },
			Target("JungleTutorial", "Ada"), Target("JungleTutorial", "Zed"), Target("OldLevel", "Ada"));
		Boot();
		// Levels missing from the game are dropped at boot. Targets missing from a level's scene
		// are dropped when that level loads.
		Assert.Contains("[Log] Removing saved data for old level: OldLevel", logs);
		Assert.DoesNotContain("OldLevel\",\"unlocked", Saved("sessions.data"));
		Go("JungleTutorial");
		Assert.Contains("[Log] Removing saved data for old target: Zed", logs);
		string targets = Saved("targets.data");
		Assert.DoesNotContain("Zed", targets);
		Assert.Contains(Target("JungleTutorial", "Ada"), targets);
		Assert.Contains(Target("OldLevel", "Ada"), targets);	// another level's targets are that level's business
		// The kept target Ada loads as already found.
		Assert.True(Get<Findable>("Ada").interfacePreview.isFound);
	}

	[Fact]
	public void ALevelIsCompleteWhenUnlockedVisitedAndAllFound_OrItsChallengeDone_TheGameWhenEveryLevelIs()
	{
		WriteSave(LevelManager.menuLevelSelection,
			new[] { Level("JungleTutorial"), Level("Jungle"), Level("TreetopWalk", visited: false),
				Level("CampingTutorial", unlocked: false, challenge: true), Level("Camping", challenge: true), Level("FarmTutorial") },
			Target("JungleTutorial", "Ada"), Target("JungleTutorial", "Bo"), Target("Jungle", "Cleo"), Target("Jungle", "Dex", false),
			Target("TreetopWalk", "Eve"), Target("Farm", "Finn"));
		string[] levels = { "JungleTutorial", "Jungle", "TreetopWalk", "CampingTutorial", "Camping", "FarmTutorial", "Farm" };
		// The expected results, level by level. JungleTutorial is true, since both its targets are
		// found. Jungle is false, since Dex is not found. TreetopWalk is false, since it was not
		// visited. CampingTutorial is false, since it is locked despite its challenge. Camping is
		// true through its challenge. FarmTutorial, with no saved targets, is false. Farm, with no
		// session, is false.
		Assert.Equal(new[] { true, false, false, false, true, false, false }, levels.Select(SaveGame.GetLevelCompleted));
		Assert.False(SaveGame.GetGameCompleted());

		// Every required level except the first is done. JungleTutorial is added back with Bo
		// unfound, so the game is not complete.
		WriteSave(LevelManager.menuLevelSelection, Done(LevelManager.requiredLevelSequence.Skip(1).ToArray()).Append(Level("JungleTutorial")).ToArray(),
			Target("JungleTutorial", "Ada"), Target("JungleTutorial", "Bo", false));
		Fresh();
		Assert.False(SaveGame.GetGameCompleted());
		WriteSave(LevelManager.menuLevelSelection, Done(LevelManager.requiredLevelSequence));
		Fresh();
		Assert.True(SaveGame.GetGameCompleted());
	}

	[Fact]
	public void CompletingAThemeStoresItsAchievementForALaterUnlock()
	{
		WriteSave(LevelManager.menuLevelSelection, Done("FarmTutorial", "Farm").Append(Level("Desert")).ToArray());
		Boot();
		Go("Desert");
		Find(0, 1, 2, 3, 4);
		// Steam fails to start, so the achievement is written to achievements.data to be unlocked
		// later.
		Assert.Contains("[Error] [Steamworks.NET] SteamAPI_Init() failed.", logs);
		Assert.Contains("[Log] Achievement with id drylandsthemecompleted stored for later unlock", logs);
		Assert.Equal("{\"achievementData\":[{\"achievementId\":\"drylandsthemecompleted\"}]}", Achievements.Trim());
	}

	[Fact]
	public void AThemeCountsOnlyWhenEveryLevelOfItIsComplete()
	{
		WriteSave(LevelManager.menuLevelSelection, Done("SuburbTutorial", "Suburb").Append(Level("BusStation")).Append(Level("City")).ToArray());
		Boot();
		Go("BusStation");
		Find(0, 1, 2, 3, 4);
		// With City still open, finishing BusStation stores nothing. The achievement comes once
		// City is finished too.
		Assert.Equal("{\"achievementData\":[]}", Achievements.Trim());
		Go("City");
		Find(0, 1, 2, 3, 4);
		Assert.Equal("{\"achievementData\":[{\"achievementId\":\"citythemecompleted\"}]}", Achievements.Trim());
	}
}
