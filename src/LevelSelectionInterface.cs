/*
 * Holds the sprites and label prefab that every level button reads, and the last played version
 * used to mark new levels. Awake reads LastPlayedVersion from PlayerPrefs before the buttons'
 * Start runs, and OnDestroy stores the current version. On tvOS it sets the first focused button
 * and moves focus during the reset confirmation.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LevelSelectionInterface : MonoBehaviour {

	public static LevelSelectionInterface instance;

	public Sprite levelLock;
	public Sprite levelAvailable;
	public Sprite levelInProgress;
	public Sprite levelDone;

	public GameObject labelPrefab;

	public Sprite rectangleWithBottomLine;

	public GameObject levelSelectionFirstSelected;

	public GameObject buttonsPanel;
	public GameObject resetButton;
	public GameObject resetAreYouSure;
	public GameObject resetButtonNo;
	public GameObject bottomCanvas; // level nav buttons

	/// <summary>
	/// Not serialized, so the inspector cannot override it. The value comes only from Awake.
	/// </summary>
	[NonSerialized]
	public float lastPlayedVersion = 1f;

	void Awake () {
		instance = this;

		// With no stored key, the current Application.version is parsed. Parsing uses the
		// invariant culture, so "1.5" reads the same on systems that use comma decimals. A string
		// that is not a float, such as "1.2.3", gives 100, which is larger than typical
		// newInVersion values, so no "New" labels appear.
		if (!float.TryParse(PlayerPrefs.GetString("LastPlayedVersion", Application.version), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out lastPlayedVersion)) {
			lastPlayedVersion = 100f;
		}

	}

	void Start () {
		if (Application.platform == RuntimePlatform.tvOS) {
			LevelSelectionButton[] allLevelButtons = FindObjectsOfType<LevelSelectionButton>();
			bool foundHolder = false;
			// Walks requiredLevelSequence in order and focuses the first level whose button exists
			// and is not completed. The inner break stops at the first button with a matching
			// name, even when that level is completed. If no level qualifies,
			// levelSelectionFirstSelected gets focus.
			for (int i = 0; i < LevelManager.requiredLevelSequence.Length; i++) {
				for (int ii = 0; ii < allLevelButtons.Length; ii++) {
					if (LevelManager.requiredLevelSequence[i] == allLevelButtons[ii].name) {
						if (!SaveGame.GetLevelCompleted(allLevelButtons[ii].name)) {
							foundHolder = true;
							EventSystem.current.SetSelectedGameObject(allLevelButtons[ii].gameObject);
						}
						break;
					}
				}
				if (foundHolder) break;
			}

			if (!foundHolder) EventSystem.current.SetSelectedGameObject(levelSelectionFirstSelected);
		}
	}

	public void ToggleResetInterface () {
		// Uses buttonsPanel.activeSelf as the toggle state, swapping it with the confirmation
		// panel.
		if (buttonsPanel.activeSelf) {
			buttonsPanel.SetActive(false);
			resetAreYouSure.SetActive(true);
			if (Application.platform == RuntimePlatform.tvOS) {
				EventSystem.current.SetSelectedGameObject(resetButtonNo);
			}
		} else {
			resetAreYouSure.SetActive(false);
			buttonsPanel.SetActive(true);
			if (Application.platform == RuntimePlatform.tvOS) {
				EventSystem.current.SetSelectedGameObject(resetButton);
			}
		}
	}

	public void ResetGame () {
		// Clears all saved data before loading the first level.
		SaveGame.ClearAllData();
		LevelManager.LoadFirstLevel();
	}

	public void PlayButtonSound () {
		SoundManager.PlayInterfaceSound(new Sound("Toot"));
	}

	public void PlayLevelStillLockedSound () {
		SoundManager.PlayInterfaceSound(new Sound("Error"));
	}

	public void LoadCredits () {
		LevelManager.LoadCredits();
	}

	public void QuitGame () {
		Application.Quit();
	}

	void OnDestroy () {
		// The version is stored on every platform except the macOS standalone player.
		if (Application.platform != RuntimePlatform.OSXPlayer) {
			PlayerPrefs.SetString("LastPlayedVersion", Application.version);
			PlayerPrefs.Save();
		}
	}
}
