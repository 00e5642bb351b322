/*
 * Shows below the level either how many targets are left before the unlock or a button that loads
 * the next level, the menu or the credits. Start picks which one from the save data. The Show
 * methods set the flags that LoadLevel reads when the button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class LevelProgressPanel : MonoBehaviour {

	public static LevelProgressPanel instance;

	public GameObject targetsLeftPanel;
	public Text targetsLeftLabel;
	public GameObject loadLevelButton;
	public Localize loadLevelButtonLabel;

	bool loadCredits = false;
	bool loadNextLevel = true;

	void Awake () {
		instance = this;
	}

	void Start () {
		// entering a level again shows what its last find showed; levels without targets show nothing until their challenge is done
		string level = LevelManager.CurrentLevel();
		if (!Findable.LevelHasTargets() && !(SaveGame.HasLevelSessionData(level) && SaveGame.GetLevelChallengeCompleted(level))) {
			targetsLeftPanel.SetActive(false);
			loadLevelButton.SetActive(false);
		} else if (Findable.TargetsLeftForUnlock() > 0) {
			ShowTargetsLeft();
		} else if (LevelManager.CurrentLevelIsLastLevel()) {
			ShowLoadLevelButton(false);
		} else {
			// The next level counts as new unless both this level and the next are already
			// completed. In that case the button leads to the menu instead.
			ShowLoadLevelButton(!(SaveGame.GetLevelCompleted(LevelManager.CurrentLevel()) && SaveGame.GetLevelCompleted(LevelManager.NextLevel())));
		}
	}

	public void ShowTargetsLeft () {
		targetsLeftPanel.SetActive(true);
		loadLevelButton.SetActive(false);

		targetsLeftLabel.text = MiniatureTools.InterfaceTools.GetReplacedText("Interface/TargetsLeftForUnlock", "%count%", Findable.TargetsLeftForUnlock().ToString());
	}

	public void ShowLoadLevelButton (bool nextLevelIsNew) {
		// This clears the credits flag, so a later ShowLoadLevelButton overrides an earlier
		// ShowCreditsNext.
		loadCredits = false;
		loadNextLevel = nextLevelIsNew;

		if (nextLevelIsNew) {
			loadLevelButtonLabel.SetTerm("Interface/" + LevelManager.NextLevel() + "-goto");
		} else {
			loadLevelButtonLabel.SetTerm("Interface/Menu");
		}

		targetsLeftPanel.SetActive(false);
		loadLevelButton.SetActive(true);
	}

	public void ShowCreditsNext () {
		loadCredits = true;

		loadLevelButtonLabel.SetTerm("Interface/FindOutWhatsNext");

		targetsLeftPanel.SetActive(false);
		loadLevelButton.SetActive(true);
	}

	// the load button's onClick
	public void LoadLevel () {
		// Credits are checked first, because ShowCreditsNext leaves loadNextLevel as it was.
		if (loadCredits) {
			LevelManager.LoadCredits();
		} else if (loadNextLevel) {
			LevelManager.LoadNextLevel();
		} else {
			LevelManager.LoadMenu();
		}
	}
}
