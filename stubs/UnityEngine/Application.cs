// Stand-in for the game engine: Time, Screen, Application, SystemInfo and Cursor, read from EngineHost.
namespace UnityEngine {
    public static class Time {
        public static float time => (float)Engine.time;
        public static float deltaTime => Engine.deltaTime;
        public static int frameCount => Engine.frameCount;
    }

    public static class Screen {
        public static int width => EngineHost.screenWidth;
        public static int height => EngineHost.screenHeight;
        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; } = true;
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
    }

    public enum RuntimePlatform {
        OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, PS4 = 25, XboxOne = 27, tvOS = 31, Switch = 32,
    }

    public enum ApplicationInstallMode { Unknown, Store, Enterprise = 4, Editor }

    public static class Application {
        public static RuntimePlatform platform => EngineHost.platform;
        public static bool isEditor => EngineHost.isEditor;
        public static bool isPlaying => true;
        public static bool isMobilePlatform => platform == RuntimePlatform.IPhonePlayer || platform == RuntimePlatform.Android;
        public static bool isConsolePlatform => platform == RuntimePlatform.PS4 || platform == RuntimePlatform.XboxOne || platform == RuntimePlatform.Switch;
        public static string persistentDataPath { get { System.IO.Directory.CreateDirectory(EngineHost.persistentDataPath); return EngineHost.persistentDataPath; } }
        /// <summary>
        /// A fixed value, unlike Unity, which returns the version set for the project.
        /// </summary>
        public static string version => "1.0";
        public static int targetFrameRate { get; set; } = -1;
        public static ApplicationInstallMode installMode => isEditor ? ApplicationInstallMode.Editor : EngineHost.installMode;
        /// <summary>
        /// Only logs the URL; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
        public static void Quit() => EngineHost.Quit();
    }

    public static class SystemInfo {
        public static string deviceModel => EngineHost.deviceModel;
    }

    public enum CursorMode { Auto }

    public static class Cursor {
        public static bool visible { get; set; } = true;
        internal static Texture2D texture; // read by the tests
        /// <summary>
        /// Keeps only the texture and ignores the hotspot and mode, which Unity uses to place and
        /// draw the cursor.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { Cursor.texture = texture; }
    }
}
