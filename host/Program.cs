// The start: boots the game as the engine's player did (first scene, frames at 60 a second) and
// takes the player's input as typed commands, one a line.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	const string Help = "commands: tap X Y | drag X1 Y1 X2 Y2 | click NAME | key K... | scroll D | wait SECONDS | dump | quit";

	static TextWriter output;

	public static int Main(string[] args)
	{
		try {
			Run(args, Console.In, Console.Out);
		} catch (ArgumentException e) {
			Console.Error.WriteLine(e.Message);
			return 2;
		}
		return 0;
	}

	// Boots the first scene with the options, then runs the commands read from input until
	// `quit`, the game quitting or the end of input; output gets the log lines and the answers.
	public static void Run(string[] args, TextReader input, TextWriter output)
	{
		Program.output = output;
		quit = false;
		string data = null, platform = null, installMode = null, updateUrl = null;
		List<string> settings = new List<string>();
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
			else if (args[i] == "--platform" && i + 1 < args.Length) platform = args[++i];
			else if (args[i] == "--set" && i + 1 < args.Length) settings.Add(args[++i]);
			else if (args[i] == "--install-mode" && i + 1 < args.Length) installMode = args[++i];
			else if (args[i] == "--update-url" && i + 1 < args.Length) updateUrl = args[++i];
			else throw new ArgumentException("usage: Host [--data DIR] [--platform NAME] [--set SETTING]... [--install-mode NAME] [--update-url URL]");
		}

		RuntimePlatform p;
		if (platform == null)
			p = OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
		else if (!IsName(platform, out p))
			throw new ArgumentException("unknown platform: " + platform + " (one of " + string.Join(", ", Enum.GetNames(typeof(RuntimePlatform))) + ")");
		ApplicationInstallMode install = ApplicationInstallMode.Unknown;
		if (installMode != null && !IsName(installMode, out install))
			throw new ArgumentException("unknown install mode: " + installMode + " (one of " + string.Join(", ", Enum.GetNames(typeof(ApplicationInstallMode))) + ")");
		// the settings a build is made with: Sett's public bool fields
		string[] settingNames = typeof(Sett).GetFields().Where(f => f.FieldType == typeof(bool) && !f.IsStatic).Select(f => f.Name).ToArray();
		foreach (string name in settings)
			if (!settingNames.Contains(name))
				throw new ArgumentException("unknown setting: " + name + " (one of " + string.Join(", ", settingNames) + ")");
		if (data != null)
			EngineHost.persistentDataPath = Path.GetFullPath(data);
		Directory.CreateDirectory(EngineHost.persistentDataPath);

		EngineHost.Reset();
		EngineHost.platform = p;
		EngineHost.installMode = install;
		if (updateUrl != null)
			UpdateCheck.updateCheckURL = updateUrl;
		EngineHost.frameTime = 1f / 60f;
		EngineHost.log = line => output.WriteLine(line);
		EngineHost.mousePosition = new Vector3(EngineHost.screenWidth / 2f, EngineHost.screenHeight / 2f, 0f);
		Scenes.RegisterAll(settings.ToArray());
		SceneManager.sceneLoaded += (s, mode) => output.WriteLine("[Scene] " + s.name + " loaded" + (mode == LoadSceneMode.Additive ? " beside" : ""));

		output.WriteLine("Data folder: " + EngineHost.persistentDataPath + ", platform: " + p);
		EngineHost.LoadFirstScene(LevelManager.menuLevelSelection);
		output.WriteLine(Help);

		// At a terminal the game runs on in real time between commands; other input (a file, a pipe,
		// a test) runs its commands one after the other and time passes by the commands alone.
		bool atTerminal = input == Console.In && !Console.IsInputRedirected;
		if (!atTerminal) {
			EngineHost.RunSeconds(1f);
			string line;
			while ((line = input.ReadLine()) != null && Do(line))
				;
		} else {
			BlockingCollection<string> lines = new BlockingCollection<string>();
			Thread reader = new Thread(() => {
				string l;
				while ((l = input.ReadLine()) != null) lines.Add(l);
				lines.CompleteAdding();
			});
			reader.IsBackground = true;
			reader.Start();
			while (!lines.IsCompleted) {
				string line;
				if (lines.TryTake(out line, (int)(EngineHost.frameTime * 1000))) {
					if (!Do(line)) break;
				} else if (!Frames(1)) {
					break;
				}
			}
		}
		if (!quit)
			Quit();
		output.Flush();
	}

	static bool quit;

	// As a player quits: OnApplicationQuit runs on every object (the game saves), PlayerPrefs saved.
	static void Quit()
	{
		EngineHost.Quit();
		quit = true;
		output.WriteLine("[Quit] saved in " + EngineHost.persistentDataPath);
	}

	// Runs one command; false when the program should end.
	static bool Do(string line)
	{
		string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return true;
		try {
			switch (w[0].ToLowerInvariant()) {
			case "tap":
				Vector3 at = ToScreen(Num(w, 1), Num(w, 2));
				Press(at);
				return Frames(1) && Release();
			case "drag":
				Vector3 from = ToScreen(Num(w, 1), Num(w, 2)), to = ToScreen(Num(w, 3), Num(w, 4));
				Press(from);
				if (!Frames(1)) return false;
				for (int i = 1; i <= 20; i++) {
					Move(Vector3.Lerp(from, to, i / 20f));
					if (!Frames(1)) return false;
				}
				return Release();
			case "click":
				return Click(string.Join(" ", w.Skip(1)));
			case "key":
				KeyCode[] keys = w.Skip(1).Select(k => {
					KeyCode c;
					if (!IsName(k, out c)) throw new FormatException("unknown key: " + k);
					return c;
				}).ToArray();
				EngineHost.HoldKeys(keys);
				return Frames(1);
			case "scroll":
				EngineHost.mouseScrollDelta = new Vector2(0f, Num(w, 1));
				return Frames(1);
			case "wait":
				return Frames(Mathf.Max(1, Mathf.RoundToInt(Num(w, 1) / EngineHost.frameTime)));
			case "dump":
				Dump();
				return true;
			case "quit":
				Quit();
				return false;
			default:
				output.WriteLine("unknown command: " + w[0] + "; " + Help);
				return true;
			}
		} catch (FormatException e) {
			output.WriteLine(e.Message + "; " + Help);
			return true;
		}
	}

	// The enum value of that name, any case; a number is no name.
	static bool IsName<T>(string name, out T value) where T : struct
	{
		return Enum.TryParse(name, true, out value) && !int.TryParse(name, out _);
	}

	static float Num(string[] w, int i)
	{
		float f;
		if (i >= w.Length || !float.TryParse(w[i], NumberStyles.Float, CultureInfo.InvariantCulture, out f))
			throw new FormatException("'" + w[0] + "' needs a number at place " + i);
		return f;
	}

	// Steps n frames; false once the game has asked to quit (Application.Quit), which is then done
	// as a player quits.
	static bool Frames(int n)
	{
		for (int i = 0; i < n; i++) {
			EngineHost.Step();
			if (EngineHost.quitRequested) {
				Quit();
				return false;
			}
		}
		return true;
	}

	// A world point through the level's camera; without a camera the numbers are screen pixels.
	static Vector3 ToScreen(float x, float y)
	{
		Camera cam = Camera.main;
		if (cam == null) return new Vector3(x, y, 0f);
		Vector3 s = cam.WorldToScreenPoint(new Vector3(x, y, 0f));
		return new Vector3(s.x, s.y, 0f);
	}

	// The pointer is the mouse on platforms with one and the first finger on touch platforms.
	static bool touch { get { return Application.isMobilePlatform; } }

	static void Press(Vector3 at)
	{
		EngineHost.mousePosition = at;
		if (touch) EngineHost.touches = new List<Touch> { new Touch { fingerId = 0, position = at } };
		else EngineHost.mouseButtons[0] = true;
	}

	static void Move(Vector3 at)
	{
		EngineHost.mousePosition = at;
		if (touch) EngineHost.touches = new List<Touch> { new Touch { fingerId = 0, position = at } };
	}

	static bool Release()
	{
		EngineHost.mouseButtons[0] = false;
		EngineHost.touches = new List<Touch>();
		return Frames(1);
	}

	// The event system clicks the shown button on the object of that name, as a player's click does.
	static bool Click(string name)
	{
		GameObject go = EngineHost.AllGameObjects().FirstOrDefault(g => g && g.name == name && g.activeInHierarchy && g.GetComponent<Button>() != null);
		if (go == null) {
			string[] shown = EngineHost.AllGameObjects().Where(g => g && g.activeInHierarchy && g.GetComponent<Button>() != null).Select(g => g.name).ToArray();
			output.WriteLine("no shown button named '" + name + "'; shown: " + string.Join(", ", shown));
			return true;
		}
		Button b = go.GetComponent<Button>();
		if (!b.interactable) output.WriteLine("button '" + name + "' is not interactable");
		b.OnPointerClick(new PointerEventData(EventSystem.current));
		return Frames(1);
	}

	// The loaded scenes' active objects, as the hierarchy holds them, with what a player would see.
	static void Dump()
	{
		List<GameObject> roots = EngineHost.AllGameObjects().Where(g => g && g.activeSelf && g.transform.parent == null).ToList();
		StringBuilder sb = new StringBuilder();
		sb.Append("time ").Append(F(Time.time)).Append(" s, frame ").Append(Time.frameCount).AppendLine();
		foreach (IGrouping<string, GameObject> scene in roots.GroupBy(g => g.scene.name)) {
			sb.Append("[").Append(scene.Key).Append(scene.Key == SceneManager.GetActiveScene().name ? "] (active)" : "]").AppendLine();
			foreach (GameObject g in scene) Dump(g.transform, 1, sb);
		}
		output.Write(sb.ToString());
	}

	static void Dump(Transform t, int depth, StringBuilder sb)
	{
		Vector3 at = t.position;
		Canvas canvas = t.GetComponentInParent<Canvas>();
		if (canvas != null && canvas.rootCanvas.renderMode == RenderMode.ScreenSpaceCamera && canvas.rootCanvas.worldCamera != null)
			at = canvas.rootCanvas.worldCamera.WorldToScreenPoint(at);	// a camera canvas's objects where they are on screen
		sb.Append(' ', depth * 2).Append(t.name).Append(" (").Append(F(at.x)).Append(", ").Append(F(at.y)).Append(")");
		foreach (Component c in t.GetComponents<Component>()) {
			Behaviour be = c as Behaviour;
			if (be != null && !be.enabled) continue;
			if (c is SpriteRenderer) {
				SpriteRenderer sr = (SpriteRenderer)c;
				if (sr.enabled && sr.sprite != null) sb.Append(" sprite ").Append(sr.sprite.name).Append(" order ").Append(sr.sortingOrder);
			} else if (c is Image) {
				Image im = (Image)c;
				sb.Append(" image ").Append(im.sprite != null ? im.sprite.name : "-");
			} else if (c is Text) {
				sb.Append(" text \"").Append(((Text)c).text).Append("\"");
			} else if (c is Button) {
				sb.Append(((Button)c).interactable ? " [button]" : " [button, off]");
			} else if (c is Camera) {
				sb.Append(" camera size ").Append(F(((Camera)c).orthographicSize));
			} else if (c is Findable) {
				Findable f = (Findable)c;
				sb.Append(SaveGame.HasFindableData(f) && SaveGame.GetFindableFound(f) ? " target found" : " target");
			}
		}
		sb.AppendLine();
		for (int i = 0; i < t.childCount; i++) {
			Transform ch = t.GetChild(i);
			if (ch.gameObject.activeSelf) Dump(ch, depth + 1, sb);
		}
	}

	static string F(float f)
	{
		return f.ToString("0.##", CultureInfo.InvariantCulture);
	}
}
