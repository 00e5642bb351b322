/*
 * Decides at Start whether a level button is unlocked, then shows a progress dot or a text label
 * for it. The GameObject name is the level key for SaveGame and LevelManager. The checks run in
 * order: first level of requiredLevelSequence, Sett.ings.unlockAllLevels, the saved flag, and
 * finally the neighbouring levels. An unlock found from the neighbours is written back to
 * SaveGame. Play loads the level only when it is unlocked.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectionButton : MonoBehaviour {
	
	public bool comingSoon;
	public Image dot;
	public PlaySound sound;
	bool levelUnlocked = false;
	/// <summary>
	/// Compared with LevelSelectionInterface.lastPlayedVersion. For example, 1.2 against a last
	/// played 1.1 shows a "New" label instead of the dot. The default of 1 never shows the label.
	/// </summary>
	public float newInVersion = 1f;
	
	void Awake () {
	}
	
	void Start () {
		// Coming-soon buttons stop here with levelUnlocked left false, so Play gives the locked
		// sound.
		if (comingSoon) {
			AddLabel("Interface/Soon");
			return;
		}

		if (name == LevelManager.requiredLevelSequence[0]) {
			levelUnlocked = true;
		}

		if (!levelUnlocked && Sett.ings && Sett.ings.unlockAllLevels) levelUnlocked = true;

		if (!levelUnlocked && SaveGame.HasLevelSessionData(name)) {
			levelUnlocked = SaveGame.GetLevelUnlocked(name);
		}

		// Check if this level should be unlocked
		if (!levelUnlocked) {

			// If the previous level is unlocked and its challenge was completed or enough was found, unlock this level.
			bool unlock = false;
			string previous = string.Empty;
			// The first level has no predecessor, so the previous-level check is skipped for it.
			if (name != LevelManager.requiredLevelSequence[0]) {
				previous = LevelManager.PreviousLevel(name);
				bool prevUnlocked = false;
				if (SaveGame.HasLevelSessionData(previous)) {
					prevUnlocked = SaveGame.GetLevelUnlocked(previous);
				}
				if (prevUnlocked) {
					if (SaveGame.GetLevelChallengeCompleted(previous) || SaveGame.GetLevelEnoughFound(previous)) {
						unlock = true;
					}
				}
			}

			string next = string.Empty;
			// A level also unlocks when the level after it is already unlocked. The last level has
			// no successor to check.
			if (!unlock && name != LevelManager.requiredLevelSequence[LevelManager.requiredLevelSequence.Length - 1]) {
				next = LevelManager.NextLevel(name);
				if (SaveGame.HasLevelSessionData(next)) {
					unlock = SaveGame.GetLevelUnlocked(next);
				}
			}

			if (unlock) {
				Debug.Log("Found a level that should be unlocked:" + name + ". Unlocking now!");
				// Creates the save entry if it is missing, then stores the unlock so the
				// saved-flag check finds it next time.
				if (!SaveGame.HasLevelSessionData(name)) {
					SaveGame.AddLevelSessionData(name);
				}
				SaveGame.SetLevelUnlocked(name, true);

				levelUnlocked = true;
			}
		}

		// Set appropriate dot color
		if (levelUnlocked) {

			if (newInVersion > 1f && LevelSelectionInterface.instance.lastPlayedVersion < newInVersion) {
				AddLabel("Interface/New");
			} else {
				// Dot choice: with 0 found, the dot is done if the challenge was completed and
				// available otherwise. When found equals total the dot is done, and in any other
				// case it is in progress. For example, 3 of 10 is in progress. A level with a
				// total of 0 falls into the found == 0 branch first.
				int found = SaveGame.GetFindablesFoundCount(name);
				int total = SaveGame.GetFindablesTotalCount(name);

				if (found == 0) {
					if (SaveGame.HasLevelSessionData(name) && SaveGame.GetLevelChallengeCompleted(name)) {
						dot.sprite = LevelSelectionInterface.instance.levelDone;
					} else {
						dot.sprite = LevelSelectionInterface.instance.levelAvailable;
					}
				} else if (found == total) {
					dot.sprite = LevelSelectionInterface.instance.levelDone;
				} else {
					dot.sprite = LevelSelectionInterface.instance.levelInProgress;
				}
			}
		} else {
			dot.sprite = LevelSelectionInterface.instance.levelLock;
		}
		// Resizes the image to the chosen sprite, since the sprites can differ in size.
		dot.SetNativeSize();
	}

	/// <summary>
	/// Hides the dot and puts a localized label from labelPrefab in its place.
	/// </summary>
	void AddLabel (string term) {
		dot.gameObject.SetActive(false);
		GameObject labObj = (GameObject)Instantiate(LevelSelectionInterface.instance.labelPrefab);
		labObj.transform.SetParent(transform, false);

		I2.Loc.Localize loc = labObj.GetComponentInChildren<I2.Loc.Localize>();
		loc.SetTerm(term);
	}

	public void Play () {
		if (levelUnlocked) {
			LevelManager.LoadLevel(name);
			// The click sound plays only when its sound name is non-empty.
			if (!string.IsNullOrEmpty(sound.sound.name)) {
				sound.Play();
			}
		} else {
			LevelSelectionInterface.instance.PlayLevelStillLockedSound();
		}
	}
}
