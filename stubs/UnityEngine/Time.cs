// Stands in for the engine: simulated time, input state, the application, the screen and the log.
using System.Collections.Generic;

namespace UnityEngine {

	// Time never reads the wall clock: the host advances it frame by frame (EngineHost.Step).
	public static class Time {
		internal static double timeNow, unscaledNow;
		internal static float deltaNow, scale = 1f, fixedStep = 0.02f;
		internal static int frame;

		public static float time { get { return (float)timeNow; } }
		public static float deltaTime { get { return deltaNow; } }
		public static float unscaledTime { get { return (float)unscaledNow; } }
		public static float realtimeSinceStartup { get { return (float)unscaledNow; } }
		public static float timeScale { get { return scale; } set { scale = value; } }
		public static float fixedDeltaTime { get { return fixedStep; } set { fixedStep = value; } }

		internal static void Reset() { timeNow = unscaledNow = 0; deltaNow = 0; scale = 1f; fixedStep = 0.02f; frame = 0; }
	}


	public enum KeyCode {
		Escape = 27, Space = 32, A = 97, C = 99, D = 100, E = 101, F = 102, L = 108, N = 110, P = 112, W = 119, LeftShift = 304
	}


	// Key and mouse state as the host sets it; a key or button counts as gone down (or up) only in the first frame after the change.
	public static class Input {
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pendingDown = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		internal static readonly HashSet<int> mouseHeld = new HashSet<int>(), mousePendingDown = new HashSet<int>(), mouseDown = new HashSet<int>(),
			mousePendingUp = new HashSet<int>(), mouseUp = new HashSet<int>();
		internal static Vector3 mousePos;

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetMouseButton(int button) { return mouseHeld.Contains(button); }
		public static bool GetMouseButtonDown(int button) { return mouseDown.Contains(button); }
		public static bool GetMouseButtonUp(int button) { return mouseUp.Contains(button); }
		public static Vector3 mousePosition { get { return mousePos; } }

		internal static void BeginFrame() {
			Move(pendingDown, down); Move(mousePendingDown, mouseDown); Move(mousePendingUp, mouseUp);
		}
		static void Move<T>(HashSet<T> from, HashSet<T> to) { to.Clear(); to.UnionWith(from); from.Clear(); }

		internal static void Reset() {
			held.Clear(); pendingDown.Clear(); down.Clear();
			mouseHeld.Clear(); mousePendingDown.Clear(); mouseDown.Clear(); mousePendingUp.Clear(); mouseUp.Clear();
			mousePos = Vector3.zero;
		}
	}


	public enum RuntimePlatform { OSXEditor = 0, LinuxPlayer = 13, Android = 11, WebGLPlayer = 17 }


	public static class Application {
		internal static string levelName = "";

		// The stand-in runs as a desktop player.
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static int targetFrameRate { get; set; } = -1;
		public static string loadedLevelName { get { return levelName; } }

		// The scene is replaced at the end of the frame (see Engine.LoadLevelNow).
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }

		// Tells the host to stop (EngineHost.QuitRequested).
		public static void Quit() { EngineHost.QuitRequested = true; }
	}


	public static class Screen {
		internal const int w = 1280, h = 720;
		public static int width { get { return w; } }
		public static int height { get { return h; } }
	}


	// Log lines go to EngineHost.Log, if the host set one.
	public static class Debug {
		// True in a development build, as the host runs it (EngineHost.DevelopmentBuild).
		public static bool isDebugBuild { get { return EngineHost.DevelopmentBuild; } }
		public static void Log(object message) { EngineHost.Write(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { EngineHost.Write("Warning: " + (message == null ? "Null" : message.ToString())); }
	}
}
