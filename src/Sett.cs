using UnityEngine;
using UnityEngine.SceneManagement;

public class Sett : MonoBehaviour {

	public static Sett ings;

	// This is useful when making new levels. Instead of needing to press play on the
	// main menu, players can just press play in edit mode when the current scene is loaded, and get
	// all the main menu elements activated just like as if the MainMenu scene were loaded instead.
	public bool playOpenSceneInEditor;

	public bool unlockAllLevels;

	public bool translationBuild;

	// When testing, we dont want you to be analysed all over the place
	public bool disableAnalytics;

	// Dev specific keyboard shortcuts
	public bool enableDebugShortkeys;

	// you cant move the camera too far way from a level
	public bool allowAnyZoomAndPosition;

	// When taking screenshots
	public bool hideInterface;

	// Turn off steam. Useful when you are debugging.
	public bool disableSteamAPI;

	// Check for updates on start-up
	public bool checkForUpdates;

	public bool resetAfter30Seconds;
	public bool clearSaveGameOnRestart;

	public bool forceEnglish;

	void Awake() {
		// Let only one instance of this class exist in all reality.
		if (Sett.ings != null && Sett.ings != this) {
			GameObject.Destroy(this.gameObject);
		}
		else {
			Sett.ings = this;
			GameObject.DontDestroyOnLoad(this.gameObject);
		}
	}

	void Update() {
		if (!enableDebugShortkeys && Input.GetKey(KeyCode.D) && Input.GetKey(KeyCode.F) && Input.GetKey(KeyCode.G) && Input.GetKeyDown(KeyCode.H)) {
			// keyboard shortcuts to many debugging functions
			enableDebugShortkeys = true;
			disableAnalytics = true;
		}
	}

}
