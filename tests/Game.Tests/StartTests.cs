/*
 * Starts the program from its menu as a new player would. It checks that a Classic game, with the
 * tutorial key deleted so its first hint shows, and an Express game with Rush both reach wave ID 0
 * with creeps on the field.
 */
using Example;
using TDTK;
using UnityEngine;
using Xunit;

namespace Game.Tests {

	// The program's own start: its scenes and its typed commands, as a new player uses them.
	public class StartTests : GameTest {

		[Fact]
		public void ANewClassicGameStartedFromTheMenuSpawnsItsFirstWave() {
			PlayerPrefs.DeleteKey("EleTutorial");
			Program.Start();
			Do("press NewGame", "wait 0.5", "press Classic", "press Start", "wait 1", "press TutorialClose", "wait 32");

			Assert.Equal(Scenes.Game, Application.loadedLevelName);
			Assert.True(EleTD.EleMode.InClassicMode());
			Assert.Equal(0, SpawnManager.GetCurrentWaveID());
			Assert.NotEmpty(Creeps());
			Assert.Contains("Tutorial: initial mana", Screen.ToString());
			Assert.Contains("Wave 1", Screen.ToString());
			NoErrors();
		}

		[Fact]
		public void AnExpressGameWithRushSpawnsItsFirstWaveAtOnce() {
			Program.Start();
			// With Rush, creeps are present after one second, where the Classic test waits 32.
			Do("press NewGame", "wait 0.5", "press Express", "press Normal", "press Rush", "press Start", "wait 1");

			Assert.Equal(0, SpawnManager.GetCurrentWaveID());
			Assert.NotEmpty(Creeps());
			NoErrors();
		}
	}
}
