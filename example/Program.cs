using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

using TDTK;

namespace Example {

	/// <summary>
	/// Runs the game as the engine's player would: loads the main menu and runs the frames, with the
	/// player's input typed one command a line:
	///   key K         a key press (Escape, Space, A, C, L, D, W, F, N, E, P)
	///   click X Y     a left click at the screen point (x from the left, y from the bottom, 1280 x 720)
	///   shift-click X Y, right-click X Y  the same with Left Shift held, or with the right button
	///   point NAME    the pointer onto the on-screen button of that name, until a click on the map
	///   press NAME    a click on the on-screen button of that name
	///   type NAME TEXT  the text typed into the on-screen input field of that name
	///   slide NAME V  the on-screen slider of that name moved to V (0 to 1)
	///   wait SECONDS  lets the time pass
	///   quit
	/// Time passes only while a command runs. What the screen shows is printed as it changes: each
	/// visible text that appeared or changed, with the time, checked after each command and every
	/// second of waiting. With no more input the game plays on until it is over, then the program ends.
	/// </summary>
	public static class Program {
		public static TextWriter Out = Console.Out;

		static Dictionary<string, int> shown = new Dictionary<string, int>();
		static string sceneShown;
		static int errorsShown;
		static bool showSounds;
		static int soundsShown;

		static readonly Regex richText = new Regex("</?(color|b|i|size)(=[^>]*)?>", RegexOptions.IgnoreCase);

		public static int Main(string[] args) {
			// The game's log lines go to the error stream only when asked for.
			if (Array.IndexOf(args, "--log") >= 0) EngineHost.Log = Console.Error;
			// The sounds played show with the screen only when asked for.
			showSounds = Array.IndexOf(args, "--sounds") >= 0;
			// A development build shows the developer's log panel and cheats.
			EngineHost.DevelopmentBuild = Array.IndexOf(args, "--development") >= 0;
			// A scene named on the command line plays at once, as a developer plays the scene open in the editor.
			string scene = Scenes.MainMenu;
			foreach (string arg in args) if (!arg.StartsWith("--")) scene = arg;

			Start(scene);
			string line;
			while ((line = Console.In.ReadLine()) != null) {
				if (Console.IsInputRedirected && line.Trim() != "") Out.WriteLine("> " + line.Trim());
				if (!Execute(line)) return 0;
			}
			PlayOn();
			return 0;
		}

		public static void Start(string scene = Scenes.MainMenu) {
			shown = new Dictionary<string, int>();
			sceneShown = null;
			errorsShown = 0;
			soundsShown = 0;

			Scenes.Register();
			EngineHost.LoadScene(scene);
			Wait(0.5f);
			Show();
		}

		/// <summary>
		/// Runs one command; false once the player quits.
		/// </summary>
		public static bool Execute(string line) {
			string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) return true;

			string command = words[0].ToLowerInvariant();
			KeyCode key;
			float x, y, seconds;
			if (command == "quit") return false;
			else if (command == "key" && words.Length == 2 && Enum.TryParse(words[1], true, out key) && Enum.IsDefined(typeof(KeyCode), key)) {
				EngineHost.KeyDown(key);
				Frame();
				EngineHost.KeyUp(key);
				Frame();
			}
			else if ((command == "click" || command == "shift-click" || command == "right-click") && words.Length == 3 && Number(words[1], out x) && Number(words[2], out y)) {
				if (command == "shift-click") EngineHost.KeyDown(KeyCode.LeftShift);
				Click(x, y, command == "right-click" ? 1 : 0);
				EngineHost.KeyUp(KeyCode.LeftShift);
			}
			else if (command == "point" && words.Length >= 2) Point(string.Join(" ", words, 1, words.Length - 1));
			else if (command == "press" && words.Length >= 2) Press(string.Join(" ", words, 1, words.Length - 1));
			else if (command == "type" && words.Length >= 2) {
				int start = line.IndexOf(words[1], line.IndexOf(words[0]) + words[0].Length) + words[1].Length;
				TypeInto(words[1], line.Substring(start).Trim());
			}
			else if (command == "wait" && words.Length == 2 && Number(words[1], out seconds) && seconds >= 0) Wait(seconds);
			else if (command == "slide" && words.Length == 3 && Number(words[2], out x)) Slide(words[1], x);
			else Out.WriteLine("(commands: key K, click X Y, shift-click X Y, right-click X Y, point NAME, press NAME, type NAME TEXT, slide NAME V, wait SECONDS, quit)");

			Show();
			return !EngineHost.QuitRequested;
		}

		/// <summary>
		/// With no more input: a game goes on until it is over, and a little longer for its game-over
		/// screen. Nothing changes any more in the menu, while the game is paused or held by a hint, or once a campaign
		/// level that ends without a win has run its waves.
		/// </summary>
		public static void PlayOn() {
			while (!EngineHost.QuitRequested) {
				if (GameControl.instance == null) { Out.WriteLine("(no more input)"); break; }
				if (GameControl.IsGameOver()) { Wait(5); break; }
				if (Time.timeScale == 0) { Out.WriteLine("(the game is paused and there is no more input)"); break; }
				// The first campaign level declares no win: after its last wave nothing more comes.
				if (EleTD.EleMode.InCampaign() && EleTD.EleCampaign.IsAllWaveCleared() && SpawnManager.InBetweenWave()) { Wait(1); Out.WriteLine("(the level's waves are over and there is no more input)"); break; }
				Frame();
			}
			Show();
		}

		public static void Wait(float seconds) {
			int frames = (int)Math.Ceiling(seconds / EngineHost.FrameLength - 1e-4);
			for (int i = 0; i < frames; i++) Frame();
		}

		static void Frame() {
			int second = (int)Time.unscaledTime;
			EngineHost.Step();
			if ((int)Time.unscaledTime != second) Show();
		}

		static bool Number(string word, out float value) {
			return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
		}


		// ---- the player's clicks on the screen's widgets

		// The frontmost of the widgets of that name, where the player can see it.
		static T Find<T>(string name) where T : Selectable {
			T found = null;
			foreach (T widget in (T[])UnityEngine.Object.FindObjectsOfType(typeof(T)))
				if (string.Equals(widget.name, name, StringComparison.OrdinalIgnoreCase) && Visible(widget.transform)) found = widget;
			return found;
		}

		static void Press(string name) {
			Button found = Find<Button>(name);
			if (found == null) {
				// A button the scripts draw themselves is pressed by its caption, with a click at its middle.
				foreach (KeyValuePair<Rect, string> drawn in EngineHost.GuiButtons())
					if (string.Equals(drawn.Value, name, StringComparison.OrdinalIgnoreCase)) { Click(drawn.Key.center.x, Screen.height - drawn.Key.center.y); return; }
				Out.WriteLine("(no button " + name + " on the screen)");
			}
			else if (!found.interactable || !Interactable(found.transform)) Out.WriteLine("(" + found.name + " can't be pressed now)");
			else {
				found.onClick.Invoke();
				Frame();
			}
		}

		// A click on the map: the pointer leaves the UI.
		static void Click(float x, float y, int button = 0) {
			EngineHost.PointerOver = null;
			EngineHost.SetMousePosition(x, y);
			EngineHost.MouseDown(button);
			Frame();
			EngineHost.MouseUp(button);
			Frame();
		}

		// The engine finds the UI object under the pointer; here the host reports it.
		static void Point(string name) {
			Button found = Find<Button>(name);
			if (found == null) Out.WriteLine("(no button " + name + " on the screen)");
			else {
				EngineHost.PointerOver = found.gameObject;
				Frame();
			}
		}

		static void Slide(string name, float value) {
			Slider found = Find<Slider>(name);
			if (found == null) Out.WriteLine("(no slider " + name + " on the screen)");
			else if (!found.interactable || !Interactable(found.transform)) Out.WriteLine("(" + found.name + " can't be moved now)");
			else {
				found.value = value;
				Frame();
			}
		}

		static void TypeInto(string name, string text) {
			InputField found = Find<InputField>(name);
			if (found == null) Out.WriteLine("(no input field " + name + " on the screen)");
			else {
				found.text = text;
				Frame();
			}
		}

		// Nothing above it is faded out.
		static bool Visible(Transform t) {
			for (; t != null; t = t.parent) {
				CanvasGroup group = t.GetComponent<CanvasGroup>();
				if (group != null && group.alpha <= 0) return false;
			}
			return true;
		}

		static bool Interactable(Transform t) {
			for (; t != null; t = t.parent) {
				CanvasGroup group = t.GetComponent<CanvasGroup>();
				if (group != null && !group.interactable) return false;
			}
			return true;
		}


		// ---- the screen

		/// <summary>
		/// Prints, on one line with the time, each visible text that was not on the screen at the last
		/// look: a button's caption as [Button], any other text with the name of its object where the
		/// text does not say it.
		/// </summary>
		static void Show() {
			if (Application.loadedLevelName != sceneShown) {
				sceneShown = Application.loadedLevelName;
				Out.WriteLine("== " + sceneShown + " ==");
			}

			List<string> seen = new List<string>();
			foreach (Text label in (Text[])UnityEngine.Object.FindObjectsOfType(typeof(Text)))
				if (label.enabled && label.text.Trim() != "" && Visible(label.transform)) seen.Add(Describe(label));
			// The buttons the scripts draw themselves show their captions.
			foreach (KeyValuePair<Rect, string> drawn in EngineHost.GuiButtons()) seen.Add("[" + drawn.Value + "]");
			foreach (Slider slider in (Slider[])UnityEngine.Object.FindObjectsOfType(typeof(Slider)))
				if (Visible(slider.transform)) seen.Add(slider.name + ": " + slider.value.ToString("0.00", CultureInfo.InvariantCulture));

			Dictionary<string, int> now = new Dictionary<string, int>();
			List<string> lines = new List<string>();
			foreach (string line in seen) {
				int count, before;
				now.TryGetValue(line, out count);
				now[line] = count + 1;
				shown.TryGetValue(line, out before);
				if (count + 1 > before) lines.Add(line);
			}
			shown = now;

			int time = (int)Time.unscaledTime;
			if (lines.Count > 0) Out.WriteLine("[" + (time / 60) + ":" + (time % 60).ToString("00") + "] " + string.Join("  |  ", lines));
			if (showSounds && soundsShown < EngineHost.PlayedSounds.Count) {
				List<string> sounds = new List<string>();
				for (; soundsShown < EngineHost.PlayedSounds.Count; soundsShown++) sounds.Add(EngineHost.PlayedSounds[soundsShown].name);
				Out.WriteLine("[" + (time / 60) + ":" + (time % 60).ToString("00") + "] Sounds: " + string.Join(", ", sounds));
			}

			for (; errorsShown < EngineHost.Errors.Count; errorsShown++)
				Console.Error.WriteLine("error: " + EngineHost.Errors[errorsShown].Split('\n')[0]);
		}

		static string Describe(Text label) {
			string text = richText.Replace(label.text, "").Trim().Replace("\n", " / ");
			Transform t = label.transform;
			string name = t.name.Replace("(Clone)", "");
			bool part = t.parent != null && (name == "Label" || name == "LabelAlt" || name == "Text");
			if (part) name = t.parent.name.Replace("(Clone)", "");

			if (part && t.parent.GetComponent<Button>() != null) return text == name ? "[" + name + "]" : "[" + name + "] " + text;
			if (Squash(text).StartsWith(Squash(name))) return text;
			return name + ": " + text;
		}

		static string Squash(string s) { return s.Replace(" ", "").ToLowerInvariant(); }
	}
}
