/*
 * Keeps game progress in three serializable containers: findables per level with a found flag,
 * session state per level, and achievements queued for unlocking. A lazily created singleton loads
 * each container from its own JSON file under Application.persistentDataPath on first use of any
 * static member, creating and saving empty ones when loading yields nothing. The static setters
 * change only memory; data reaches disk through SaveAllData, SaveFindableData or
 * SaveAchievementData. Entries are found by linear scans over arrays, and each addition copies the
 * array into one a slot larger.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

public class SaveGame {

	/// <summary>
	/// Backing field for instance; it is assigned before LoadAllData runs, so the SaveAllData and
	/// ClearAllData calls made during loading reach this same object instead of creating another.
	/// </summary>
	private static SaveGame _instance;
	private SaveGame.LevelSessionDataContainer sessionData;
	private SaveGame.FindableDataContainer findableData;
	private SaveGame.AchievementDataContainer achievementData;

	#region [Misc functions]

	private static SaveGame instance {
		get {
			if (_instance == null) {
				_instance = new SaveGame();
				_instance.LoadAllData();
			}
			return _instance;
		}
		set {
			_instance = value;
		}
	}

	/// <summary>
	/// Writes all three containers, each to its own file; callers must invoke a save after the
	/// setters for their changes to persist.
	/// </summary>
	public static void SaveAllData() {
		instance.Save(instance.findableData, "/targets.data");
		instance.Save(instance.sessionData, "/sessions.data");
		SaveAchievementData();
	}

    public static void SaveAchievementData() {
        instance.Save(instance.achievementData, "/achievements.data");
    }

    public static void SaveFindableData() {
        instance.Save(instance.findableData, "/targets.data");
    }

    private void LoadAllData() {

		// With the reset setting on, existing files are not read at all: empty containers replace
		// them and are written at once.
		if (Sett.ings && Sett.ings.clearSaveGameOnRestart) {
			SaveGame.ClearAllData(true);
			return;
		}

		// Set when any container had to be created fresh, so the files get written and the next
		// start finds them.
		bool resaveData = false;

		// Load yields null when both the file and the PlayerPrefs key are missing or the JSON
		// can't be parsed, and a fresh container is used instead.
		findableData = Load<SaveGame.FindableDataContainer>("/targets.data") as SaveGame.FindableDataContainer;
		if (findableData == null) {
			findableData = new SaveGame.FindableDataContainer();
			resaveData = true;
		}

		sessionData = Load<SaveGame.LevelSessionDataContainer>("/sessions.data") as SaveGame.LevelSessionDataContainer;
		if (sessionData == null) {
			sessionData = new SaveGame.LevelSessionDataContainer();
			resaveData = true;
		}

        achievementData = Load<SaveGame.AchievementDataContainer>("/achievements.data") as SaveGame.AchievementDataContainer;
        if (achievementData == null) {
            achievementData = new SaveGame.AchievementDataContainer();
            resaveData = true;
        }

        if (resaveData) {
			SaveGame.SaveAllData();
		}

	}

	public static void ClearAllData(bool saveImmediately = false) {
		instance.findableData = new SaveGame.FindableDataContainer();
		instance.sessionData = new SaveGame.LevelSessionDataContainer();
		// A cleared save records when it was reset, in round-trip format; a container built any
		// other way keeps DateTimeOffset.MinValue.
		instance.sessionData.lastResetTimeUtc = System.DateTimeOffset.UtcNow.ToString("o");
        instance.achievementData = new SaveGame.AchievementDataContainer();
        if (saveImmediately) {
			SaveGame.SaveAllData();
		}
	}

	#endregion

	#region [Load and save from CPU to HDD]

	/// <summary>
	/// Serializes with JsonUtility and overwrites the file; failures are only logged, so callers
	/// never learn that a save did not happen.
	/// </summary>
	private void Save<T>(T data, string relativePath) {
		string json = JsonUtility.ToJson(data);
		try {
			// ToJson without pretty print produces a single line, which is what the single
			// ReadLine in Load expects.
			System.IO.StreamWriter writer = System.IO.File.CreateText(Application.persistentDataPath + relativePath);
			writer.WriteLine(json);
			writer.Close();
		}
		catch (System.Exception e) {
			Debug.LogError(e);
		}
	}

	/// <summary>
	/// Reads JSON for T from the file, or from PlayerPrefs under the same relative path when no
	/// file exists, and returns null when neither is present or parsing fails.
	/// </summary>
	private object Load<T>(string relativePath) {
		string json = string.Empty;
		object data = null;
		if (System.IO.File.Exists(Application.persistentDataPath + relativePath)) {
			try {
				System.IO.StreamReader reader = System.IO.File.OpenText(Application.persistentDataPath + relativePath);
				// Only the first line is read, matching the one line that Save writes.
				json = reader.ReadLine();
				reader.Close();
			}
			catch (System.Exception e) {
				Debug.LogError(e);
			}
		}
		else if (PlayerPrefs.HasKey(relativePath)) {
			json = PlayerPrefs.GetString(relativePath);
		}
		else {
			return data;
		}

		try {
			data = JsonUtility.FromJson<T>(json);
		}
		catch (System.Exception e) {
			Debug.LogError(e);
		}
		// a save file that is there but can't be read is moved aside, so the fresh data saved next doesn't replace it
		if (data == null && System.IO.File.Exists(Application.persistentDataPath + relativePath)) {
			try {
				// File.Move throws when the target exists, so an older .unreadable copy is deleted
				// first and only the latest bad file is kept.
				System.IO.File.Delete(Application.persistentDataPath + relativePath + ".unreadable");
				System.IO.File.Move(Application.persistentDataPath + relativePath, Application.persistentDataPath + relativePath + ".unreadable");
			}
			catch (System.Exception e) {
				Debug.LogError(e);
			}
		}
		return data;
	}

	#endregion

	#region [Find targets]
	
	/// <summary>
	/// Entries are matched by the findable's scene name and object name, not by reference.
	/// </summary>
	public static bool HasFindableData(Findable findable) {
		FindableData fd = instance.findableData.GetData(findable);

		if (fd != null) {
			return true;
		}
		else {
			return false;
		}
	}

	/// <summary>
	/// Registers a findable once, as not found; a second call for the same scene and name only logs
	/// a warning.
	/// </summary>
	public static void AddFindableData(Findable findable) {
		FindableData fd = instance.findableData.GetData(findable);
		
		if (fd != null) {
			Debug.LogWarning("Tried adding findable data while there is already an entry of this findable in the data!");
		}
		else {
			instance.findableData.AddFindableData(new FindableData(findable));
		}

	}

	public static void SetFindableFound(Findable findable, bool found) {
        // The findable must already have an entry from AddFindableData; otherwise GetData returns
        // null and this line throws.
        instance.findableData.GetData(findable).found = found;
	}

	public static bool GetFindableFound(Findable findable) {
		return instance.findableData.GetData(findable).found;
	}

	/// <summary>
	/// Counts the level's entries marked found; together with GetFindablesTotalCount this gives
	/// progress such as 3 of 5.
	/// </summary>
	public static int GetFindablesFoundCount(string levelName) {
		int i = 0;
		for (int j = 0; j < instance.findableData.findableData.Length; j++) {
			if ((instance.findableData.findableData[j].level == levelName) &&
				(instance.findableData.findableData[j].found)) {
				i++;
			}
		}
		return i;
	}

	public static int GetFindablesTotalCount(string levelName) {
		int i = 0;
		for (int j = 0; j < instance.findableData.findableData.Length; j++) {
			if (instance.findableData.findableData[j].level == levelName) {
				i++;
			}
		}
		return i;
	}

	/// <summary>
	/// Verify that all findables in this level's save data are actually in the level.
	/// This can be used to change/update the findable count, were some findables
	/// removed from the level.
	/// </summary>
	public static void VerifyFindables(string levelName) {
		List<FindableData> newFindableDataArray = null;
		// Walks backwards so that RemoveAt on the copy, which is taken before any removal, still
		// lines up with the original indices: removing index 4 leaves indices 0 to 3 unchanged.
		for (int j = instance.findableData.findableData.Length - 1; j >= 0; j--) {
			if (instance.findableData.findableData[j].level != levelName) {
				continue;
			}

			if (!Findable.HasFindableById(instance.findableData.findableData[j].name)) {
				// The copy is made only at the first stale entry, so a level with nothing to
				// remove allocates nothing and skips the save.
				if (newFindableDataArray == null) {
					newFindableDataArray = new List<FindableData>(instance.findableData.findableData);
				}
				Debug.Log("Removing saved data for old target: " + instance.findableData.findableData[j].name);
				newFindableDataArray.RemoveAt(j);
			}
		}
		if (newFindableDataArray != null) {
			instance.findableData.findableData = newFindableDataArray.ToArray();
			SaveFindableData();
		}
	}
	#endregion

	#region [LevelSessionData]

	public static void SetLastLevel(string levelName) {
		instance.sessionData.lastLevelName = levelName;
	}

	public static string GetLastLevel() {
		return instance.sessionData.lastLevelName;
	}

	public static bool HasLevelSessionData(string levelName) {
		for (int j = 0; j < instance.sessionData.levelSessions.Length; j++) {
			if (instance.sessionData.levelSessions[j].level == levelName) {
				return true;
			}
		}
		return false;
	}

	public static void AddLevelSessionData(string levelName) {
		LevelSessionData lsd = instance.sessionData.GetData(levelName);
		
		if (lsd != null) {
			Debug.LogWarning("Tried adding level session data while there is already an entry of this level in the data!");
		}
		else {
			instance.sessionData.AddSessionData(new LevelSessionData(levelName));
		}

	}

	/// <summary>
	/// Like the other per-level accessors below, this needs an entry created by
	/// AddLevelSessionData; for an unknown level GetData returns null and the access throws.
	/// </summary>
	public static void SetCameraData(string levelName, Vector3 cameraPosition, float orthographicSize) {
		LevelSessionData lsd = instance.sessionData.GetData(levelName);

		lsd.cameraPosition = cameraPosition;
		lsd.cameraOrthographicSize = orthographicSize;
	}

	public static Vector3 GetLastCameraPosition(string levelName) {
		LevelSessionData lsd = instance.sessionData.GetData(levelName);
		return lsd.cameraPosition;
	}

	public static float GetLastCameraOrthographicSize(string levelName) {
		LevelSessionData lsd = instance.sessionData.GetData(levelName);
		return lsd.cameraOrthographicSize;
	}

	/// <summary>
	/// Adds to the stored time rather than replacing it, so callers pass the time spent since their
	/// last call.
	/// </summary>
	public static void AddTimeSpentInLevel(string levelName, float timeSpent) {
		LevelSessionData lsd = instance.sessionData.GetData(levelName);
		lsd.timeSpent += timeSpent;
	}

	public static float GetTimeSpentInLevel(string levelName) {
		LevelSessionData lsd = instance.sessionData.GetData(levelName);
		return lsd.timeSpent;
	}

	public static void SetLevelUnlocked(string levelName, bool unlocked) {
		instance.sessionData.GetData(levelName).unlocked = unlocked;
	}

	public static bool GetLevelUnlocked(string levelName) {
		return instance.sessionData.GetData(levelName).unlocked;
	}

	public static void SetLevelChallengeCompleted(string levelName, bool challengeCompleted) {
		instance.sessionData.GetData(levelName).challengeCompleted = challengeCompleted;
	}

	public static bool GetLevelChallengeCompleted(string levelName) {
		return instance.sessionData.GetData(levelName).challengeCompleted;
	}

	public static void SetLevelVisited(string levelName, bool visited) {
		instance.sessionData.GetData(levelName).visited = visited;
	}

	public static bool GetLevelVisited(string levelName) {
		return instance.sessionData.GetData(levelName).visited;
	}

	public static void SetLevelEnoughFound(string levelName, bool enoughFound) {
		instance.sessionData.GetData(levelName).enoughFound = enoughFound;
	}

	public static bool GetLevelEnoughFound(string levelName) {
		return instance.sessionData.GetData(levelName).enoughFound;
	}

	/// <summary>
	/// A level counts as completed only if it has session data and is unlocked and visited. When it
	/// has findables, all of them must be found, so 5 of 5 gives true and 4 of 5 gives false; a
	/// level with no findable entries uses its challenge flag instead.
	/// </summary>
	public static bool GetLevelCompleted(string levelName) {
		if (!HasLevelSessionData(levelName)) {
			return false;
		}
		if (!GetLevelUnlocked(levelName)) {
			return false;
		}
		if (!GetLevelVisited(levelName)) {
			return false;
		}
		int findablesInLevel = GetFindablesTotalCount(levelName);

		if (findablesInLevel > 0) {
			return (GetFindablesFoundCount(levelName) == findablesInLevel);
		}
		else {
			return GetLevelChallengeCompleted(levelName);
		}

	}

	/// <summary>
	/// Every level in LevelManager.requiredLevelSequence must be completed; an empty sequence makes
	/// this true.
	/// </summary>
	public static bool GetGameCompleted() {
		for (int q = 0; q < LevelManager.requiredLevelSequence.Length; q++) {
			if (!GetLevelCompleted(LevelManager.requiredLevelSequence[q])) {
				return false;
			}
		}
		
		return true;
	}

	/// <summary>
	/// Verify that all levels in this save data file is actually real levels.
	/// If they are not, they will be removed. This prevents e.g. when a level is renamed,
	/// the player gets the level stuck, because he cannot select it anymore, nor remove the
	/// save file in an easy way without starting over the entire game from the beginning.
	/// </summary>
	public static void VerifyLevels() {
		List<LevelSessionData> newLevelSessionDataArray = null;
		// Uses the same backward walk and lazy copy as VerifyFindables, but the removal is saved
		// with SaveAllData, which rewrites all three files.
		for (int j = instance.sessionData.levelSessions.Length - 1; j >= 0; j--) {
			// if this level doesn't exist
			if (!LevelManager.HasLevel(instance.sessionData.levelSessions[j].level)) {
				if (newLevelSessionDataArray == null) {
					newLevelSessionDataArray = new List<LevelSessionData>(instance.sessionData.levelSessions);
				}
				Debug.Log("Removing saved data for old level: " + instance.sessionData.levelSessions[j].level);
				newLevelSessionDataArray.RemoveAt(j);
			}
		}
		if (newLevelSessionDataArray != null) {
			instance.sessionData.levelSessions = newLevelSessionDataArray.ToArray();
			SaveAllData();
		}
	}
	#endregion

	#region [Achievement data]
    /// <summary>
    /// Queues an achievement for later unlock, at most once per id; the queue is written only when
    /// the caller saves.
    /// </summary>
    public static void AddAchievementToUnlock(string achievementId) {
        if (instance.achievementData.achievementData.Any(x => x.achievementId == achievementId)) {
            // This shouldn't trigger unless the json data file isn't up to speed or some other random corruption.
            Debug.Log("Achievement " + achievementId + " already in save file");
            return;
        }

        AchievementData newAchievementData = new AchievementData {
            achievementId = achievementId
        };

        instance.achievementData.AddAchievementData(newAchievementData);
    }
	
    public static bool HasAchievementData(string achievementId) {
        return instance.achievementData.HasAchievementData(achievementId);
    }

    /// <summary>
    /// Returns the current array itself; RemoveAchievementData builds a new array, so a caller
    /// looping over this result is not disturbed by removals made meanwhile.
    /// </summary>
    public static AchievementData[] GetAchievementsToUnlock() {
        return instance.achievementData.achievementData;
    }

    public static void RemoveAchievementData(string achievementId) {
        instance.achievementData.RemoveAchievementData(achievementId);
    }
    #endregion

    #region [Merge savegames]
    /// <summary>
    /// Combines the data read from the target and session files into the loaded containers.
    /// Findables and levels missing here are added; for ones already present, the flags are ORed so
    /// progress made in either copy is kept, and the larger time spent wins. Achievements are left
    /// untouched, and the result is saved at once.
    /// </summary>
    private void MergeSaveGames() {
		SaveGame.FindableDataContainer otherFindableDataContainer = Load<SaveGame.FindableDataContainer>("/targets.data") as SaveGame.FindableDataContainer;
		SaveGame.LevelSessionDataContainer otherSessionDataContainer = Load<SaveGame.LevelSessionDataContainer>("/sessions.data") as SaveGame.LevelSessionDataContainer;

		// for all the findables found
		foreach (FindableData otherFindableData in otherFindableDataContainer.findableData) {

			FindableData ownFindableData = findableData.HasFindableData(otherFindableData.level, otherFindableData.name);

			if (ownFindableData == null) {
				findableData.AddFindableData(otherFindableData);
			}
			else {
				ownFindableData.found = otherFindableData.found || ownFindableData.found;
			}
		}

		// for the all level sessions
		foreach (LevelSessionData otherLevelSessionData in otherSessionDataContainer.levelSessions) {
			LevelSessionData ownLevelSessionData = sessionData.GetData(otherLevelSessionData.level);

			if (ownLevelSessionData == null) {
				// if there is no data about this level in our own savegame, add it
				sessionData.AddSessionData(otherLevelSessionData);
			}
			else {
                ownLevelSessionData.unlocked = otherLevelSessionData.unlocked || ownLevelSessionData.unlocked;
                ownLevelSessionData.challengeCompleted = otherLevelSessionData.challengeCompleted || ownLevelSessionData.challengeCompleted;
				ownLevelSessionData.enoughFound = otherLevelSessionData.enoughFound || ownLevelSessionData.enoughFound;
				ownLevelSessionData.visited = otherLevelSessionData.visited || ownLevelSessionData.visited;
				// pick the one where the player spent most time
				ownLevelSessionData.timeSpent = Mathf.Max(otherLevelSessionData.timeSpent, ownLevelSessionData.timeSpent);
			}
		}

		Debug.Log("Merged savegame.");
		SaveAllData();
	}
	#endregion

	#region [Data structure classes]

	[System.Serializable]
	public class LevelSessionData {
		public string level = "undefined";
        public bool unlocked = false;
        public bool visited = false;
        public bool enoughFound = false;
        public bool challengeCompleted = false;
        /// <summary>
        /// Defaults to (0, 0, -10) with orthographic size 0 until SetCameraData is called.
        /// </summary>
        public Vector3 cameraPosition = Vector3.back * 10f;
		public float cameraOrthographicSize = 0f;
		public float timeSpent = 0f;
		public LevelSessionData() {}
		public LevelSessionData(string level) {
			this.level = level;
		}
		public LevelSessionData(string level, Vector3 cameraPosition, float cameraOrthographicSize) {
			this.level = level;
			this.cameraPosition = cameraPosition;
			this.cameraOrthographicSize = cameraOrthographicSize;
		}
	}

	[System.Serializable]
	public class LevelSessionDataContainer {
		/// <summary>
		/// A new container takes the active scene's name when it is constructed, so fresh or
		/// cleared save data starts on the current level.
		/// </summary>
		public string lastLevelName = SceneManager.GetActiveScene().name;
		public string lastResetTimeUtc = System.DateTimeOffset.MinValue.ToString("o");
		public LevelSessionData[] levelSessions = new LevelSessionData[0];
		public LevelSessionDataContainer() {}
		/// <summary>
		/// Grows the array by one and appends; no check for an existing entry of the same level is
		/// made here, which AddLevelSessionData does first.
		/// </summary>
		public void AddSessionData(LevelSessionData lsd) {
			LevelSessionData[] newLevelSessions = new LevelSessionData[levelSessions.Length + 1];
			for (int i = 0; i < levelSessions.Length; i++) {
				newLevelSessions[i] = levelSessions[i];
			}
			newLevelSessions[newLevelSessions.Length - 1] = lsd;
			levelSessions = newLevelSessions;
		}
		/// <summary>
		/// Returns the first entry with this level name, or null when there is none.
		/// </summary>
		public LevelSessionData GetData(string levelName) {
			for (int i = 0; i < levelSessions.Length; i++) {
				if (levelSessions[i].level == levelName) {
					return levelSessions[i];
				}
			}

			return null;
		}
	}

	[System.Serializable]
	public class FindableData {
		public string level = "undefined";
		public string name = "undefined";
		public bool found;
		public FindableData() {}
		/// <summary>
		/// The key is the findable's scene name plus its object name, which GetData later compares
		/// against.
		/// </summary>
		public FindableData(Findable findable) {
			level = findable.gameObject.scene.name;
			name = findable.name;
			found = false;
		}
	}

	[System.Serializable]
	public class FindableDataContainer {
		public FindableData[] findableData = new FindableData[0];
		public FindableDataContainer() {}
		public void AddFindableData(FindableData fd) {
			FindableData[] newFindableData = new FindableData[findableData.Length + 1];
			for (int i = 0; i < findableData.Length; i++) {
				newFindableData[i] = findableData[i];
			}
			newFindableData[newFindableData.Length - 1] = fd;
			findableData = newFindableData;
		}

		/// <summary>
		/// Looks up by level and name strings rather than by a Findable, returning the entry or
		/// null.
		/// </summary>
		public FindableData HasFindableData(string level, string name) {
			for (int i = 0; i < findableData.Length; i++) {
				if (findableData[i].level == level &&
					findableData[i].name == name) {
					return findableData[i];
				}
			}
			return null;
		}

		public FindableData GetData(Findable findable) {
			for (int i = 0; i < findableData.Length; i++) {
				if (findableData[i].level == findable.gameObject.scene.name &&
					findableData[i].name == findable.name) {
					return findableData[i];
				}
			}

			return null;
		}
	}

    [System.Serializable]
    public class AchievementData {
        public string achievementId = "undefined";
        public AchievementData() { }
        public AchievementData(string achievementId) {
            this.achievementId = achievementId;
        }
    }

    [System.Serializable]
    public class AchievementDataContainer {
        public AchievementData[] achievementData = new AchievementData[0];
        public AchievementDataContainer() { }
        public void AddAchievementData(AchievementData data) {
            AchievementData[] newAchievementData = new AchievementData[achievementData.Length + 1];
            for (int i = 0; i < achievementData.Length; i++) {
                newAchievementData[i] = achievementData[i];
            }
            newAchievementData[newAchievementData.Length - 1] = data;
            achievementData = newAchievementData;
        }

        public bool HasAchievementData(string achievementId) {
            foreach (AchievementData data in achievementData) {
                if (data.achievementId == achievementId) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Removes every entry with this id, not just the first, and replaces the array.
        /// </summary>
        public void RemoveAchievementData(string achievementId) {
            List<AchievementData> achievementList = achievementData.ToList();
            achievementList.RemoveAll(x => x.achievementId == achievementId);
            achievementData = achievementList.ToArray();
        }

        public void ClearAchievementData() {
            achievementData = new AchievementData[0];
        }
    }

    #endregion

}
