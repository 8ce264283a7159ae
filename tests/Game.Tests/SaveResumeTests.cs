/*
 * Plays games to a wave clear, goes back to the main menu and resumes through its LoadGame button.
 * It checks what the resume screen reports and what the resumed game restores: the map, the
 * difficulty, the elements, the element boss's health and place, and clones tied to their parent
 * tower IDs. A third test checks that a lost or won game leaves no save. ClearNextWave and
 * ResumeFromTheMenu are also called from the tutorial tests.
 */
using System.Linq;
using EleTD;
using ELETD_UI;
using Example;
using TDTK;
using UnityEngine;
using Xunit;

namespace Game.Tests {

	// A game saved at each wave clear, offered on the menu's resume screen and resumed from it.
	public class SaveResumeTests : GameTest {

		// The next wave comes (unless it is on already) and the player kills its creeps as they come, sparing an element
		// boss, until the wave is cleared.
		internal static void ClearNextWave() {
			// Waiting for the wave to begin comes first, because the kill loop below would return
			// at once if it were checked in the gap between waves.
			RunUntil(() => !SpawnManager.InBetweenWave());
			RunUntil(() => {
				// The kills are repeated on every check, since creeps keep spawning while the wave
				// runs. Creeps whose isEleBoss is 0 or more are left alive.
				foreach (UnitCreep creep in Creeps().Where(c => c.isEleBoss < 0)) Kill(creep);
				return SpawnManager.InBetweenWave();
			});
		}

		internal static void ResumeFromTheMenu() {
			GameControl.LoadMainMenu();
			Do("wait 0.5", "press LoadGame", "wait 0.5");
		}

		static UnitTower[] Towers() { return BuildManager.GetAllTowerList().ToArray(); }

		[Fact]
		public void AGameSavedAtAWaveClearIsOfferedOnTheResumeScreenAndResumesOnItsMapWithItsElementsAndBoss() {
			Program.Start();
			Do("press LoadGame");
			Assert.Contains("(LoadGame can't be pressed now)", Screen.ToString());

			Do("press NewGame", "wait 0.3", "press Grove", "press Express", "press Hard", "press Start", "wait 0.1");
			Do("press Mana", "press EleButton1", "press EleButton1", "press EleButton2", "press EleButton2");
			GameControl.GainMana(1);
			Do("press EleButton1", "press EleButton1");
			// The boss is taken before the wave is cleared, so that its health and position after
			// the clear can be compared with the resumed game's.
			UnitCreep boss = EleBossManager.GetActiveBoss();
			ClearNextWave();
			int gold = Gold(), life = GameControl.GetPlayerLife();
			float bossHP = boss.HP;
			Vector3 bossPos = boss.thisT.position;
			Do("key Escape", "press Menu", "wait 0.5", "press Confirm", "wait 0.5");

			Assert.Equal(Scenes.MainMenu, Application.loadedLevelName);
			Assert.Contains("Map: Grove", Screen.ToString());
			Assert.Contains("SavedGame: Game Mode:  Express / Difficulty: Hard / Gold: " + gold + " / Life: " + life + " / Wave Cleared: 1", Screen.ToString());

			Do("press LoadGame");
			EngineHost.Step();
			Assert.Equal(Scenes.Game, Application.loadedLevelName);
			Assert.Equal((int)_Difficulty.Hard, EleMode.GetDifficulty());
			Assert.Equal(1, UIM_Play1.currentMapIndex);
			Assert.Equal(1, EleLogic.GetPlayerElementProgress(1));
			boss = EleBossManager.GetActiveBoss();
			Assert.Equal(0, boss.isEleBoss);
			Assert.Equal(bossHP, boss.HP);
			Assert.True(Vector3.Distance(bossPos, boss.thisT.position) < 0.2f);
			NoErrors();
		}

		[Fact]
		public void AResumedGameBringsBackItsClonesLinkedToTheirParentsOrToNone() {
			StartGame(_GameMode.Classic);
			SetGold(1000);
			RunUntil(() => !SpawnManager.InBetweenWave());

			UnitTower parent = Build(0, Tile(0, 0));
			UnitTower sold = Build(0, Tile(10, 0));
			EngineHost.Run(1.5f);
			parent.Clone(3);
			parent.Clone(3);
			sold.Clone(3);
			sold.Clone(3);
			sold.Sell();
			ClearNextWave();
			// Four towers remain: the parent, its two clones, and one of the sold tower's two
			// clones, selling it having taken the other.
			Assert.Equal(4, Towers().Length);
			int parentID = parent.instanceID, soldID = sold.instanceID;
			// A destroyed tower's slot in the list is left out of the save.
			BuildManager.GetAllTowerList().Insert(0, null);
			EleSave.Save();

			ResumeFromTheMenu();
			NoErrors();
			parent = Towers().Single(t => !t.isClone);
			Assert.Equal(parentID, parent.instanceID);
			Assert.Equal(2, Towers().Count(t => t.isClone && t.cloneParentID == parentID));
			// The sold tower's surviving clone keeps its gone parent's ID through the save and
			// resume.
			Assert.Equal(1, Towers().Count(t => t.isClone && t.cloneParentID == soldID));

			// Selling the parent takes one of its clones with it.
			parent.Sell();
			EngineHost.Step(2);
			// Four towers less the parent and one of its clones leaves two.
			Assert.Equal(2, Towers().Length);
			NoErrors();
		}

		[Theory]
		[InlineData(_GameMode.Classic)]
		[InlineData(_GameMode.Express)]
		public void ALostOrWonGameClearsItsSave(_GameMode mode) {
			StartGame(mode);
			ClearNextWave();
			Assert.True(EleSave.IsSaveExist());

			if (mode == _GameMode.Express) {
				// Setting the wave ID to 28 makes the next wave the thirtieth, whose clear wins
				// Express, as the last assertion checks. Classic is left with one life instead, so
				// its game ends lost.
				SpawnManager.SetCurrentWaveID(28);
				ClearNextWave();
			}
			else GameControl.SetPlayerLife(1);
			RunUntil(GameControl.IsGameOver);
			EngineHost.Step(3);
			Assert.False(EleSave.IsSaveExist());
			Assert.Equal(mode == _GameMode.Express, GameControl.HasPlayerWon());

			// After the game-over screen, the menu's LoadGame refuses to act because the save is
			// gone.
			Do("wait 4", "press MainMenu", "wait 0.5", "press LoadGame");
			Assert.Contains("(LoadGame can't be pressed now)", Screen.ToString());
			NoErrors();
		}
	}
}
