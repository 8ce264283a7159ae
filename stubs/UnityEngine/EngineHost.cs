// Stands in for the engine: this is the part of the stand-in that the host program (and the tests) drive, doing what the
// engine's player does around the scripts: scenes and resources, frames, input, the screen and the log.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {

	public static class EngineHost {
		// Where Debug.Log lines (and engine errors) go; null discards them.
		public static TextWriter Log;
		// Length of one frame, in unscaled seconds.
		public static float FrameLength = 1f / 60f;
		// Set when a script calls Application.Quit.
		public static bool QuitRequested;
		// Whether the player runs as a development build (Debug.isDebugBuild).
		public static bool DevelopmentBuild;
		// Every clip an AudioSource played, in order.
		public static readonly List<AudioClip> PlayedSounds = new List<AudioClip>();
		// Errors the engine reported: exceptions thrown by scripts, coroutines on inactive objects, messages with no receiver.
		public static readonly List<string> Errors = new List<string>();

		// The scene builder creates the scene's objects; their Awake and OnEnable run once it returns.
		public static void RegisterScene(string name, Action build) { Engine.scenes[name] = build; }

		// The builder creates the asset on the first Resources.Load of the name; what it creates stays outside the scene.
		public static void RegisterResource(string name, Func<Object> build) {
			Resources.builders[name] = build;
			Resources.loaded.Remove(name);
		}

		// Sets up a call on the event as a scene or prefab holds it (the editor's persistent listener): the method of one of
		// its objects, with the argument. A copy made by Instantiate keeps the call, aimed at the copy of that object.
		public static void AddPersistentListener<T>(Events.UnityEvent unityEvent, Events.UnityAction<T> call, T argument) {
			unityEvent.persistentCalls.Add(new Events.PersistentCall { target = (Object)call.Target, method = call.Method, argument = argument });
		}

		// Replaces the scene at once, as Application.LoadLevel does at the end of a frame.
		public static void LoadScene(string name) { Engine.LoadLevelNow(name); }

		public static void Step(int frames = 1) {
			for (int i = 0; i < frames; i++) Engine.Frame();
		}

		// Runs as many frames as cover the given unscaled seconds.
		public static void Run(float seconds) {
			Step((int)Math.Ceiling(seconds / FrameLength - 1e-4));
		}

		public static void KeyDown(KeyCode key) { if (Input.held.Add(key)) Input.pendingDown.Add(key); }
		public static void KeyUp(KeyCode key) { Input.held.Remove(key); }
		public static void MouseDown(int button) { if (Input.mouseHeld.Add(button)) Input.mousePendingDown.Add(button); }
		public static void MouseUp(int button) { if (Input.mouseHeld.Remove(button)) Input.mousePendingUp.Add(button); }
		public static void SetMousePosition(float x, float y) { Input.mousePos = new Vector3(x, y, 0); }

		// The UI object the pointer is over, as the host reports it; null while it is over the game's world.
		public static GameObject PointerOver;

		// Destroys every object (those kept across scene loads too) and clears time, input, registries and pending work.
		public static void Reset() {
			Engine.Clear();
			Resources.builders.Clear();
			Resources.loaded.Clear();
			Time.Reset();
			Input.Reset();
			Random.rng = new System.Random(0);
			Application.levelName = "";
			AudioListener.volume = 1f;
			FrameLength = 1f / 60f;
			QuitRequested = false;
			PointerOver = null;
			DevelopmentBuild = false;
			GUI.drawn.Clear(); GUI.drawnFrame = -1;
			PlayedSounds.Clear();
			Errors.Clear();
		}

		// The immediate-mode buttons drawn in the last frame, each with its rectangle (y from the top of the screen) and caption.
		public static List<KeyValuePair<Rect, string>> GuiButtons() {
			List<KeyValuePair<Rect, string>> list = new List<KeyValuePair<Rect, string>>();
			if (GUI.drawnFrame == Time.frame) list.AddRange(GUI.drawn);
			return list;
		}

		internal static void Write(string line) {
			if (Log != null) Log.WriteLine(line);
		}
	}
}
