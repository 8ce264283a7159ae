/*
 * Runs game scenes on engine time, with direct calls to the spawn, build, boss and resource
 * managers. It checks a wave against the Express template's own formulas, and covers lives and
 * leaks on looping and open paths, interest, swarm splits, and winning in Express and Classic. It
 * also covers paying for builds on many tiles, nearest free build points and element bosses.
 * RunNextWave and JumpToWave let a test start at any wave.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.GameModes;
using EleTD;
using TDTK;
using UnityEngine;
using Xunit;

namespace Game.Tests {

	// Waves, building, resources and element bosses in the game scene.
	public class WaveBuildTests : GameTest {

		// Runs through the countdown until the next wave has spawned all of its creeps.
		static void RunNextWave() {
			int id = SpawnManager.GetCurrentWaveID();
			// Comparing with the ID read first makes this wait for the next wave, however long its
			// countdown is.
			RunUntil(() => SpawnManager.GetCurrentWaveID() > id);
			EngineHost.Run(17f);
		}

		internal static void JumpToWave(int waveID) {
			// The ID is set one below the target because the countdown starts the wave after it,
			// so JumpToWave(2) runs wave ID 2.
			SpawnManager.SetCurrentWaveID(waveID - 1);
			SpawnManager.StartCountDownToNextWave();
			RunNextWave();
		}

		[Fact]
		public void AWaveSpawnsItsCreepsAndItsClearPaysBountyScoreAndManaThenCountsDown() {
			StartGame(_GameMode.Express);
			Assert.True(SpawnManager.InBetweenWave());
			JumpToWave(2);
			Assert.True(GameControl.IsGameStarted());

			UnitCreep[] creeps = Creeps();
			ExpressModeTemplate express = new ExpressModeTemplate();
			// The expected health and bounty are recomputed from a new Express template with an
			// Easy configuration, rather than written as fixed numbers.
			GameConfiguration config = GameMode.SetupGame(new GameConfiguration { difficulty = (int)_Difficulty.Easy }, express);
			Assert.Equal(30, creeps.Length);
			Assert.All(creeps, c => Assert.Equal(express.GetWaveHp(2) * config.hpMultiplier, c.fullHP));
			// Wave ID 2 is passed to the bounty formula as 3.
			int bounty = express.CalculateBounty(config.bountyMultiplier, 3);
			Assert.All(creeps, c => Assert.Equal(bounty, c.valueRsc[0]));

			int gold = Gold();
			foreach (UnitCreep c in creeps) Kill(c);
			// Thirty kills at the same bounty each add 30 times the bounty in gold.
			Assert.Equal(gold + 30 * bounty, Gold());
			Assert.True(EleScoreManager.GetScore() > 30 * (3 + 15));	// each kill's score, then the wave's bonus
			Assert.Equal(1, GameControl.GetMana());
			Assert.True(SpawnManager.InBetweenWave());

			// Running to half a second before the countdown for wave 3 ends leaves the ID at 2,
			// and one more second moves it to 3.
			EngineHost.Run(EleSpawnInfo.GetDurationToNextWave(3) - 0.5f);
			Assert.Equal(2, SpawnManager.GetCurrentWaveID());
			EngineHost.Run(1f);
			Assert.Equal(3, SpawnManager.GetCurrentWaveID());
			NoErrors();
		}

		[Fact]
		public void ALeakCostsALifeSendsTheCreepRoundAgainAndSpoilsTheCleanBonus() {
			StartGame(_GameMode.Classic);
			// On the looping path the leaked creep stays in play, so all 30 remain after lives
			// drop from 10 to 9.
			RunUntil(() => GameControl.GetPlayerLife() < 10);

			Assert.Equal(9, GameControl.GetPlayerLife());
			Assert.False(SpawnManager.HasCleanWave());
			Assert.Equal(30, Creeps().Length);
			foreach (UnitCreep c in Creeps()) Kill(c);
			Do("wait 1");
			Assert.Contains("1 Lives Lost", Screen.ToString());
			NoErrors();
		}

		[Fact]
		public void OnAnOpenPathALeakCostsALifeAndTakesTheCreepOutOfItsWave() {
			StartGame(_GameMode.Classic);
			// With looping turned off, the leaked creep leaves the field and 29 remain.
			Find<SpawnManager>().defaultPath.loop = false;
			RunUntil(() => GameControl.GetPlayerLife() < 10);

			Assert.Equal(9, GameControl.GetPlayerLife());
			Assert.Equal(29, Creeps().Length);
			foreach (UnitCreep c in Creeps()) Kill(c);
			Assert.True(SpawnManager.InBetweenWave());
			NoErrors();
		}

		[Fact]
		public void InterestPaysTwoPercentOfGoldAfterFifteenSecondsOfCleanWaveTime() {
			StartGame(_GameMode.Classic);
			SetGold(1000);
			// Twenty seconds before any wave begins pays no interest.
			EngineHost.Run(20);
			Assert.Equal(1000, Gold());

			RunUntil(() => !SpawnManager.InBetweenWave());
			// Interest arrives between 14.5 and 15.5 seconds into the wave: 2 percent of 1000 is
			// 20.
			EngineHost.Run(14.5f);
			Assert.Equal(1000, Gold());
			Do("wait 1");
			Assert.Equal(1020, Gold());
			Assert.Contains("Interest gained - $20", Screen.ToString());
		}

		[Fact]
		public void ASwarmPairCountsAsTheOneCreepItSplitFrom() {
			StartGame(_GameMode.Classic);
			// Making the first creep special a Swarm turns each killed creep into two, so 30
			// become 60.
			EleSpawnInfo.GetCreepABList()[0] = _EleCreepSpecial.Swarm;
			RunNextWave();

			foreach (UnitCreep c in Creeps()) Kill(c);
			UnitCreep[] children = Creeps();
			Assert.Equal(60, children.Length);
			// With 59 of the 60 children killed the wave is still open, and the last child's death
			// clears it.
			foreach (UnitCreep c in children.Skip(1)) Kill(c);
			Assert.False(SpawnManager.InBetweenWave());
			Kill(children[0]);
			Assert.True(SpawnManager.InBetweenWave());
		}

		[Fact]
		public void ExpressIsWonWithItsFinalScoreWhenWaveThirtyIsCleared() {
			StartGame(_GameMode.Express);
			// Wave ID 29 is the thirtieth wave. Clearing it wins, and 40 more seconds start no
			// further wave.
			JumpToWave(29);
			foreach (UnitCreep c in Creeps()) Kill(c);
			Do("wait 4");

			Assert.True(GameControl.HasPlayerWon());
			Assert.True(GameControl.IsGameOver());
			Assert.Equal(EleScoreManager.GetScore(), GameControl.GetGameScore().totalScore);
			Assert.Contains("Level Cleared!", Screen.ToString());
			EngineHost.Run(40);
			Assert.Equal(29, SpawnManager.GetCurrentWaveID());
			NoErrors();
		}

		[Fact]
		public void ClassicGoesOnIntoItsBossWavesAfterWaveFiftyFiveUntilItsLivesRunOut() {
			StartGame(_GameMode.Classic);
			// Wave ID 54 is the fifty-fifth. Clearing it wins without ending the game, and the
			// next wave, ID 55, has creeps costing 3 lives each.
			JumpToWave(54);
			foreach (UnitCreep c in Creeps()) Kill(c);

			Assert.True(GameControl.HasPlayerWon());
			Assert.False(GameControl.IsGameOver());
			RunNextWave();
			Assert.Equal(55, SpawnManager.GetCurrentWaveID());
			Assert.All(Creeps(), c => Assert.Equal(3, c.lifeCost));

			// Its lives run out in the end, and the game-over screen reads as won.
			GameControl.SetPlayerLife(3);
			RunUntil(GameControl.IsGameOver);
			Do("wait 3");
			Assert.Contains("Level Cleared!", Screen.ToString());
			NoErrors();
		}

		[Fact]
		public void BuildingPaysForEverySelectedTileOrBuildsNothing() {
			StartGame(_GameMode.Classic);

			UnitTower arrow = Build(0, Tile(0, 0));
			Assert.Equal(_TowerType.Arrow, arrow.type);
			Assert.Equal(Tile(0, 0), arrow.thisT.position);
			// The arrow tower costs 75 from the 250 start, leaving 175. That pays for two more
			// towers but not three, and the refused build takes no gold.
			Assert.Equal(250 - 75, Gold());

			SelectionControl.SetBuildPoints(new List<Vector3> { Tile(1, 0), Tile(2, 0), Tile(3, 0) });
			Assert.Equal("Not enough gold", BuildManager.BuildTower(0));
			Assert.Equal(175, Gold());
			SelectionControl.SetBuildPoints(new List<Vector3> { Tile(1, 0), Tile(2, 0) });
			Assert.Equal("", BuildManager.BuildTower(0));
			Assert.Equal(25, Gold());
			Assert.Equal(3, BuildManager.GetAllTowerList().Count);
			// After a build the chosen points are gone, so building again asks for a point first.
			Assert.Equal("Select a build point first", BuildManager.BuildTower(0));
		}

		[Fact]
		public void TheNearestBuildPointIsTheNearestFreeTileAndNoneWhenAllAreTaken() {
			StartGame(_GameMode.Classic);
			SetGold(5000);

			Build(0, Tile(0, 0));
			// With tile (0, 0) taken, the nearest free point is 2 units away from it.
			Assert.Equal(2f, Vector3.Distance(Tile(0, 0), BuildManager.GetNearestBuildPoint(Tile(0, 0))), 3);

			List<Vector3> rest = new List<Vector3>();
			// c + r > 0 skips only tile (0, 0), so all 55 tiles of the 11 by 5 grid are then
			// taken.
			for (int c = 0; c < 11; c++) for (int r = 0; r < 5; r++) if (c + r > 0) rest.Add(Tile(c, r));
			Build(0, rest.ToArray());
			// With no free tile left, the returned point lies far above the grid, at a y over 100.
			Assert.True(BuildManager.GetNearestBuildPoint(Tile(0, 0)).y > 100);
		}

		[Fact]
		public void AnElementBossCostsAManaAndGrantsItsElementWhenKilled() {
			StartGame(_GameMode.Classic);
			GameControl.SetMana(1);
			// Spawning the boss of element 2 spends the single mana. Killing it raises element 2's
			// progress to 1, and the active boss is gone within two seconds.
			EleBossManager.SpawnBoss(2);
			Assert.Equal(0, GameControl.GetMana());

			UnitCreep boss = EleBossManager.GetActiveBoss();
			Assert.Equal(3, boss.armorType);
			Kill(boss);
			Assert.Equal(1, EleLogic.GetPlayerElementProgress(2));
			EngineHost.Run(2);
			Assert.Null(EleBossManager.GetActiveBoss());
			Assert.True(SpawnManager.InBetweenWave());
			NoErrors();
		}
	}
}
