/*
 * Shows an animated popup after a level milestone and sends its main button to the next level, the
 * menu or the credits. Open or OpenForGameCompleted sets the labels, picks which of three
 * sub-panels is visible, records the destination in loadCredits and loadNextLevel, and starts
 * WaitAndAnimateIn. LoadLevel later reads those flags to choose the destination. OnOpened and
 * OnClosed lock and unlock camera control around the popup and remove the instantiated level
 * preview.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using I2.Loc;
 		
public class LevelProgressPopup : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake, so the popup that woke most recently is the one reached through this
	/// field.
	/// </summary>
	public static LevelProgressPopup instance;
	
	public GameObject[] levelPreviewPrefabs;

	public AnimatableInterfacePanel panel;
	public Localize headerLabel;
	public GameObject levelPreviewPanel;
	public RectTransform levelPreviewLocator;
	/// <summary>
	/// Created from levelPreviewPrefabs in Open and destroyed in OnClosed.
	/// </summary>
	private GameObject levelPreview;
	public Localize nextLevelNameLabel;
	public GameObject menuPreviewPanel;
	public GameObject gameCompletedPanel;
	
	public GameObject nextLevelButton;

	public Localize nextLevelButtonLabel;
	public Localize stayHereButtonLabel;

	/// <summary>
	/// LoadLevel checks this before loadNextLevel. Once OpenForGameCompleted sets it, nothing in
	/// this class clears it, so LoadLevel goes to the credits from then on.
	/// </summary>
	bool loadCredits = false;
	bool loadNextLevel = true;

	void Awake () {
		instance = this;

		// Starts the panel's out animation right away, so the popup begins hidden.
		Close();
	}

	void Update () {
		// A press outside the UI closes the popup only when the panel is fully in and no animation
		// is running.
		if (panel.isAtOne && !panel.isAnimating && Inp.ut.firstDown && !Inp.ut.isOverUI) {
			Close();
		}
	}

	public void Open (bool foundAll = false, bool completedChallenge = false, bool goToNextLevel = false) {
		panel.gameObject.SetActive(true);
		loadNextLevel = goToNextLevel;
		
		if (loadNextLevel) {
			levelPreviewPanel.SetActive(true);
			menuPreviewPanel.SetActive(false);
			gameCompletedPanel.SetActive(false);

			GameObject pref = null;

			// Picks the preview prefab whose GameObject name equals LevelManager.NextLevel(), and
			// the first match wins. If nothing matches, an error is logged and no preview is
			// created.
			foreach (GameObject g in levelPreviewPrefabs) {
				if (g.name == LevelManager.NextLevel()) {
					pref = g;
					break;
				}
			}

			if (pref) {
				levelPreview = (GameObject)Instantiate(pref);
				levelPreview.transform.SetParent(levelPreviewLocator, false);

				MiniatureTools.LevelTools.SortDepthRelativeToOutmost(levelPreview.GetComponentsInChildren<SpriteRenderer>(), 1);
			} else {
				Debug.LogError("No prefab for level icon with name " + LevelManager.NextLevel() + " was found...");
			}
		
		// The term is built from the level name. For example, a next level named "Forest" gives
		// "Interface/Forest-name".
		nextLevelNameLabel.SetTerm("Interface/" + LevelManager.NextLevel() + "-name");
		} else {
			menuPreviewPanel.SetActive(true);
			levelPreviewPanel.SetActive(false);
			gameCompletedPanel.SetActive(false);
		}

		// The header is chosen by priority: foundAll, then completedChallenge, then the plain
		// case. Only the plain case changes the header with goToNextLevel. In every branch the
		// button reads "Interface/<next>-goto" when goToNextLevel is true and "Interface/Menu"
		// otherwise.
		if (foundAll) {
			headerLabel.SetTerm("Interface/AllTargetsFound");
			stayHereButtonLabel.SetTerm("Interface/StayHereLonger");
			if (goToNextLevel) {
				nextLevelButtonLabel.SetTerm("Interface/" + LevelManager.NextLevel() + "-goto");
			} else {
				nextLevelButtonLabel.SetTerm("Interface/Menu");				
			}
		} else if (completedChallenge) {
			headerLabel.SetTerm("Interface/ChallengeFinished");
			stayHereButtonLabel.SetTerm("Interface/StayHereLonger");
			if (goToNextLevel) {
				nextLevelButtonLabel.SetTerm("Interface/" + LevelManager.NextLevel() + "-goto");
			} else {
				nextLevelButtonLabel.SetTerm("Interface/Menu");				
			}
		} else {
			stayHereButtonLabel.SetTerm("Interface/StayInThisArea");
			if (goToNextLevel) {
				headerLabel.SetTerm("Interface/NextAreaUnlocked");
				nextLevelButtonLabel.SetTerm("Interface/" + LevelManager.NextLevel() + "-goto");
			} else {
				headerLabel.SetTerm("Interface/AllAreasPlayed");
				nextLevelButtonLabel.SetTerm("Interface/Menu");				
			}
		}

		// The panel animates in only after the 1.5 second wait in WaitAndAnimateIn.
		StartCoroutine(WaitAndAnimateIn());
	}

	/// <summary>
	/// Leaves loadNextLevel and stayHereButtonLabel as they were and shows only the game-completed
	/// sub-panel.
	/// </summary>
	public void OpenForGameCompleted () {
		loadCredits = true;
		panel.gameObject.SetActive(true);

		headerLabel.SetTerm("Interface/CompletedTheGame");
		nextLevelButtonLabel.SetTerm("Interface/FindOutWhatsNext");

		levelPreviewPanel.SetActive(false);
		menuPreviewPanel.SetActive(false);
		gameCompletedPanel.SetActive(true);

		StartCoroutine(WaitAndAnimateIn());
	}

	/// <summary>
	/// Chooses the destination in this order: credits, then next level, then menu.
	/// </summary>
	public void LoadLevel () {
		if (loadCredits) {
			LevelManager.LoadCredits();
		} else if (loadNextLevel) {
			LevelManager.LoadNextLevel();
		} else {
			LevelManager.LoadMenu();
		}
	}

	public void Close () {
		panel.AnimateOut();
		if (CameraBehaviour.instance) CameraBehaviour.instance.SetControllable(true);
	}

	public void OnCancel () {
		// Gives camera control back without starting the out animation.
		if (CameraBehaviour.instance) CameraBehaviour.instance.SetControllable(true);
	}

	public void OnOpened () {
		// On tvOS, focus moves to the next-level button so a remote can press it.
		if (Application.platform == RuntimePlatform.tvOS) {
			EventSystem.current.SetSelectedGameObject(nextLevelButton);
		}

		if (CameraBehaviour.instance) CameraBehaviour.instance.SetControllable(false);
	}

	public void OnClosed () {
		// Removes the preview made in Open before the panel is deactivated, so reopening the popup
		// does not stack previews.
		Destroy(levelPreview);

		panel.gameObject.SetActive(false);
	}

	IEnumerator WaitAndAnimateIn () {
		yield return new WaitForSeconds(1.5f);
		panel.AnimateIn();
	}
}
