using System;
using System.IO;
using Example;
using TDTK;
using UnityEngine;
using Xunit;

namespace Game.Tests {

	// The program's own start: its scenes and its typed commands, as a new player uses them.
	public class StartTests : EngineTest {

		[Fact]
		public void ANewClassicGameStartedFromTheMenuSpawnsItsFirstWave() {
			StringWriter screen = new StringWriter();
			Program.Out = screen;
			try {
				Program.Start();
				foreach (string command in new[] { "press NewGame", "wait 0.5", "press Classic", "press Start", "wait 1", "press TutorialClose", "wait 32" })
					Program.Execute(command);
			}
			finally {
				// The menu's settings outlive the scene; the other tests start from the defaults.
				Program.Out = Console.Out;
				GameControl.enableSaveLoad = false;
				EleTD.EleMode.enableOverride = true;
			}

			Assert.Equal(Scenes.Game, Application.loadedLevelName);
			Assert.True(EleTD.EleMode.InClassicMode());
			Assert.Equal(0, SpawnManager.GetCurrentWaveID());
			Assert.Contains((UnitCreep[])UnityEngine.Object.FindObjectsOfType(typeof(UnitCreep)), creep => !creep.dead);
			Assert.Contains("Tutorial: initial mana", screen.ToString());
			Assert.Contains("Wave 1", screen.ToString());
			Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors));
		}
	}
}
