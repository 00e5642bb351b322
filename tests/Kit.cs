// The tests' shared kit. Each test class derives from Kit, so each test starts from a reset engine
// with its own data folder, a level camera 10 units high at 0,0, the input and tap handling, and
// the log lines caught in `logs`.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public abstract class Kit
{
	protected readonly List<string> logs = new List<string>();

	protected Kit()
	{
		EngineHost.persistentDataPath = Directory.CreateTempSubdirectory("tests").FullName;
		EngineHost.Reset();
		EngineHost.platform = RuntimePlatform.LinuxPlayer;
		EngineHost.deviceModel = "PC";
		EngineHost.log = logs.Add;
		GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
		cam.transform.position = new Vector3(0f, 0f, -10f);
		cam.AddComponent<Camera>().orthographicSize = 5f;
		cam.AddComponent<CameraBehaviour>();
		new GameObject("Inp").AddComponent<Inp>();
		GameObject smoke = new GameObject("TapSmoke");
		smoke.SetActive(false);
		new GameObject("InteractionManager").AddComponent<InteractionManager>().tapSmoke = smoke;
	}

	// An object at x, y (local to parent) holding T, its fields set before it wakes, as a scene
	// loads it.
	protected static T Make<T>(string name, float x = 0f, float y = 0f, Action<T> set = null, Transform parent = null) where T : Component
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, 0f);
		T t = go.AddComponent<T>();
		set?.Invoke(t);
		go.SetActive(true);
		return t;
	}

	protected static GameObject Child(Transform parent, string name, float x = 0f, float y = 0f)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, 0f);
		return go;
	}

	protected static Sprite Spr(string name, int w = 100, int h = 100)
	{
		Sprite s = Sprite.Create(new Texture2D(w, h), new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f), 100);
		s.name = name;
		return s;
	}

	protected static SpriteRenderer Sr(string name, float x, float y, int order, Transform parent = null)
	{
		SpriteRenderer sr = Child(parent, name, x, y).AddComponent<SpriteRenderer>();
		sr.sprite = Spr(name);
		sr.sortingOrder = order;
		return sr;
	}

	// The game's sound resource: its mixer groups and a 1 s clip of each name.
	protected static SoundResource Sounds(params string[] names) => Make<SoundResource>("Sounds", set: r => {
		r.mixer = new AudioMixer("MainMixer", "Master", "Master/Interactions", "Master/Interface", "Master/SpacialAmbient", "Master/StaticAmbient");
		r.sounds = names.Select(n => AudioClip.Create(n, 44100, 1, 44100, false)).ToArray();
	});

	// The sounds playing in the world, by clip name.
	protected static string[] Playing() => UnityEngine.Object.FindObjectsOfType<AudioSource>()
		.Where(s => s.isPlaying && s.clip != null).Select(s => s.clip.name).OrderBy(n => n).ToArray();

	protected static void Near(Vector3 expected, Vector3 actual, float within = 0.001f)
	{
		Assert.True(Vector3.Distance(expected, actual) <= within, "expected " + expected + ", got " + actual);
	}

	protected static void Frames(int n)
	{
		for (int i = 0; i < n; i++) EngineHost.Step();
	}

	protected static void Press(Vector2 world)
	{
		EngineHost.mousePosition = Camera.main.WorldToScreenPoint(world);
		EngineHost.mouseButtons[0] = true;
		EngineHost.Step();
	}

	protected static void Release()
	{
		EngineHost.mouseButtons[0] = false;
		EngineHost.Step();
	}

	protected static void Tap(float x, float y)
	{
		Press(new Vector2(x, y));
		Release();
	}

	// Press at from, move to to over the frames, release there.
	protected static void Drag(Vector2 from, Vector2 to, int frames = 30)
	{
		Press(from);
		for (int i = 1; i <= frames; i++) {
			EngineHost.mousePosition = Camera.main.WorldToScreenPoint(Vector2.Lerp(from, to, (float)i / frames));
			EngineHost.Step();
		}
		Release();
	}
}
