// The game tests' kit on top of Kit: what a fresh program start has of the game's own static state,
// the host's scenes booted as the player boots them, buttons clicked, taps in screen pixels and a
// save left in the data folder by an earlier session.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public abstract class GameKit : Kit
{
	protected GameKit()
	{
		Fresh();
	}

	// The game's static state as a new process has it (the engine's own is reset by EngineHost.Reset).
	protected static void Fresh()
	{
		Findable.targets.Clear();
		typeof(SaveGame).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		LevelManager.loadInBetween = LevelManager.levelToLoadAfterInBetween = "";
		LevelManager.loadEpilogue = LevelManager.levelToLoadAfterEpilogue = "";
		LevelManager.isCustomLevel = LevelManager.isCustomLevelEditor = false;
	}

	// The player's boot: the host's scenes, the first scene, a second of frames. `before` runs once
	// the first scene is built, before its first frame (Start).
	protected static void Boot(RuntimePlatform platform = RuntimePlatform.LinuxPlayer, Action before = null)
	{
		EngineHost.platform = platform;
		Scenes.RegisterAll();
		EngineHost.LoadFirstScene(LevelManager.menuLevelSelection);
		before?.Invoke();
		EngineHost.RunSeconds(1f);
	}

	protected static string Active => SceneManager.GetActiveScene().name;

	// Loads a level as the game does (fade, load, in-game interface) and waits until it can be played.
	protected static void Go(string level)
	{
		LevelManager.LoadLevel(level);
		EngineHost.RunSeconds(1.5f);
		Assert.Equal(level, Active);
	}

	protected static GameObject Obj(string name) =>
		EngineHost.AllGameObjects().LastOrDefault(g => g.name == name && g.activeInHierarchy);

	protected static T Get<T>(string name) where T : Component => Obj(name).GetComponent<T>();

	// The event system clicks the shown button of that name, as a player's click does.
	protected static void Click(string name)
	{
		Button b = Get<Button>(name);
		b.OnPointerClick(new PointerEventData(EventSystem.current));
		EngineHost.Step();
	}

	// Where an interface object shows on the screen, through its canvas's camera if it has one.
	protected static Vector2 OnScreen(string name)
	{
		Transform t = Obj(name).transform;
		Canvas root = t.GetComponentInParent<Canvas>().rootCanvas;
		return RectTransformUtility.WorldToScreenPoint(root.renderMode == RenderMode.ScreenSpaceOverlay ? null : root.worldCamera, t.position);
	}

	protected static void TapScreen(Vector2 at)
	{
		EngineHost.mousePosition = at;
		EngineHost.mouseButtons[0] = true;
		EngineHost.Step();
		Release();
	}

	// Press at from, move to to in screen pixels over the frames, release there.
	protected static void DragScreen(Vector2 from, Vector2 to, int frames = 20)
	{
		EngineHost.mousePosition = from;
		EngineHost.mouseButtons[0] = true;
		EngineHost.Step();
		for (int i = 1; i <= frames; i++) {
			EngineHost.mousePosition = Vector2.Lerp(from, to, (float)i / frames);
			EngineHost.Step();
		}
		Release();
	}

	// Where the host's levels put their five targets, in world units.
	protected static readonly Vector2[] targetPoints = { new Vector2(-6f, 2.5f), new Vector2(-3f, -2f), new Vector2(0f, 1f), new Vector2(3f, -2.5f), new Vector2(6f, 2f) };

	// Taps the host level's targets by their index (0 to 4).
	protected static void Find(params int[] targets)
	{
		foreach (int i in targets) Tap(targetPoints[i].x, targetPoints[i].y);
	}

	protected static bool InterfaceSoundPlaying => Get<AudioSource>("SoundManager").isPlaying;

	protected static string Text(string name) => Get<Text>(name).text;

	protected string Saved(string file) => File.ReadAllText(Path.Combine(EngineHost.persistentDataPath, file));

	// A save an earlier session left: its sessions (Level(...)) and targets (Target(...)).
	protected static void WriteSave(string lastLevel, string[] levels, params string[] targets)
	{
		File.WriteAllText(Path.Combine(EngineHost.persistentDataPath, "sessions.data"),
			"{\"lastLevelName\":\"" + lastLevel + "\",\"levelSessions\":[" + string.Join(",", levels) + "]}\n");
		File.WriteAllText(Path.Combine(EngineHost.persistentDataPath, "targets.data"),
			"{\"findableData\":[" + string.Join(",", targets) + "]}\n");
	}

	protected static string Level(string level, bool unlocked = true, bool visited = true, bool enoughFound = false, bool challenge = false) =>
		$"{{\"level\":\"{level}\",\"unlocked\":{B(unlocked)},\"visited\":{B(visited)},\"enoughFound\":{B(enoughFound)},\"challengeCompleted\":{B(challenge)}}}";

	protected static string Target(string level, string name, bool found = true) =>
		$"{{\"level\":\"{level}\",\"name\":\"{name}\",\"found\":{B(found)}}}";

	// Levels finished as challenges, the way an earlier session leaves them.
	protected static string[] Done(params string[] levels) => levels.Select(l => Level(l, enoughFound: true, challenge: true)).ToArray();

	static string B(bool b) => b ? "true" : "false";

	protected void NoExceptions() => Assert.DoesNotContain(logs, l => l.Contains("Exception"));
}
