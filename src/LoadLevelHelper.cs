/*
 * Inspector-facing entry points that forward level loads and challenge completion to LevelManager,
 * logging instead when no LevelManager instance exists.
 */
using UnityEngine;

public class LoadLevelHelper : MonoBehaviour {

	public float loadLevelDelay;
	
	public bool showEpilogueIfPossible = true;

	public void LoadNextLevel() {
		if (LevelManager.instance) {
			LevelManager.LoadNextLevel(loadLevelDelay);
		} else {
			Debug.Log("No LevelManager was found, so we can't load a level!");
		}
	}

	public void LoadNextLevelAfterEpilogue() {
		if (LevelManager.instance) {
			LevelManager.LoadLevelAfterEpilogue(loadLevelDelay);
		} else {
			Debug.Log("No LevelManager was found, so we can't load a level!");
		}
	}

	/// <summary>
	/// Returns early when the level's challenge is already recorded as completed, so repeated calls
	/// don't re-unlock, resend analytics or reopen the progress popup.
	/// </summary>
	public void FinishChallenge() {
		if (SaveGame.HasLevelSessionData(LevelManager.CurrentLevel()) && SaveGame.GetLevelChallengeCompleted(LevelManager.CurrentLevel())) {
			return;
		}

		if (LevelManager.instance) {
			LevelManager.ChallengeCompleted();
		} else {
			Debug.Log("No LevelManager was found, so we can't finish this challenge!");
		}
	}
}
