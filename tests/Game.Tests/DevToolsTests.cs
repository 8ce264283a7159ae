/*
 * Starts the dev scene or the plain game scene and checks their starting resources, the
 * tower-filling tool, the end of dev mode on a scene change, and the log that only a development
 * build shows. Screen holds every line written since the start, so its checks can match text shown
 * before the last command.
 */
using System.Linq;
using EleTD;
using Example;
using TDTK;
using UnityEngine;
using Xunit;

namespace Game.Tests {

	// The developer's tools: the game scene played in dev mode with the tower-filling tool, the log of a development
	// build, the version label.
	public class DevToolsTests : GameTest {

		[Fact]
		public void TheDevSceneHasDevResourcesAndBuildsTheShownTowerOnEveryPoint() {
			Program.Start(Scenes.Dev);
			Do("press >", "press Cannon", "wait 2");
			string shown = Screen.ToString();

			Assert.Contains("Gold: 99999", shown);
			Assert.Contains("Mana: 99", shown);
			Assert.All(Enumerable.Range(0, 6), i => Assert.Equal(3, EleLogic.GetPlayerElementProgress(i)));
			Assert.Contains("[<]  |  [Arrow]  |  [>]", shown);
			Assert.Contains("[Cannon]", shown);
			Assert.Equal(50, GameControl.GetPlayerLife());

			Test_FillTower fill = Find<Test_FillTower>();
			UnitTower[] towers = (UnitTower[])UnityEngine.Object.FindObjectsOfType(typeof(UnitTower));
			Assert.All(fill.transformList, point => Assert.Single(towers, t => t.transform.position == point.position && t.type == _TowerType.Cannon));

			// Back past the first prefab comes the last.
			Do("press <", "press <");
			// Screen is read again here, so the label of the last prefab must have been printed by
			// one of the two presses.
			Assert.Contains("[" + fill.towerPrefabList[fill.towerPrefabList.Count - 1].name + "]", Screen.ToString());
		}

		[Fact]
		public void DevModeKeepsItsManaAndEndsWithItsScene() {
			Program.Start(Scenes.Dev);
			// In dev mode, mana that is gained or set is ignored, and it stays at 99.
			GameControl.GainMana(1);
			GameControl.SetMana(0);
			Assert.Equal(99, GameControl.GetMana());

			EngineHost.LoadScene(Scenes.Game);
			EngineHost.Step();
			// Loading another scene ends dev mode and brings back a fresh game's 250 gold, no mana
			// and no elements.
			Assert.False(EleMode.InDevMode());
			Assert.Equal(250, Gold());
			Assert.Equal(0, GameControl.GetMana());
			Assert.Equal(0, EleLogic.GetPlayerElementProgress(0));
		}

		[Fact]
		public void TheLogOfADevelopmentBuildKeepsTheLastFiftyMessagesNumberedAndPausesTheGame() {
			EngineHost.DevelopmentBuild = true;
			Program.Start(Scenes.Dev);
			Do("press ShowLog");
			Assert.Contains("Version: 1.0", Screen.ToString());

			// Of the 60 messages only the last 50 stay, numbered from 11. The content height grows
			// as 10 plus 16 per line, which is 810.
			for (int i = 1; i <= 60; i++) UILog.Show("message " + i);
			EngineHost.Step();
			string[] lines = UILog.instance.label.text.Split('\n');
			Assert.Equal(50, lines.Length);
			Assert.Equal("11. message 11", lines[0]);
			Assert.Equal(10 + 50 * 16, UILog.instance.contRect.sizeDelta.y);

			Do("press PauseLog");
			// The first PauseLog press stops time and the second restores it.
			Assert.Equal(0, Time.timeScale);
			Do("press PauseLog", "press ClearLog", "press CloseLog");
			Assert.Equal(1, Time.timeScale);
			UILog.Show("while closed");
			// Once the log is closed, it takes no new messages.
			Assert.Equal("", UILog.instance.label.text);
		}

		[Fact]
		public void OtherBuildsShowNoLog() {
			Program.Start(Scenes.Game);
			Assert.Contains("Version: 1.0", Screen.ToString());
			Assert.DoesNotContain("ShowLog", Screen.ToString());
			Assert.False(UILog.instance.gameObject.activeInHierarchy);
		}
	}
}
