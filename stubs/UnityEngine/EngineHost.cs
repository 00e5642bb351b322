// Stand-in for the game engine. Not engine API: what the engine gets from outside (scenes, frames, input,
// environment), in one place for the host and the tests.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine {
    public static class EngineHost {
        // scenes: build() creates the scene's objects; Awake/OnEnable run as they are created, Start before their first Update
        public static void RegisterScene(string name, Action build) => SceneManager.builders[name] = build;
        public static bool HasScene(string name) => SceneManager.builders.ContainsKey(name);
        // The player's boot: builds and activates the scene at once, then sceneLoaded fires.
        public static void LoadFirstScene(string name) {
            if (!HasScene(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings."); return; }
            SceneManager.Load(name, LoadSceneMode.Single);
        }

        // frames
        public static float frameTime = 1f / 60f;
        public static void Step() {
            Engine.frameCount++;
            Engine.deltaTime = frameTime;
            Engine.time += frameTime;
            Input.BeginFrame();
            Engine.Frame();
            Input.EndFrame();
        }
        public static void RunSeconds(float seconds) {
            double end = Engine.time + seconds;
            while (Engine.time + 1e-6 < end) Step();
        }

        // input, fed before Step(); edges are computed against the previous frame
        public static Vector3 mousePosition;
        public static bool[] mouseButtons = new bool[3];
        public static Vector2 mouseScrollDelta;
        public static List<Touch> touches = new List<Touch>();
        public static void HoldKeys(params KeyCode[] keys) => Input.oneFrameKeys.UnionWith(keys);
        public static HashSet<KeyCode> heldKeys = new HashSet<KeyCode>();
        public static HashSet<string> heldButtons = new HashSet<string>();

        // environment
        public static int screenWidth = 1920, screenHeight = 1080;
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static bool isEditor;
        public static string deviceModel = "PC";
        public static ApplicationInstallMode installMode = ApplicationInstallMode.Unknown; // Enterprise: an iOS enterprise build
        public static string persistentDataPath = System.IO.Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) is { Length: > 0 } d ? d : System.IO.Path.GetTempPath(), "HiddenObject");
        public static bool quitRequested;

        // As a player quits: OnApplicationQuit on every object, then every object destroyed (OnDisable, OnDestroy), PlayerPrefs saved.
        public static void Quit() {
            if (quitRequested) return;
            foreach (Component c in Engine.components.ToArray())
                if (!c.m_Destroyed && c.m_Awoken && c.m_GameObject.activeInHierarchy) Engine.Message(c, "OnApplicationQuit");
            foreach (GameObject go in Engine.objects.ToArray()) if (go.m_Transform.m_Parent is null) Engine.DestroyNow(go);
            PlayerPrefs.Save();
            quitRequested = true;
        }

        // For tests: forget every object, scene and builder; clear input; time to 0; PlayerPrefs reloaded.
        public static void Reset() {
            Engine.Forget();
            SceneManager.Reset();
            Input.Reset();
            mousePosition = default;
            mouseButtons = new bool[3];
            mouseScrollDelta = default;
            touches.Clear(); heldKeys.Clear(); heldButtons.Clear();
            quitRequested = false;
            PlayerPrefs.Unload();
            EventSystems.EventSystem.current = null;
        }

        public static IEnumerable<GameObject> AllGameObjects() => Engine.objects.FindAll(go => !go.m_Destroyed);
        public static Action<string> log = Console.WriteLine;
    }
}
