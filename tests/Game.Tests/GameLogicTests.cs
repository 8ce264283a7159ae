/*
 * Checks the rules that decide towers, waves, modes, achievements and scores, mostly by calling
 * them directly and partly by starting real games. Tower types and upgrades are read from element
 * lists, and mode templates are fed to GameMode.SetupGame at different difficulties. Achievements
 * and the leaderboard are written during one game, wiped from memory and then read back by a new
 * start, relying on the test's PlayerPrefs file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Achievements;
using Assets.GameModes;
using EleTD;
using Assets.TowerDefinitions;
using TDTK;
using UnityEngine;
using Xunit;

namespace Game.Tests {

	// Tower data, game modes, achievements and the leaderboard.
	public class GameLogicTests : GameTest {

		[Fact]
		public void TheTowerTypeFollowsTheElementListInAnyOrder() {
			// Atom from {5, 4} and Periodic from the reversed six show that the order of the list
			// doesn't count.
			Assert.Equal(_TowerType.Atom, EleLogic.GetTowerType(new List<int> { 5, 4 }));
			Assert.Equal(_TowerType.Impulse, EleLogic.GetTowerType(new List<int> { 3, 1, 2 }));
			Assert.Equal(_TowerType.Periodic, EleLogic.GetTowerType(new List<int> { 6, 5, 4, 3, 2, 1 }));
			// No elements, or a list no tower has, gives the base tower.
			Assert.Equal(_TowerType.Arrow, EleLogic.GetTowerType(new List<int>()));
			Assert.Equal(_TowerType.Arrow, EleLogic.GetTowerType(new List<int> { 1, 1 }));
		}

		[Fact]
		public void ATowerRisesALevelOnlyWhileThePlayersElementsAreAboveIt() {
			// The player's six element levels are set directly. With them, GetElementOption({1})
			// gives 2 and 3, the other elements at a level above 0, with elements counted from 1.
			EleLogic.playerElementList = new List<int> { 2, 1, 3, 0, 0, 0 };

			Assert.False(EleLogic.IsUpgradable(1, new List<int>()));
			Assert.True(EleLogic.IsUpgradable(1, new List<int> { 1 }));
			Assert.False(EleLogic.IsUpgradable(1, new List<int> { 2 }));
			Assert.True(EleLogic.IsUpgradable(3, new List<int> { 3 }));
			Assert.False(EleLogic.IsUpgradable(4, new List<int> { 3 }));
			Assert.True(EleLogic.IsUpgradable(1, new List<int> { 1, 3 }));
			Assert.False(EleLogic.IsUpgradable(1, new List<int> { 1, 2 }));
			Assert.Equal(new List<int> { 2, 3 }, EleLogic.GetElementOption(new List<int> { 1 }));
		}

		[Fact]
		public void ATowerTakesTheStatsOfItsLevel() {
			StartGame(_GameMode.Classic);
			SetGold(1000);
			// Build ID 4 of the menu gives a level-1 Water tower.
			UnitTower water = Build(4, Tile(0, 0));
			Assert.Equal(50f, water.damage);

			UnitTower upgraded = water.Upgrade();
			Assert.Equal("Water 2", upgraded.unitName);
			Assert.Equal(350f, upgraded.damage);
			Assert.Equal(900f, upgraded.range);
			Assert.Equal(_BuffPriority.Tier2Single, upgraded.buffPriority);
			Assert.Equal(new List<int> { 1 }, upgraded.eleList);
		}

		[Theory]
		[InlineData(_GameMode.Classic, 55, 5, 1, 250)]
		[InlineData(_GameMode.Express, 30, 3, 2, 600)]
		public void AModeHasItsWavesRisingWithWaveAndDifficultyItsManaWavesAndNoBountyPastItsLast(_GameMode mode, int waves, int manaEvery, int startMana, int gold) {
			StartGame(mode);
			Assert.Equal(startMana, GameControl.GetStartMana());
			Assert.Equal(gold, Gold());

			List<Wave> list = Enumerable.Range(0, waves).Select(EleSpawnInfo.GetWave).ToList();
			for (int i = 1; i < waves; i++) Assert.True(list[i].subWave.HP > list[i - 1].subWave.HP);
			// A wave gives 1 mana when its ID divides by the interval: waves 0, 5, 10 … in Classic
			// and 0, 3, 6 … in Express.
			Assert.All(list, w => Assert.Equal(w.waveID % manaEvery == 0 ? 1 : 0, w.mana));
			Assert.All(list, w => Assert.True(w.subWave.value[0] > 0));
			// Wave IDs run from 0 to waves - 1, so GetWave(waves) is one past the last wave and
			// pays no bounty.
			Assert.Equal(0, EleSpawnInfo.GetWave(waves).subWave.value[0]);

			IModeTemplate template = mode == _GameMode.Classic ? (IModeTemplate)new ClassicModeTemplate() : new ExpressModeTemplate();
			// Difficulty 0 and difficulty 4 are set up through the template alone. The harder one
			// gives more HP, and from a base bounty of 10, a larger bounty.
			GameConfiguration easy = GameMode.SetupGame(new GameConfiguration { difficulty = 0 }, template);
			GameConfiguration insane = GameMode.SetupGame(new GameConfiguration { difficulty = 4 }, template);
			Assert.Equal(waves, insane.creepList.Count);
			Assert.Equal(waves, insane.creepAbilityList.Count);
			Assert.True(insane.hpMultiplier > easy.hpMultiplier);
			Assert.True(template.CalculateBounty(insane.bountyMultiplier, 10) > template.CalculateBounty(easy.bountyMultiplier, 10));
		}

		[Fact]
		public void ChaosModeDrawsItsOwnElementsAndAbilities() {
			GameConfiguration fixedConfig = GameMode.SetupGame(new GameConfiguration(), new ClassicModeTemplate());
			GameConfiguration chaos = GameMode.SetupGame(new GameConfiguration { isInChaosMode = true }, new ClassicModeTemplate());

			Assert.Equal(55, chaos.creepList.Count);
			// Chaos draws creep elements from -1 to 5 and abilities from the whole enum, so both
			// lists differ from the fixed ones.
			Assert.NotEqual(fixedConfig.creepList, chaos.creepList);
			Assert.NotEqual(fixedConfig.creepAbilityList, chaos.creepAbilityList);
			Assert.All(chaos.creepList, x => Assert.InRange(x, -1, 5));
			Assert.All(chaos.creepAbilityList, x => Assert.InRange(x, _EleCreepSpecial.None, _EleCreepSpecial.TimeLapse));
		}

		// An express game won at wave 30 with the score given.
		static void WinExpress(_Difficulty difficulty, int score) {
			StartGame(_GameMode.Express, difficulty);
			// Wave 29 is the last of Express's 30, counted from 0. Killing the live creeps ends
			// it, and 4 s let the win register.
			WaveBuildTests.JumpToWave(29);
			foreach (UnitCreep c in Creeps()) Kill(c);
			EleScoreManager.SetScore(score);
			EngineHost.Run(4);
			Assert.True(GameControl.HasPlayerWon());
		}

		[Fact]
		public void AWonGameUnlocksItsAchievementsForGoodNeverLoweredByAnEasierWin() {
			WinExpress(_Difficulty.Hard, 600000);
			Assert.True(AchievementManager.GetAchievement((int)acType.WinExpress).IsUnlocked);
			Assert.True(AchievementManager.GetAchievement((int)acType.HalfMilScore).IsUnlocked);
			Assert.False(AchievementManager.GetAchievement((int)acType.MilScore).IsUnlocked);
			Assert.False(AchievementManager.GetAchievement((int)acType.WinClassic).IsUnlocked);

			// The next run of the program reads them back, and its easier win keeps the Hard tier.
			AchievementManager.Achievements.Clear();
			AchievementManager.Towers.Clear();
			WinExpress(_Difficulty.Easy, 600000);
			// The Hard tier stays both in memory and under the Ach_ key after the Easy win.
			Assert.Equal(EleMode.GetDifficultyNumber(_Difficulty.Hard), AchievementManager.GetAchievement((int)acType.WinExpress).Difficulty);
			Assert.Equal(EleMode.GetDifficultyNumber(_Difficulty.Hard), PlayerPrefs.GetInt("Ach_" + (int)acType.WinExpress));
			NoErrors();
		}

		[Fact]
		public void AchievementConditionsReadTheGameResult() {
			Dictionary<acType, Func<GameResult, bool>> condition = AchievementDefinitions.GetAchievements().Cast<Achievement>().ToDictionary(x => x.Type, x => x.Condition);

			// Each condition is checked at its edge: a score of 500000 passes and 499999 fails,
			// 2399 s passes and 2400 s fails, and LastWave 60 passes while 59 fails.
			Assert.Equal(30, condition.Count);
			Assert.True(condition[acType.HalfMilScore](new GameResult { Score = 500000 }));
			Assert.False(condition[acType.HalfMilScore](new GameResult { Score = 499999 }));
			Assert.True(condition[acType.ClassicUnderFortyMinutes](new GameResult { Mode = _GameMode.Classic, PlayTime = 40 * 60 - 1 }));
			Assert.False(condition[acType.ClassicUnderFortyMinutes](new GameResult { Mode = _GameMode.Classic, PlayTime = 40 * 60 }));
			Assert.False(condition[acType.ClassicUnderFortyMinutes](new GameResult { Mode = _GameMode.Express, PlayTime = 60 }));
			Assert.True(condition[acType.BeatFifthBoseWaveInClassic](new GameResult { Mode = _GameMode.Classic, LastWave = 60 }));
			Assert.False(condition[acType.BeatFifthBoseWaveInClassic](new GameResult { Mode = _GameMode.Classic, LastWave = 59 }));

			List<_TowerType> five = new List<_TowerType> { _TowerType.Arrow, _TowerType.Water, _TowerType.Fire, _TowerType.Ice, _TowerType.Nova };
			Assert.True(condition[acType.WinWithFiveOrLessTypesOfTowers](new GameResult { TowerTypes = five }));
			Assert.False(condition[acType.WinWithFiveOrLessTypesOfTowers](new GameResult { TowerTypes = five.Concat(new[] { _TowerType.Cannon }).ToList() }));
			// A default classic result passes, and having leveled up fails.
			Assert.True(condition[acType.ClassicWithTierOneAndPeriodic](new GameResult { Mode = _GameMode.Classic }));
			Assert.False(condition[acType.ClassicWithTierOneAndPeriodic](new GameResult { Mode = _GameMode.Classic, HasLeveledUp = true }));
		}

		[Fact]
		public void MasterOfFireNeedsEveryTowerWithFireBuilt() {
			StartGame(_GameMode.Classic);
			Func<GameResult, bool> allFire = AchievementManager.GetAchievement((int)acType.AllFire).Condition;
			// These are the towers whose element list holds 2. Unlocking all of them but the first
			// is not enough.
			List<_TowerType> withFire = TowerDefinitions.GetTowers().Where(x => x.ElementList.Contains(2)).Select(x => x.Type).ToList();

			foreach (_TowerType type in withFire.Skip(1)) AchievementManager.GetTowerAchievement(type).IsUnlocked = true;
			Assert.False(allFire(new GameResult()));
			AchievementManager.GetTowerAchievement(withFire[0]).IsUnlocked = true;
			Assert.True(allFire(new GameResult()));
		}

		static void FinishGame(int score) {
			EleScoreManager.SetScore(score);
			EleLeaderBoard.GameOver();
		}

		[Fact]
		public void TheLeaderboardKeepsTheNameAndTheBestTenScoresOverARestart() {
			StartGame(_GameMode.Classic);
			Assert.False(EleLeaderBoard.HasPlayerNameBeenSet());
			EleLeaderBoard.SetName("Ann");
			// Eleven games score 100 to 1100, and the dev-mode game's 5000 is not recorded.
			for (int score = 1; score <= 11; score++) FinishGame(score * 100);
			EleMode.SetDevMode(true);
			FinishGame(5000);
			EleMode.SetDevMode(false);

			// Clearing the name and the list in memory acts like a restart, and StartGame reads
			// them back.
			EleLeaderBoard.playerName = "";
			EleLeaderBoard.localList.Clear();
			StartGame(_GameMode.Classic);

			Assert.True(EleLeaderBoard.HasPlayerNameBeenSet());
			Assert.Equal("Ann", EleLeaderBoard.playerName);
			// Only the best ten scores stay, highest first, from 1100 down to 200, so the 100 is
			// dropped.
			Assert.Equal(Enumerable.Range(2, 10).Reverse().Select(x => x * 100), EleLeaderBoard.localList.Select(x => x.score));
			Assert.All(EleLeaderBoard.localList, x => Assert.Equal("Ann", x.name));
		}
	}
}
