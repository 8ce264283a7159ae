/*
 * Drives the game and the menu through input and wave play to check when achievements unlock, what
 * the popups and on-screen text show, and what is written to PlayerPrefs. PlayWave runs a wave to
 * its end by killing every creep each frame. Popups reads only the popup items whose objects are
 * active.
 */
using System.Linq;
using System.Text.RegularExpressions;
using ELETD_UI;
using EleTD;
using Example;
using TDTK;
using UnityEngine;
using Xunit;

namespace Game.Tests {

	// Achievements as the game earns and shows them: popups in the game, the list on the menu's settings screen.
	public class AchievementTests : GameTest {

		/// <summary>
		/// Regex.Escape makes the line match literally, and non-overlapping occurrences are
		/// counted.
		/// </summary>
		static int Count(string text, string line) { return Regex.Matches(text, Regex.Escape(line)).Count; }

		static bool Unlocked(acType type) { return AchievementManager.GetAchievement((int)type).IsUnlocked; }

		static string[] Popups() {
			UIAchievement popups = Find<UIAchievement>();
			return popups.itemList.Where(item => item.rootObj.activeInHierarchy).Select(item => item.label.text).ToArray();
		}

		// Plays the wave of that ID from its spawn to its clear.
		static void PlayWave(int waveID) {
			// Setting the ID one below makes the countdown start the requested wave.
			SpawnManager.SetCurrentWaveID(waveID - 1);
			SpawnManager.StartCountDownToNextWave();
			RunUntil(() => SpawnManager.GetCurrentWaveID() == waveID);
			// All creeps are killed on every frame until the wave is over or the game has ended.
			RunUntil(() => { foreach (UnitCreep c in Creeps()) Kill(c); return SpawnManager.InBetweenWave() || GameControl.IsGameOver(); });
		}

		[Fact]
		public void ATowerTypeIsAnnouncedOnItsFirstBuildOrCombinationAndRememberedInTheNextRun() {
			StartGame(_GameMode.Express);
			SetGold(5000);
			Do("press Mana", "press EleButton1", "press EleButton1", "press EleButton2", "press EleButton2", "press Mana");
			Do(Click(5, 2), "wait 0.5", "key W", Click(6, 2), "wait 0.5", "key W");
			// Water is built twice, but the text appears once.
			Assert.Equal(1, Count(Screen.ToString(), "Achievement: Water"));
			Assert.Equal(1, PlayerPrefs.GetInt("Tow_2"));

			Do(Click(5, 2), "wait 0.5", "press EleOptionButton1");
			Assert.Equal(new[] { "Water", "Vapor" }, Popups());
			// Three seconds on, every popup has closed.
			Do("wait 3");
			Assert.Empty(Popups());

			// The next run reads what this one unlocked.
			AchievementManager.Achievements.Clear();
			AchievementManager.Towers.Clear();
			// Only the in-memory lists are cleared; the PlayerPrefs written in the first game stay
			// for the second.
			StartGame(_GameMode.Express);
			Do("press Mana", "press EleButton1", "press EleButton1", "press Mana", Click(5, 2), "wait 0.5", "key W");
			Assert.Equal(1, Count(Screen.ToString(), "Achievement: Water"));
			NoErrors();
		}

		[Fact]
		public void OnlyAWonGameUnlocksTheEndGameAchievementsJudgedOnThatGameAlone() {
			// A lost game that had ten towers.
			StartGame(_GameMode.Express);
			SetGold(5000);
			foreach (int c in Enumerable.Range(0, 10)) Build(0, Tile(c, 0));
			// Selling all ten towers leaves nothing to stop the creeps, so the game is lost.
			foreach (UnitTower tower in BuildManager.GetAllTowerList().ToArray()) tower.Sell();
			RunUntil(() => GameControl.IsGameOver(), 120);
			Do("wait 3");
			Assert.DoesNotContain(AchievementManager.Achievements, a => a.IsUnlocked);

			StartGame(_GameMode.Express);
			// This second game builds no towers, so the ten towers of the lost game must not count
			// against its win.
			PlayWave(29);
			Do("wait 4");
			Assert.True(Unlocked(acType.WinExpress));
			Assert.True(Unlocked(acType.ExpressUnderFifteenMinutes));
			Assert.True(Unlocked(acType.WinWithNineTowers));
			Assert.False(Unlocked(acType.WinClassic));
			// The unlock is stored under Ach_ plus the achievement's number.
			Assert.Equal(1, PlayerPrefs.GetInt("Ach_" + (int)acType.WinExpress));
			Assert.NotEmpty(Popups());
			Assert.All(Popups(), name => Assert.True(AchievementManager.Achievements.Single(a => a.Name == name).IsUnlocked));
			NoErrors();
		}

		[Fact]
		public void TheFifthBossWaveOfClassicIsBeatenWhenWaveSixtyIsCleared() {
			StartGame(_GameMode.Classic);
			PlayWave(58);
			Assert.True(Unlocked(acType.ClassicUnderFortyMinutes));
			// Clearing wave 58 alone is not enough for the boss achievement.
			Assert.False(Unlocked(acType.BeatFifthBoseWaveInClassic));

			PlayWave(59);
			Do("wait 0.1");
			Assert.True(Unlocked(acType.BeatFifthBoseWaveInClassic));
			Assert.Contains("Achievement: Boss Slayer", Screen.ToString());
			// Beating this boss wave does not end a classic game.
			Assert.False(GameControl.IsGameOver());
			NoErrors();
		}

		[Fact]
		public void TheMenuListsEveryAchievementWithTheStarsOfItsUnlockedDifficulty() {
			// Won in an earlier run on Hard.
			PlayerPrefs.SetInt("Ach_0", EleMode.GetDifficultyNumber(_Difficulty.Hard));
			Program.Start();
			Do("press TabSetting");

			Assert.Contains("Achievement0: Classic Victory  |  Achievement1: Express Victory", Screen.ToString());
			AchievementIcon[] icons = (AchievementIcon[])Object.FindObjectsOfType(typeof(AchievementIcon));
			Assert.Equal(30, icons.Length);
			AchievementIcon won = icons.Single(i => i.Number == 0);
			Assert.Equal(1f, won.Icon.color.a);
			// Hard shows the first two of the three stars.
			Assert.Equal(new[] { true, true, false }, won.starT.Select(s => s.gameObject.activeInHierarchy));
			Assert.All(icons.Where(i => i.Number != 0), i => {
				// Locked icons are dimmed to alpha 0.2 and show no stars.
				Assert.Equal(0.2f, i.Icon.color.a);
				Assert.DoesNotContain(i.starT, s => s.gameObject.activeInHierarchy);
			});
			NoErrors();
		}
	}
}
