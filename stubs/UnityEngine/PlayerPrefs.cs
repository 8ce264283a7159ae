// Stands in for the engine: PlayerPrefs kept in a plain key/value file, and Resources served from what the host registers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine {

	// The file is named by the environment variable UNITY_PLAYERPREFS (default: PlayerPrefs.txt in the working directory).
	// Each line is "key<TAB>int|float|string<TAB>value" (a string's backslashes, tabs and line breaks written as \\, \t, \n); it is read again whenever the variable names another file, and written on every change.
	public static class PlayerPrefs {
		static string loadedPath;
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		static string FilePath {
			get {
				string p = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
				return string.IsNullOrEmpty(p) ? "PlayerPrefs.txt" : p;
			}
		}

		static void Load() {
			string path = FilePath;
			if (path == loadedPath) return;
			loadedPath = path;
			values.Clear();
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path)) {
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				if (parts[1] == "int") values[parts[0]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
				else if (parts[1] == "float") values[parts[0]] = float.Parse(parts[2], CultureInfo.InvariantCulture);
				else if (parts[1] == "string") values[parts[0]] = Unescape(parts[2]);
			}
		}

		/// <summary>
		/// Each change rewrites the whole file here. Unity instead writes preferences to disk when
		/// the application quits or when PlayerPrefs.Save is called.
		/// </summary>
		static void Save() {
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in values) {
				if (kv.Value is int) lines.Add(kv.Key + "\tint\t" + ((int)kv.Value).ToString(CultureInfo.InvariantCulture));
				else if (kv.Value is float) lines.Add(kv.Key + "\tfloat\t" + ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture));
				else lines.Add(kv.Key + "\tstring\t" + ((string)kv.Value).Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"));
			}
			File.WriteAllLines(loadedPath, lines);
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) {
			Load();
			object v;
			return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) {
			Load();
			object v;
			return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		static string Unescape(string s) {
			System.Text.StringBuilder b = new System.Text.StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
				char c = s[++i];
				b.Append(c == 't' ? '\t' : (c == 'n' ? '\n' : c));
			}
			return b.ToString();
		}

		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) {
			Load();
			object v;
			return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static void SetString(string key, string value) { Load(); values[key] = value ?? ""; Save(); }
		public static void SetInt(string key, int value) { Load(); values[key] = value; Save(); }
		public static void SetFloat(string key, float value) { Load(); values[key] = value; Save(); }

		public static bool HasKey(string key) { Load(); return values.ContainsKey(key); }
		public static void DeleteKey(string key) { Load(); if (values.Remove(key)) Save(); }
	}


	// Serves the assets the host registered by name (EngineHost.RegisterResource); built once, on first load.
	public static class Resources {
		internal static readonly Dictionary<string, Func<Object>> builders = new Dictionary<string, Func<Object>>();
		internal static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path) {
			Object asset;
			if (loaded.TryGetValue(path, out asset)) return asset;
			Func<Object> build;
			if (!builders.TryGetValue(path, out build)) return null;
			asset = Engine.BuildAsset(build);
			loaded[path] = asset;
			return asset;
		}

		public static Object Load(string path, Type systemTypeInstance) {
			Object asset = Load(path);
			return asset != null && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}
	}
}
