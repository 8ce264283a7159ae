/*
 * Plays the game and menu scenes through typed commands: tile clicks, shift and right clicks, key
 * presses and button presses. It checks the results on engine objects and in the screen text. The
 * areas covered are panel fades and pausing, the pause menu, building and upgrading, element and
 * combined towers, multi-selection, pointer previews, right-click clearing, fast forward,
 * messages, the new-game screen and resuming a save. BuildAt is the shared way to put one finished
 * tower on a tile.
 */
using System.Collections.Generic;
using System.Linq;
using EleTD;
using ELETD_UI;
using TDTK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests {

	// The game and menu screens, played with the program's typed commands.
	public class UITests : GameTest {

		// A tower built from the build menu on a tile, finished.
		static UnitTower BuildAt(int c, int r, string key) {
			// The tile click selects the tile, the key picks a tower from the build menu, and the
			// new tower is then read as the last of the tower list.
			Do(Click(c, r), "wait 0.3", "key " + key, "wait 1.2");
			return BuildManager.GetAllTowerList().Last();
		}

		[Fact]
		public void APanelFadesInWhileTheGameIsPausedAndOutAsPlayResumes() {
			StartGame(_GameMode.Classic);
			Do("press WaveInfo", "wait 0.3");
			UIWaveInfo panel = Find<UIWaveInfo>();
			Assert.Equal(0f, Time.timeScale);
			// The panel reaches full alpha within 0.3 seconds even though the time scale is 0.
			Assert.Equal(1f, panel.GetComponent<CanvasGroup>().alpha);

			Do("press CloseWaveInfo");
			Assert.Equal(1f, Time.timeScale);
			Do("wait 0.3");
			Assert.False(panel.gameObject.activeInHierarchy);
			NoErrors();
		}

		[Fact]
		public void AFadeStartedDuringAnotherReplacesIt() {
			StartGame(_GameMode.Classic);
			UIBuildButton.Show();
			EngineHost.Run(0.3f);

			UIBuildButton.Hide();
			// Hide runs for only 0.05 seconds before Show starts, so the button must end fully
			// shown rather than finishing the hide.
			EngineHost.Run(0.05f);
			UIBuildButton.Show();
			EngineHost.Run(0.3f);
			Assert.True(UIBuildButton.IsOn());
			Assert.Equal(1f, Find<UIBuildButton>().GetComponent<CanvasGroup>().alpha);
		}

		[Fact]
		public void EscapeOpensThePauseMenuAndResumeRestoresPlay() {
			StartGame(_GameMode.Classic);

			Do("key Escape", "wait 0.3");
			Assert.True(UIPauseMenu.IsActive());
			Assert.Equal(_GameState.Pause, GameControl.GetGameState());
			Assert.Equal(0f, Time.timeScale);

			Do("press Resume");
			Assert.False(UIPauseMenu.IsActive());
			Assert.Equal(_GameState.Play, GameControl.GetGameState());
			Assert.Equal(1f, Time.timeScale);
			NoErrors();
		}

		[Fact]
		public void UpgradeReplacesTheSelectedTowerWithItsNextLevelForItsCostAndSellRefunds() {
			StartGame(_GameMode.Classic);
			EleLogic.GainElement(0);
			EleLogic.GainElement(0);
			SetGold(1000);
			UnitTower water = BuildAt(5, 2, "W");
			// The first entry of the upgrade cost is the one that the gold checks below subtract.
			int cost = water.GetUpgradeCost()[0];

			Do(Click(5, 2), "wait 0.3");
			Assert.Same(water, UIMainControl.GetSelectedTower());
			Assert.Contains("[Upgrade] " + cost, Screen.ToString());

			Do("press Upgrade");
			UnitTower upgraded = UIMainControl.GetSelectedTower();
			// Unity's overloaded == reports a destroyed object as null, so this shows that the
			// level-1 tower was destroyed and replaced.
			Assert.True(water == null);
			Assert.Equal(_TowerType.Water, upgraded.type);
			Assert.Equal(2, upgraded.level);
			Assert.Equal(new List<UnitTower> { upgraded }, BuildManager.GetAllTowerList());
			// 1000 less 175 for building the water tower, less the upgrade cost.
			Assert.Equal(1000 - 175 - cost, Gold());

			Do("wait 1.2", "press Sell", "wait 1.2");
			Assert.Equal(1000 - 175 - cost + upgraded.GetSellValue()[0], Gold());
			Assert.Empty(BuildManager.GetAllTowerList());
			Assert.Null(UIMainControl.GetSelectedTower());
			NoErrors();
		}

		[Fact]
		public void UpgradeNeedsTheElementLevelAndTheGold() {
			StartGame(_GameMode.Classic);
			EleLogic.GainElement(0);
			UnitTower water = BuildAt(5, 2, "W");
			UIMainControl panel = Find<UIMainControl>();

			Do(Click(5, 2));
			// After one pick of element 0 the Upgrade button is hidden. After the second pick it
			// shows, but 250 starting gold less 175 for the tower leaves only 75, too little to
			// pay.
			Assert.False(panel.buttonUpgrade.rootObj.activeInHierarchy);

			EleLogic.GainElement(0);
			Do(Click(0, 0), Click(5, 2), "press Upgrade");
			Assert.Equal(1, water.level);
			Assert.Equal(75, Gold());
			Assert.Contains("Not enough gold", Screen.ToString());
		}

		[Fact]
		public void TheBaseTowerTakesOneElementAndAnElementTowerCombinesIntoTheTowerOfItsElements() {
			StartGame(_GameMode.Classic);
			EleLogic.GainElement(0);
			EleLogic.GainElement(1);
			SetGold(2000);
			UnitTower arrow = BuildAt(5, 2, "A");

			Do(Click(5, 2), "wait 0.3", "press EleOptionButton2");
			Assert.Equal(2, arrow.damageType);
			Assert.Equal(2, arrow.level);
			// 2000 less 75 for the arrow tower and 125 for taking the element.
			Assert.Equal(2000 - 75 - 125, Gold());
			// Once the arrow tower has an element, the first element option is no longer shown.
			Assert.False(Find<UIMainControl>().buttonEleList[0].rootObj.activeInHierarchy);

			UnitTower water = BuildAt(7, 2, "W");
			Do(Click(7, 2), "wait 0.3", "press EleOptionButton1");
			UnitTower combined = UIMainControl.GetSelectedTower();
			Assert.True(water == null);
			Assert.Equal(EleLogic.GetTowerType(new List<int> { 1, 2 }), combined.type);
			Assert.Equal(1, combined.level);
			// Continues the sum above: a further 175 for the water tower and 425 for combining it.
			Assert.Equal(2000 - 75 - 125 - 175 - 425, Gold());
			NoErrors();
		}

		[Fact]
		public void UpgradeActsOnEveryTowerOfADoubleClickedSelectionAndChargesForEach() {
			StartGame(_GameMode.Classic);
			EleLogic.GainElement(0);
			EleLogic.GainElement(0);
			SetGold(2000);
			BuildAt(5, 2, "W");
			int cost = BuildAt(7, 2, "W").GetUpgradeCost()[0];

			// Two clicks on one tile select both water towers, and the Upgrade label shows the
			// summed cost.
			Do(Click(5, 2), Click(5, 2), "wait 0.3");
			Assert.Contains("[Upgrade] " + cost * 2, Screen.ToString());
			Do("press Upgrade");
			// 350 is the two water towers at 175 each.
			Assert.Equal(2000 - 350 - cost * 2, Gold());
			Assert.All(BuildManager.GetAllTowerList(), t => Assert.Equal(2, t.level));
			Assert.Equal(2, SelectionControl.GetSelectedTowerCount());
			NoErrors();
		}

		[Fact]
		public void ADoubleClickShowsARangeRingOnEachOfMoreThanTwentySimilarTowers() {
			StartGame(_GameMode.Classic);
			SetGold(10000);
			// i % 11 gives the column and i / 11 the row, so the 22 tiles fill columns 0 to 10 of
			// rows 0 and 1. For example, i = 13 gives tile (2, 1).
			Build(0, Enumerable.Range(0, 22).Select(i => Tile(i % 11, i / 11)).ToArray());
			Do("wait 1.2", Click(0, 0), Click(0, 0), "wait 0.3");

			Assert.Equal(22, SelectionControl.GetSelectedTowerCount());
			// Each of the 22 selected towers must have its own active range ring.
			Assert.Equal(22, Find<IndicatorManager>().rangeIndicatorList.Count(x => x.gameObject.activeInHierarchy));
			NoErrors();
		}

		[Fact]
		public void PointingAtUpgradeShowsTheNextLevelUntilThePointerLeaves() {
			StartGame(_GameMode.Classic);
			EleLogic.GainElement(0);
			EleLogic.GainElement(0);
			UnitTower water = BuildAt(5, 2, "W");
			Do(Click(5, 2));
			UITowerInfo info = Find<UITowerInfo>();
			string shown = info.lbName.text;

			Do("wait 0.3", "point Upgrade");
			Assert.Contains(water.nextLevelTower.unitName, info.lbName.text);
			Do("point Sell");
			// Pointing at Sell instead restores the name that was shown before the preview.
			Assert.Equal(shown, info.lbName.text);
		}

		[Fact]
		public void PointingAtABuildButtonShowsItsTowerAndTheCostForEveryShiftClickedTile() {
			StartGame(_GameMode.Classic);
			// These two screen points select tiles (0, 0) and (1, 0), as the position check below
			// confirms. The cost of 150 is two arrow towers at 75 each.
			Do("shift-click 320 232", "shift-click 384 232", "wait 0.3", "point BuildButton1");
			Assert.Contains("Cost: 150", Screen.ToString());
			Assert.Contains("Name: Arrow", Screen.ToString());

			Do("key A", "wait 1.2");
			Assert.Equal(250 - 150, Gold());
			Assert.Equal(new[] { Tile(0, 0), Tile(1, 0) }, BuildManager.GetAllTowerList().Select(t => t.thisT.position));
			NoErrors();
		}

		[Fact]
		public void ARightClickClearsTheSelectedTowersAndTiles() {
			StartGame(_GameMode.Classic);
			BuildAt(0, 0, "A");
			Do(Click(0, 0), "right-click 640 360");
			Assert.Null(UIMainControl.GetSelectedTower());
			Assert.Equal(0, SelectionControl.GetSelectedTowerCount());

			// A tile shift-clicked after the right click is the only one built on.
			Do("shift-click 320 360", "right-click 640 360", "shift-click 384 360", "wait 0.3", "key A", "wait 1.2");
			Assert.Equal(Tile(1, 2), BuildManager.GetAllTowerList().Last().thisT.position);
			// Starting at 250, less 75 for the first tower and 75 for the one on tile (1, 2); the
			// tile shift-clicked before the right click gets no tower.
			Assert.Equal(250 - 75 - 75, Gold());
			NoErrors();
		}

		[Fact]
		public void FastForwardDoublesGameTimeAndDoesNothingWhilePaused() {
			StartGame(_GameMode.Classic);

			Do("key Space");
			float start = Time.time;
			Do("wait 1");
			// With fast forward on, one second of the wait spans about two seconds of game time.
			Assert.InRange(Time.time - start, 1.9f, 2.1f);
			Do("key Space");
			Assert.Equal(1f, Time.timeScale);

			// Space pressed while the pause menu holds time at 0 leaves it at 0.
			Do("key Escape", "key Space");
			Assert.Equal(0f, Time.timeScale);
		}

		[Fact]
		public void ABuildErrorIsShownForAWhile() {
			StartGame(_GameMode.Classic);
			SetGold(10);

			Do(Click(5, 2), "wait 0.3", "key A");
			Assert.Contains("Message: Not enough gold", Screen.ToString());
			// labelList[0] is the line the message appears on, and it is hidden again three
			// seconds later.
			Text line = Find<UIGameMessage>().labelList[0];
			Assert.True(line.gameObject.activeInHierarchy);
			Do("wait 3");
			Assert.False(line.gameObject.activeInHierarchy);
			Assert.Empty(BuildManager.GetAllTowerList());
		}

		[Fact]
		public void AKilledCreepsBountyFloatsUpAndGoes() {
			StartGame(_GameMode.Classic);
			RunUntil(() => Creeps().Length > 0);

			Kill(Creeps()[0]);
			Do("wait 0.5");
			// The bounty overlay is visible half a second after the kill and gone one second after
			// that.
			Assert.Contains("Overlay: +3", Screen.ToString());
			Text overlay = Find<UIGameMessage>().overlayTemplate;
			Assert.True(overlay.gameObject.activeInHierarchy);
			Do("wait 1");
			Assert.False(overlay.gameObject.activeInHierarchy);
		}

		[Fact]
		public void TheNewGameScreenStartsANewGameWithTheChosenMapModeAndDifficulty() {
			// A save flag set before the new game is gone once the game starts, as the IsSaveExist
			// check shows.
			PlayerPrefs.SetInt("SaveExist", 1);
			Example.Program.Start();
			Do("press NewGame", "wait 0.3", "press Grove", "press Express", "press Hard", "press Start", "wait 0.1");

			Assert.Equal(Example.Scenes.Game, Application.loadedLevelName);
			Assert.True(EleMode.InExpressMode());
			Assert.Equal(_Difficulty.Hard, EleMode.GetBasicDifficulty());
			Assert.Equal(1, UIM_Play1.currentMapIndex);
			Assert.Equal(600, Gold());
			Assert.True(GameControl.enableSaveLoad);
			Assert.False(EleSave.IsSaveExist());
			NoErrors();
		}

		[Fact]
		public void ResumeRestoresTheSavedWaveGoldAndTowers() {
			StartGame(_GameMode.Express);
			EleLogic.GainElement(0);
			UnitTower water = BuildAt(5, 2, "W");
			RunUntil(() => SpawnManager.GetCurrentWaveID() == 0);
			EngineHost.Run(16);
			foreach (UnitCreep c in Creeps()) Kill(c);
			// The game is between waves once wave ID 0 has run 16 seconds and all its creeps are
			// killed.
			Assert.True(SpawnManager.InBetweenWave());
			int gold = Gold();

			// The next run of the program, from its menu.
			EleMode.SetMode((int)_GameMode.Classic);
			Example.Program.Start();
			Do("press LoadGame", "wait 0.1");

			Assert.Equal(Example.Scenes.Game, Application.loadedLevelName);
			Assert.True(EleMode.InExpressMode());
			Assert.Equal(0, SpawnManager.GetCurrentWaveID());
			Assert.Equal(gold, Gold());
			UnitTower tower = Assert.Single(BuildManager.GetAllTowerList());
			Assert.Equal(_TowerType.Water, tower.type);
			Assert.Equal(Tile(5, 2), tower.thisT.position);
			NoErrors();
		}
	}
}
