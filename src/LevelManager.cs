using UnityEngine;
using SceneManager = UnityEngine.SceneManagement.SceneManager;
using System;

public class LevelManager : MonoBehaviour {

	public static LevelManager instance;
	
	public static string loadInBetween = string.Empty;
	public static string levelToLoadAfterInBetween = string.Empty;

	public static string loadEpilogue = string.Empty;
	public static string levelToLoadAfterEpilogue = string.Empty;

	// which levels have to be completed before being able to play the next one, in order of when they should be completed
	public static readonly string[] requiredLevelSequence = new string[] { "JungleTutorial", "Jungle", "TreetopWalk", 
																		   "CampingTutorial", "Camping", 
																		   "FarmTutorial", "Farm", "Desert", 
																		   "SuburbTutorial", "Suburb", "BusStation", "City",
																		   "LabTutorial", "Lab" };
	
	// right now TreetopWalk, Camping, Farm, Desert, Suburb, City and Lab have epilogues in the game. If we want one on a
	// level that doesn't already have one, we will not just have to add it here, but also create a scene with an epilogue
	// by following the naming convention: LevelName + "Epilogue" (e.g. CitySky becomes CitySkyEpilogue)
	private static readonly string[] epilogues = new string[] { "TreetopWalk", "Camping", "Farm", "Desert", "Suburb", "City", "Lab" };

	// indices in requiredLevelSequence of the levels that belong to each theme, used for the theme achievements
	private static readonly int[] themeForest = { 0,1,2,3,4 };
	private static readonly int[] themeDryLands = { 5,6,7 };
	private static readonly int[] themeCity = { 8,9,10,11 };
	private static readonly int[] themeFactory = { 12,13 };

	public static bool isCustomLevel = false;
	public static bool isCustomLevelEditor = false;

	public const string menuLevelSelection = "Menu-LevelSelection";
	public const string menuInBetween = "Menu-InBetween";		// used to create transition when moving from X to Y, when it's not intuitive
	public const string menuCredits = "Menu-Credits";

	// level will show you the rate game prompt after winning it if you're playing on iOS and you haven't left a rating yet
	public const string showRateGameAfterLevel = "CampingEpilogue";

	private const string menuString = "Menu";
	private const string epilogueString = "Epilogue";

	void Awake() {
		if (instance != null && instance != this) {
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);

		SceneManager.sceneLoaded += OnSceneLoaded;
		
		// verify that all bits are present for every level. these bits are usually added on the level scene itself using the LevelResources script
		SaveGame.VerifyLevels();

		// get the last level that was played, as it was saved in SaveGame
		string last = SaveGame.GetLastLevel();
		if (last != CurrentLevel()) {

			// if the last saved scene doesn't exist (e.g. HiddenFolksStartingPoint), or we're opening a different scene in the editor, we just
			// load the main menu and skip the splashes
			if (HasLevel(last) || last == menuLevelSelection) {
				if (!Application.isEditor || (Application.isEditor && Sett.ings && !Sett.ings.playOpenSceneInEditor)) {
					SceneManager.LoadScene(last, UnityEngine.SceneManagement.LoadSceneMode.Single);
					return;
				}
			}
		}
		OnSceneLoaded(SceneManager.GetActiveScene(), UnityEngine.SceneManagement.LoadSceneMode.Single);
	}

	void Start () {
	
	}
	
	void Update () {
		if (Sett.ings && Sett.ings.enableDebugShortkeys && Input.GetKey(KeyCode.LeftControl)) {

			// ctrl + shift + r = complete level 
			if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.R)) {

				// don't allow in menu
				if (!HasLevel(CurrentLevel())) {
					return;
				}

				// if level has targets, just complete them all
				if (Findable.LevelHasTargets()) {
					foreach (Findable f in Findable.targets) {
						f.wasFound = true;
					}
					TargetFound(Findable.targets[0]);
				// else, complete as a challenge
				} else {
					ChallengeCompleted();
				}

				// unlock next level
				if (!CurrentLevelIsLastLevel()) {
					if (!SaveGame.HasLevelSessionData(NextLevel())) {
						SaveGame.AddLevelSessionData(NextLevel());
					}
					SaveGame.SetLevelUnlocked(NextLevel(), true);
				}
			}
			// ctrl + r = reset level
			else if (Input.GetKeyDown(KeyCode.R)) {
				foreach (Findable f in Findable.targets) {
					f.wasFound = false;
				}
				LoadLevel(CurrentLevel());
			}

			// next level
			if (Input.GetKeyDown(KeyCode.Period)) {
				LoadLevel(NextLevel());
			}

			// previous level
			if (Input.GetKeyDown(KeyCode.Comma)) {
				LoadLevel(PreviousLevel());
			}
		}
	}

	public static void TargetFound(Findable findable) {

		// send event to GameAnalytics
		HiddenFolksAnalytics.SendTargetFound(LevelManager.CurrentLevel(), findable.name);
		if (Findable.AllFound()) {
			HiddenFolksAnalytics.SendAllTargetsFound(LevelManager.CurrentLevel());
		}

		bool unlockedLevelNow = false;

		// if no targets are left for the unlock, complete the level
		if (Findable.TargetsLeftForUnlock() == 0) {

			// 'complete' the level
			SaveGame.SetLevelEnoughFound(LevelManager.CurrentLevel(), true);
			unlockedLevelNow = true;

			// unlock the next level if it isn't the final level
			if (!LevelManager.CurrentLevelIsLastLevel()) {
				if (!SaveGame.HasLevelSessionData(LevelManager.NextLevel())) {
					SaveGame.AddLevelSessionData(LevelManager.NextLevel());
				}
				if (!SaveGame.GetLevelUnlocked(LevelManager.NextLevel())) {
					SaveGame.SetLevelUnlocked(LevelManager.NextLevel(), true);
				}
			}
		}

		DetermineProgressFeedback(unlockedLevelNow);

		// save changes
		SaveGame.SaveAllData();
	}

	public static void ChallengeCompleted() {

		// send event to GameAnalytics
		HiddenFolksAnalytics.SendAllTargetsFound(LevelManager.CurrentLevel());

		// unlock the next level
		if (!SaveGame.HasLevelSessionData(LevelManager.NextLevel())) {
			SaveGame.AddLevelSessionData(LevelManager.NextLevel());
		}
		SaveGame.SetLevelChallengeCompleted(LevelManager.CurrentLevel(), true);
		SaveGame.SetLevelUnlocked(LevelManager.NextLevel(), true);

		DetermineProgressFeedback(true, completedAsChallenge: true);

		// save changes
		SaveGame.SaveAllData();
	}

	private static void DetermineProgressFeedback(bool unlockedNextLevelNow, bool completedAsChallenge = false) { 
		
		if (unlockedNextLevelNow) {
			if (System.Array.IndexOf(epilogues, LevelManager.CurrentLevel()) != -1) {
				LevelManager.loadEpilogue = LevelManager.CurrentLevel() + LevelManager.epilogueString;
			}
		}

		bool levelCompletedAlready = SaveGame.GetLevelCompleted(LevelManager.CurrentLevel());
		bool nextLevelAlreadyCompleted = false;

		if (levelCompletedAlready && !LevelManager.CurrentLevelIsLastLevel()) {
			nextLevelAlreadyCompleted = SaveGame.GetLevelCompleted(LevelManager.NextLevel());
		}

		bool nextLevelIsNew = !nextLevelAlreadyCompleted && !CurrentLevelIsLastLevel();

		if (levelCompletedAlready) {
			CheckAchievements();

			if (SaveGame.GetGameCompleted()) {
				LevelProgressPopup.instance.OpenForGameCompleted();
				LevelProgressPanel.instance.ShowCreditsNext();
				AchievementManager.instance.UnlockAchievement(AchievementManager.AvailableAchievement.AllTargetsCompleted);
				if (PlayerPrefs.GetInt("Subscribed", 0) == 0) {
					LevelManager.loadInBetween = "Signup";
				}

				SaveGame.SetLastLevel(LevelManager.menuLevelSelection);
			} else {
				LevelProgressPopup.instance.Open(!completedAsChallenge, completedAsChallenge, nextLevelIsNew);
				LevelProgressPanel.instance.ShowLoadLevelButton(nextLevelIsNew);
			}
		} else if (unlockedNextLevelNow) {
			LevelProgressPopup.instance.Open(false, false, nextLevelIsNew);
			LevelProgressPanel.instance.ShowLoadLevelButton(nextLevelIsNew);
		} else {
			if (Findable.TargetsLeftForUnlock() <= 0) {
				LevelProgressPanel.instance.ShowLoadLevelButton(nextLevelIsNew);
			} else {
				LevelProgressPanel.instance.ShowTargetsLeft();
			}
		}
	}

	public static void LoadFirstLevel() {
		LoadLevel(requiredLevelSequence[0]);
	}

	public static void LoadMenu() {
		LoadLevel(menuLevelSelection);
	}

	public static void LoadCredits() {
		LoadLevel(menuCredits);
	}

	public static void LoadLevelAfterInBetween() {
		LevelManager.loadInBetween = string.Empty;
		LoadLevel(levelToLoadAfterInBetween);
	}

	public static void LoadLevelAfterEpilogue(float delay = 0f) {
		if (!CurrentLevelIsEpilogueOfLastLevel() || levelToLoadAfterEpilogue == menuCredits) {
			LoadLevel(levelToLoadAfterEpilogue, delay);
		} else {
			LoadLevel(menuLevelSelection, delay);
		}
	}

	public static void LoadNextLevel(float delay = 0f) {
		if (CurrentLevelIsLastLevel()) {
			LoadLevel(menuLevelSelection, delay);
		} else {
			LoadLevel(NextLevel(), delay);
		}
	}

	public static void LoadLevel(string levelToLoad, float delay = 0f) {

		// if we're not going to a menu or epilogue...
		if (!CurrentLevelIsMenu() && !CurrentLevelIsEpilogue()) {

			// ...send level finished to GameAnalytics
			HiddenFolksAnalytics.SendLevelFinished(CurrentLevel());
			HiddenFolksAnalytics.StopRecordingTimeInLevel(CurrentLevel());

			SaveGame.SetCameraData(LevelManager.CurrentLevel(), Camera.main.transform.position, Camera.main.orthographicSize);
		}
		
		// as long as we not not going to the credits, to an in-between transition menu or to an epilogue....
		if (levelToLoad != LevelManager.menuCredits && levelToLoad != LevelManager.menuInBetween && !levelToLoad.Contains(epilogueString)) {

			// ...save this scene name as the last played for next time (unless a full game bundle has been played)....
			if (Application.platform != RuntimePlatform.tvOS || (Application.platform == RuntimePlatform.tvOS && levelToLoad != menuLevelSelection) ) {
				if (!SaveGame.GetGameCompleted()) {
					SaveGame.SetLastLevel(levelToLoad);
				}
			}
		}

		// this level has a 'rate the game' button that appears at the end, but if you're playing on iOS and you haven't rated the game yet, override it to show the In-Between first, before going to the main menu
		if (Application.platform == RuntimePlatform.IPhonePlayer && CurrentLevel() == showRateGameAfterLevel && PlayerPrefs.GetInt("RatedGame", 0) == 0) {
			LevelManager.loadInBetween = "Rate";
		}

		// if we are going to show an epilogue while going to this new level....
		if (LevelManager.loadEpilogue != string.Empty) {

			// ... set new levelToLoadAfterEpilogue...
			levelToLoadAfterEpilogue = levelToLoad;

			// ...and load the scene we want
			ScreenFade.FadeInAndLoadLevel(loadEpilogue, delay);

			// clear it here, so the epilogue only happens once
			LevelManager.loadEpilogue = string.Empty;

		} else if (LevelManager.loadInBetween != string.Empty) {

			// ...set new levelToLoadAfterInBetween...
			levelToLoadAfterInBetween = levelToLoad;

			// ...and load the scene we want
			ScreenFade.FadeInAndLoadLevel(menuInBetween, delay);

		// default
		} else {
			ScreenFade.FadeInAndLoadLevel(levelToLoad, delay);
		}
	}

	public static void LoadCustomLevelEditor(string levelToLoad) {

		// if we're not going to a menu or epilogue...
		if (!isCustomLevel && !CurrentLevelIsMenu() && !CurrentLevelIsEpilogue()) {

			// ...send level finished to GameAnalytics
			HiddenFolksAnalytics.SendLevelFinished(CurrentLevel());
			HiddenFolksAnalytics.StopRecordingTimeInLevel(CurrentLevel());

			SaveGame.SetCameraData(LevelManager.CurrentLevel(), Camera.main.transform.position, Camera.main.orthographicSize);
		}

		// default
		LevelManager.isCustomLevel = true;
		LevelManager.isCustomLevelEditor = true;
		ScreenFade.FadeInAndLoadLevel(levelToLoad, 0);
	}

	public static void LoadCustomLevel(string levelToLoad) {
		// default
		LevelManager.isCustomLevel = true;
		LevelManager.isCustomLevelEditor = false;
		ScreenFade.FadeInAndLoadLevel(levelToLoad, 0);
	}

	public static void ExitCustomLevel(string levelToLoad) {
		
		// default
		LevelManager.isCustomLevel = false;
		LevelManager.isCustomLevelEditor = false;
		ScreenFade.FadeInAndLoadLevel(levelToLoad, 0);
	}

	public static void LoadScene(string levelToLoad) {
		SaveGame.SaveAllData();
		SceneManager.LoadScene(levelToLoad);
	}

	void OnSceneLoaded(UnityEngine.SceneManagement.Scene s, UnityEngine.SceneManagement.LoadSceneMode mode) {
		
		// if this is a fresh LoadScene / OpenScene...
		if (mode == UnityEngine.SceneManagement.LoadSceneMode.Single) {

			if (isCustomLevel) {
				UnityEngine.SceneManagement.SceneManager.LoadScene(LevelManager.isCustomLevelEditor ? "Additive-CustomBuilder" : "Additive-InGame", UnityEngine.SceneManagement.LoadSceneMode.Additive);
			} else {
				// if we're not going to a menu or an epilogue....
				if (!CurrentLevelIsMenu() && !CurrentLevelIsEpilogue()) {

					// ...load the in game scene (interface and stuff) additively...
					UnityEngine.SceneManagement.SceneManager.LoadScene("Additive-InGame", UnityEngine.SceneManagement.LoadSceneMode.Additive);

					// ...send levelstart to GameAnalytics
					HiddenFolksAnalytics.SendLevelStarted(LevelManager.CurrentLevel());
					HiddenFolksAnalytics.StartRecordingTimeInLevel(LevelManager.CurrentLevel());

					// 'mark' this level as visited
					if (!SaveGame.HasLevelSessionData(s.name)) {
						SaveGame.AddLevelSessionData(s.name);
					}
					SaveGame.SetLevelVisited(s.name, true);

					// if this is the first level of the game, unlock it
					if (s.name == requiredLevelSequence[0]) {
						SaveGame.SetLevelUnlocked(CurrentLevel(), true);
					}

					SaveGame.VerifyFindables(s.name);
				}

				// if we're going to an epilogue, still load inGame for now, but fade it out again in LevelResources without reloading interface
				if (CurrentLevelIsEpilogue()) {
					UnityEngine.SceneManagement.SceneManager.LoadScene("Additive-InGame", UnityEngine.SceneManagement.LoadSceneMode.Additive);
				}

				// if we're in a menu and we're not playing on Apple TV...
				if (CurrentLevelIsMenu() && Application.platform != RuntimePlatform.tvOS) {

					// ...ensure we can see the cursor
					CustomCursor.SetCursorVisible(true);
				}
			}
		// if we're opening (additively) one of the scenes....
		} else {

			// ...hide the cursor during an epilogue, show it otherwise
			CustomCursor.SetCursorVisible(!CurrentLevelIsEpilogue());
		}
	}

	// NOT correct for epilogue levels! this function returns current LevelName, but with potential 'Epilogue' at the end
	public static string CurrentLevel() {
		return SceneManager.GetActiveScene().name;
	}

	// determine whether or not the current level is at index 0 in requiredLevelSequence, i.e. if it's the first level
	public static bool CurrectLevelIsFirstLevel() {
		return (CurrentLevel() == requiredLevelSequence[0]);
	}

	// determine whether or not the current level is a menu, i.e. includes Menu
	public static bool CurrentLevelIsMenu() {
		return CurrentLevel().Contains(menuString);
	}

	// determine whether or not the current level is last in the required level sequence
	public static bool CurrentLevelIsLastLevel() {
		return (CurrentLevel() == requiredLevelSequence[requiredLevelSequence.Length - 1]);
	}

	// determine whether or not the current level is an epilogue of the last level 
	public static bool CurrentLevelIsEpilogueOfLastLevel() {
		return CurrentLevel().Replace(epilogueString, string.Empty) == requiredLevelSequence[requiredLevelSequence.Length - 1];
	}

	// determine whether or not the current level is an epilogue at all
	public static bool CurrentLevelIsEpilogue() {
		return CurrentLevel().Contains(epilogueString);
	}

	// calculate previous level based on current level
	public static string PreviousLevel() {
		return requiredLevelSequence[Mathf.Max(0, Array.IndexOf(requiredLevelSequence, CurrentLevel()) - 1)];
	}

	// calculate previous level based on reference level
	public static string PreviousLevel(string referenceLevel) {
		if (referenceLevel == requiredLevelSequence[0]) {
			return requiredLevelSequence[0];
		} else {
			int referenceLevelIndex = Array.IndexOf(requiredLevelSequence, referenceLevel);
			if (referenceLevelIndex == -1) {
				Debug.LogError("Tried getting a previous level based on a reference level (" + referenceLevel + ") that's not in the required level sequence!");
				return string.Empty;
			} else {
				return requiredLevelSequence[referenceLevelIndex - 1];
			}
		}
	}

	// calculate next level based on current level
	public static string NextLevel() {
		return requiredLevelSequence[(Array.IndexOf(requiredLevelSequence, CurrentLevel().Replace(epilogueString, string.Empty)) + 1)];
	}

	// calculate next level based on reference level
	public static string NextLevel(string referenceLevel) {
		if (referenceLevel == requiredLevelSequence[requiredLevelSequence.Length - 1]) {
			return requiredLevelSequence[requiredLevelSequence.Length - 1];
		} else {
			int referenceLevelIndex = Array.IndexOf(requiredLevelSequence, referenceLevel);
			if (referenceLevelIndex == -1) {
				Debug.LogError("Tried getting a next level based on a reference level (" + referenceLevel + ") that's not in the required level sequence!");
				return string.Empty;
			} else {
				return requiredLevelSequence[referenceLevelIndex + 1];
			}
		}
	}

	// calculate last level based on required level sequence
	public static string LastLevel() {
		return requiredLevelSequence[requiredLevelSequence.Length - 1];
	}

	// determine whether or not the specified level exists in requiredLevelSequence
	public static bool HasLevel(string levelName) {
		return Array.IndexOf(requiredLevelSequence, levelName) != -1;
	}

	// checks if an achievement (in the AchievementManager) should be unlocked
	static void CheckAchievements() {

		int levelIndex = Array.IndexOf(LevelManager.requiredLevelSequence, CurrentLevel());
		if (levelIndex == -1) {
			Debug.LogWarning("level isn't in required level sequence. skipping achievements check.");
			return;
		}

		bool areCompleted = true;

		// check Jungle and Camping (if Jungle and Camping are in themeForest)
		if (Array.IndexOf(themeForest, levelIndex) != -1) {
			for (int i = 0; i < themeForest.Length; i++) {
				if (!SaveGame.GetLevelCompleted(requiredLevelSequence[themeForest[i]])) {
					areCompleted = false;
					break;
				}
			}
			if (areCompleted) {
				AchievementManager.instance.UnlockAchievement(AchievementManager.AvailableAchievement.ForestCompleted);
			}
		}

		// check Farm and Desert (if Farm and Desert are in themeDryLands)
		if (Array.IndexOf(themeDryLands, levelIndex) != -1) {
			areCompleted = true;
			for (int i = 0; i < themeDryLands.Length; i++) {
				if (!SaveGame.GetLevelCompleted(requiredLevelSequence[themeDryLands[i]])) {
					areCompleted = false;
					break;
				}
			}
			if (areCompleted) {
				AchievementManager.instance.UnlockAchievement(AchievementManager.AvailableAchievement.DryLandsCompleted);
			}
		}

		// check Suburb and City (if Suburb and City are in themeCity)
		if (Array.IndexOf(themeCity, levelIndex) != -1) {
			areCompleted = true;
			for (int i = 0; i < themeCity.Length; i++) {
				if (!SaveGame.GetLevelCompleted(requiredLevelSequence[themeCity[i]])) {
					areCompleted = false;
					break;
				}
			}
			if (areCompleted) {
				AchievementManager.instance.UnlockAchievement(AchievementManager.AvailableAchievement.CityCompleted);
			}
		}

		// check LabTutorial and Lab (if they are in themeFactory)
		if (Array.IndexOf(themeFactory, levelIndex) != -1) {
			areCompleted = true;
			for (int i = 0; i < themeFactory.Length; i++) {
				if (!SaveGame.GetLevelCompleted(requiredLevelSequence[themeFactory[i]])) {
					areCompleted = false;
					break;
				}
			}
			if (areCompleted) {
				AchievementManager.instance.UnlockAchievement(AchievementManager.AvailableAchievement.FactoryCompleted);
			}
		}
	}

	void OnApplicationPause(bool pauseStatus) {
		
		if (pauseStatus) {
			// if the game gets paused and we're not in the menu or epilogue, stop recording time for current level
			if (!CurrentLevelIsMenu() && !CurrentLevelIsEpilogue()) {
				HiddenFolksAnalytics.StopRecordingTimeInLevel(CurrentLevel());

				if (SaveGame.HasLevelSessionData(CurrentLevel())) {
					SaveGame.SetCameraData(LevelManager.CurrentLevel(), Camera.main.transform.position, Camera.main.orthographicSize);
				}
			}

			// always save all data
			SaveGame.SaveAllData();
		} else {
			// make sure not to start GameAnalytics for menu
			if (Time.time > 1f && !CurrentLevelIsMenu() && !CurrentLevelIsEpilogue()) {
				HiddenFolksAnalytics.StartRecordingTimeInLevel(LevelManager.CurrentLevel());
			}
		}
	}

	void OnApplicationQuit() {
		OnApplicationPause(true);
	}
}
