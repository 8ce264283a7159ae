using System;
using System.IO;
using EleTD;
using Example;
using TDTK;
using UnityEngine;
using Xunit;

namespace Game.Tests {

	// The campaign's levels, each a scene of its own with its level set, played as the program starts them.
	public class CampaignTests : EngineTest {
		readonly StringWriter screen = new StringWriter();

		public CampaignTests() {
			PlayerPrefs.SetInt("EleTutorial", 0);
			EleMode.SetMode((int)_GameMode.Classic);
		}

		// Runs the commands as the program does, from the scene if one is named; returns the screen so far.
		string Play(string scene, params string[] commands) {
			Program.Out = screen;
			try {
				if (scene != null) Program.Start(scene);
				foreach (string command in commands) Program.Execute(command);
			}
			finally { Program.Out = Console.Out; }
			return screen.ToString();
		}

		static readonly string[] TwoArrows = { "click 640 360", "wait 1", "key A", "wait 1", "click 704 360", "wait 1", "key A" };

		void PlayUntil(Func<bool> done) {
			for (int i = 0; i < 300 && !done(); i++) Play(null, "wait 1");
		}

		[Fact]
		public void LevelTwoIsWonAfterItsWavesAndContinuePlaysLevelThree() {
			string shown = Play(Scenes.Campaign + 2, TwoArrows);
			Assert.Contains("Gold: 300", shown);
			Assert.Contains("[BuildButton8] E", shown);
			Assert.DoesNotContain("[BuildButton9]", shown);
			Assert.False(EleMode.allowCombineTower);

			PlayUntil(GameControl.IsGameOver);
			shown = Play(null, "wait 5");
			Assert.Contains("Wave 5", shown);
			Assert.DoesNotContain("Wave 11", shown);
			Assert.Contains("Level Cleared!", shown);

			Play(null, "press Continue", "wait 1");
			Assert.Equal(Scenes.Campaign + 3, Application.loadedLevelName);
			Assert.Equal(500, ResourceManager.GetResourceValue(0));
			Assert.Equal(8, SpawnManager.GetCurrentWaveID());
			Assert.True(EleMode.allowCombineTower);
			Assert.False(EleMode.allowPeriodicTower);
			Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors));
		}

		[Fact]
		public void LevelOneAllowsOnlyTheBasicTowersAndDeclaresNoWinAfterItsFifthWave() {
			string shown = Play(Scenes.Campaign + 1, TwoArrows);
			Assert.Contains("Gold: 150", shown);
			Assert.Contains("[BuildButton2] C", shown);
			Assert.DoesNotContain("[BuildButton3]", shown);

			PlayUntil(() => SpawnManager.GetCurrentWaveID() == 4 && SpawnManager.InBetweenWave());
			shown = Play(null, "wait 60");
			Assert.Equal(4, SpawnManager.GetCurrentWaveID());
			Assert.False(GameControl.IsGameOver());
			Assert.DoesNotContain("Wave 6", shown);
			Assert.DoesNotContain("Level Cleared!", shown);
		}

		[Fact]
		public void AGameAfterACampaignLevelIsNoLongerACampaign() {
			Play(Scenes.Campaign + 1);
			EngineHost.LoadScene(Scenes.Game);
			EngineHost.Step();

			Assert.False(EleMode.InCampaign());
			Assert.True(EleMode.allowElementTower);
			Assert.Equal(250, ResourceManager.GetResourceValue(0));
			Assert.Equal(-1, SpawnManager.GetCurrentWaveID());
		}
	}
}
