// Stand-in for the game engine: scenes, built through the builders the host registers (EngineHost.RegisterScene).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement {
    public enum LoadSceneMode { Single, Additive }

    internal sealed class SceneData {
        internal readonly string name;
        internal SceneData(string name) { this.name = name; }
    }

    public struct Scene {
        readonly SceneData m_Data;
        internal Scene(SceneData data) { m_Data = data; }
        public string name => m_Data?.name;
    }

    public static class SceneManager {
        internal static SceneData activeScene = new SceneData(""), creatingScene;
        internal static readonly SceneData dontDestroyScene = new SceneData("DontDestroyOnLoad");
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<(string name, LoadSceneMode mode)> pending = new List<(string, LoadSceneMode)>();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene(activeScene);

        // Takes effect at the end of the frame; a scene that is not in the build is refused with an error.
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) {
            // Unity accepts a scene's path as well as its name here; this stub takes the string
            // only as a key of builders, so any string no builder is registered under, a path
            // included, gets the error and nothing is queued.
            if (sceneName == null || !builders.ContainsKey(sceneName)) {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            pending.Add((sceneName, mode));
        }

        internal static void LoadPending() {
            var loads = pending.ToArray();
            pending.Clear();
            foreach (var (name, mode) in loads) Load(name, mode);
        }

        // Single: every object not kept by DontDestroyOnLoad goes (OnDisable/OnDestroy), then the new scene is built and made active.
        internal static void Load(string name, LoadSceneMode mode) {
            if (mode == LoadSceneMode.Single) {
                foreach (GameObject go in Engine.objects.ToArray())
                    if (!go.m_Destroyed && go.m_Transform.m_Parent is null && go.m_Scene != dontDestroyScene) Engine.DestroyNow(go);
            }
            var scene = new SceneData(name);
            if (mode == LoadSceneMode.Single) activeScene = scene;
            creatingScene = scene;
            try { builders[name](); }
            finally { creatingScene = null; }
            if (sceneLoaded != null)
                foreach (UnityAction<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList()) {
                    try { handler(new Scene(scene), mode); }
                    catch (Exception e) { Debug.LogError(e); }
                }
        }

        internal static void Reset() {
            activeScene = new SceneData("");
            creatingScene = null;
            builders.Clear();
            pending.Clear();
            sceneLoaded = null;
        }
    }
}
