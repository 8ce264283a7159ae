/*
 * Starts the program directly in campaign level scenes and drives them with typed commands, then
 * reads the Screen log and the static game state. A level is played by building on two tiles and
 * waiting whole seconds until it ends or reaches a wave. Screen keeps everything written since the
 * start, so a Contains check also matches text shown earlier in the run.
 */
using System;
using EleTD;
using Example;
using TDTK;
using UnityEngine;
using Xunit;

namespace Game.Tests {

	// The campaign's levels, each a scene of its own with its level set, played as the program starts them.
	public class CampaignTests : GameTest {

		/// <summary>
		/// Each click goes to a tile through the Click formula: 640 = 320 + 64·5 and 704 = 320 +
		/// 64·6 are columns 5 and 6, 360 = 232 + 64·2 is row 2, and the key A is pressed after
		/// each.
		/// </summary>
		static readonly string[] TwoArrows = { "click 640 360", "wait 1", "key A", "wait 1", "click 704 360", "wait 1", "key A" };

		/// <summary>
		/// Waits at most 300 game seconds. Unlike RunUntil it asserts nothing, so a level that
		/// never meets the condition fails at the test's own checks.
		/// </summary>
		static void PlayUntil(Func<bool> done) {
			for (int i = 0; i < 300 && !done(); i++) Do("wait 1");
		}

		[Fact]
		public void LevelTwoIsWonAfterItsWavesAndContinuePlaysLevelThree() {
			Program.Start(Scenes.Campaign + 2);
			Do(TwoArrows);
			string shown = Screen.ToString();
			Assert.Contains("Gold: 300", shown);
			Assert.Contains("[BuildButton8] E", shown);
			Assert.DoesNotContain("[BuildButton9]", shown);
			Assert.False(EleMode.allowCombineTower);

			PlayUntil(GameControl.IsGameOver);
			Do("wait 5");
			shown = Screen.ToString();
			Assert.Contains("Wave 5", shown);
			Assert.DoesNotContain("Wave 11", shown);
			Assert.Contains("Level Cleared!", shown);

			Do("press Continue", "wait 1");
			Assert.Equal(Scenes.Campaign + 3, Application.loadedLevelName);
			// The third level opens with 500 gold at wave ID 8, not at the -1 of a fresh game.
			Assert.Equal(500, Gold());
			Assert.Equal(8, SpawnManager.GetCurrentWaveID());
			Assert.True(EleMode.allowCombineTower);
			Assert.False(EleMode.allowPeriodicTower);
			NoErrors();
		}

		[Fact]
		public void LevelOneAllowsOnlyTheBasicTowersAndDeclaresNoWinAfterItsFifthWave() {
			Program.Start(Scenes.Campaign + 1);
			Do(TwoArrows);
			string shown = Screen.ToString();
			Assert.Contains("Gold: 150", shown);
			Assert.Contains("[BuildButton2] C", shown);
			Assert.DoesNotContain("[BuildButton3]", shown);
			// The hotkeys of the towers the menu doesn't show build nothing.
			SetGold(1000);
			Do("click 576 360", "wait 1", "key L", "key P", "wait 1");
			Assert.Equal(1000, Gold());
			Assert.Equal(2, BuildManager.GetAllTowerList().Count);

			// Wave IDs start at -1 before the first wave, so ID 4 between waves means the fifth
			// wave is over. The extra minute shows that no sixth wave and no win follow.
			PlayUntil(() => SpawnManager.GetCurrentWaveID() == 4 && SpawnManager.InBetweenWave());
			Do("wait 60");
			shown = Screen.ToString();
			Assert.Equal(4, SpawnManager.GetCurrentWaveID());
			Assert.False(GameControl.IsGameOver());
			Assert.DoesNotContain("Wave 6", shown);
			Assert.DoesNotContain("Level Cleared!", shown);
		}

		[Fact]
		public void AGameAfterACampaignLevelIsNoLongerACampaign() {
			Program.Start(Scenes.Campaign + 1);
			EngineHost.LoadScene(Scenes.Game);
			EngineHost.Step();

			Assert.False(EleMode.InCampaign());
			Assert.True(EleMode.allowElementTower);
			Assert.Equal(250, Gold());
			Assert.Equal(-1, SpawnManager.GetCurrentWaveID());
		}
	}
}
