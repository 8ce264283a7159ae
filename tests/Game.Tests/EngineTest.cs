using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EleTD;
using ELETD_UI;
using Example;
using TDTK;
using UnityEngine;
using Xunit;

// The engine's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests {

	// Each test starts from an empty engine and its own PlayerPrefs file.
	public abstract class EngineTest : IDisposable {
		protected readonly string PrefsFile = Path.GetTempFileName();

		protected EngineTest() {
			EngineHost.Reset();
			Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", PrefsFile);
		}

		public void Dispose() {
			EngineHost.Reset();
			File.Delete(PrefsFile);
		}
	}


	// A run of the program: its scenes, a game started from its menu with the hints already closed once, the player's
	// typed commands, and what the screen showed. The settings that outlive a scene start as a new run has them.
	public abstract class GameTest : EngineTest, IDisposable {
		protected readonly StringWriter Screen = new StringWriter();

		protected GameTest() {
			Defaults();
			PlayerPrefs.SetInt("EleTutorial", 0);
			Program.Out = Screen;
		}

		public new void Dispose() {
			Defaults();
			Program.Out = Console.Out;
			base.Dispose();
		}

		static void Defaults() {
			EleMode.enableOverride = true;
			EleMode.EndCampaign();
			EleMode.SetMode(0);
			EleMode.SetDifficulty((int)_Difficulty.VeryHard);
			EleMode.SetRushMode(false);
			EleMode.SetChaosMode(false);
			EleMode.SetRandomMode(false);
			EleMode.SetDevMode(false);
			GameControl.enableSaveLoad = false;
			UIM_Play1.currentMapIndex = 0;
			AchievementManager.Achievements.Clear();
			AchievementManager.Towers.Clear();
		}

		protected static void Do(params string[] commands) {
			foreach (string command in commands) Program.Execute(command);
		}

		protected static void StartGame(_GameMode mode, _Difficulty difficulty = _Difficulty.Easy) {
			Program.Start();
			Do("press NewGame", "wait 0.3", "press " + mode, "press " + difficulty, "press Start", "wait 0.1");
		}

		// The tile in column c and row r of the build platform, and the screen point the player clicks for it.
		protected static Vector3 Tile(int c, int r) { return new Vector3(2 * c - 10, 0, 2 * r - 4); }
		protected static string Click(int c, int r) { return "click " + (320 + 64 * c) + " " + (232 + 64 * r); }

		// Builds tower ID of the build menu on the tiles, as the menu does for the selected tiles.
		protected static UnitTower Build(int ID, params Vector3[] tiles) {
			SelectionControl.SetBuildPoints(tiles.ToList());
			BuildManager.BuildTower(ID);
			return BuildManager.GetAllTowerList().Last();
		}

		protected static int Gold() { return ResourceManager.GetResourceValue(0); }
		protected static void SetGold(int gold) { ResourceManager.SetResourceVal(new List<int> { gold, 0 }); }

		protected static T Find<T>() where T : UnityEngine.Object { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }

		protected static UnitCreep[] Creeps() {
			return ((UnitCreep[])UnityEngine.Object.FindObjectsOfType(typeof(UnitCreep))).Where(c => !c.dead).ToArray();
		}
		protected static void Kill(UnitCreep creep) { creep.ApplyDamage(1e9f, 0, "", null); }

		protected static void RunUntil(Func<bool> done, float seconds = 60) {
			for (int i = 0; i < seconds * 60 && !done(); i++) EngineHost.Step();
			Assert.True(done());
		}

		protected static void NoErrors() { Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors)); }
	}
}
