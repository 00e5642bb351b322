// The kit of the tests of jobs 20-26: Kit's reset engine and data folder, plus the game's static
// state put back to what a fresh program start has, and the host's scenes to boot.
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public abstract class LateJobsKit : Kit
{
	protected LateJobsKit()
	{
		const BindingFlags S = BindingFlags.NonPublic | BindingFlags.Static;
		typeof(SaveGame).GetField("_instance", S).SetValue(null, null);
		typeof(SoundManager).GetField("volumeMultiplier", S).SetValue(null, 1f);
		Findable.targets.Clear();
		LevelManager.loadInBetween = LevelManager.levelToLoadAfterInBetween = string.Empty;
		LevelManager.loadEpilogue = LevelManager.levelToLoadAfterEpilogue = string.Empty;
		LevelManager.isCustomLevel = LevelManager.isCustomLevelEditor = false;
		I2.Loc.LocalizationManager.CurrentLanguage = "English";
		Cursor.visible = true;
		EngineHost.platform = RuntimePlatform.LinuxPlayer;
		EngineHost.isEditor = false;
		Screen.autorotateToLandscapeLeft = Screen.autorotateToLandscapeRight = true;
		Application.targetFrameRate = -1;
	}

	// The host's scenes, the named one loaded as the player's boot loads the first, with the named
	// settings of the first scene's Sett on.
	protected static void Boot(string scene, params string[] settings)
	{
		Scenes.RegisterAll(settings);
		EngineHost.LoadFirstScene(scene);
		Frames(2);
	}

	protected static string Scene() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

	protected static void Click(Button b)
	{
		b.OnPointerClick(new PointerEventData(EventSystem.current));
		EngineHost.Step();
	}

	protected static T Find<T>(string name) where T : Component
	{
		foreach (GameObject g in EngineHost.AllGameObjects())
			if (g.name == name && g.GetComponent<T>() != null) return g.GetComponent<T>();
		return null;
	}
}
