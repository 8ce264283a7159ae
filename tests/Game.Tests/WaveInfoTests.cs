/*
 * Drives a classic game through scripted presses, waits and keys, then checks the wave details
 * page, the 55-wave grid with its legend, and the banner shown after each cleared wave. The time
 * scale checks show which pages hold play paused and when it resumes.
 */
using System.Linq;
using ELETD_UI;
using EleTD;
using TDTK;
using UnityEngine;
using Xunit;

namespace Game.Tests {

	// The wave details, the wave grid with its legend, and the score of each cleared wave.
	public class WaveInfoTests : GameTest {

		[Fact]
		public void TheDetailsPageThroughTheWavesAndTheGridShowsEachWaveWithItsLegend() {
			StartGame(_GameMode.Classic);
			// The details open on wave 1, so two NextWave presses reach wave 3, with time held at
			// zero.
			Do("wait 1", "press WaveInfo", "press NextWave", "press NextWave");
			Assert.Equal(0, Time.timeScale);
			Assert.Contains("Wave: 3 of 55  |  HP: 89  |  Type: Fire  |  TypeDesp: - Strong against Nature / - Weak against Water  |  Ability: Healing  |  "
				+ "AbilityDesp: Heals other creeps for 25% in a medium area when killed", Screen.ToString());

			Do("press CloseWaveInfo", "wait 0.5", "press Waves", "press Legend");
			UIWaveDisplay grid = Find<UIWaveDisplay>();
			Assert.Equal(55, grid.itemList.Count);
			// Items are indexed from zero, so item 2 is wave 3, while wave 1's ability icon is
			// hidden.
			Assert.Equal("3", grid.itemList[2].labelAlt.text);
			Assert.Equal("Creep_2", grid.itemList[2].imgRoot.sprite.name);
			Assert.Equal("Ability_1", grid.itemList[2].imgIcon.sprite.name);
			Assert.False(grid.itemList[0].imgIcon.enabled);
			Assert.Contains("[CloseLegend]  |  Composite  |  Water", Screen.ToString());

			Do("press CloseLegend", "wait 0.5");
			Assert.Equal(0, Time.timeScale);
			// Closing the legend leaves time paused; only closing the grid restores a scale of 1.
			Do("press CloseWaves", "wait 0.5");
			Assert.Equal(1, Time.timeScale);
			NoErrors();
		}

		[Fact]
		public void TheLastPageIsWave55AndPastItTheDetailsReadBonusBossWaveWithoutPaging() {
			StartGame(_GameMode.Classic);
			Do("wait 1");
			SpawnManager.SetCurrentWaveID(53);
			// From wave ID 53, two NextWave presses reach the last page.
			Do("press WaveInfo", "press NextWave", "press NextWave");
			UIWaveInfo info = Find<UIWaveInfo>();
			Assert.Equal("55 of 55  ", info.lbWave.text);

			Do("press CloseWaveInfo", "wait 0.5");
			// An ID past 55 shows the bonus boss text, HP as GetCreepHP(56) with no decimals, and
			// hides both paging buttons.
			SpawnManager.SetCurrentWaveID(56);
			Do("press WaveInfo");
			Assert.Equal("Bonus Boss Wave!", info.lbWave.text);
			Assert.Equal(EleSpawnInfo.GetCreepHP(56).ToString("f0"), info.lbHP.text);
			Assert.False(info.buttonNext.rootObj.activeInHierarchy);
			Assert.False(info.buttonPrev.rootObj.activeInHierarchy);

			// A second Escape while the page fades out opens the pause menu, and the game stays paused.
			Do("key Escape", "key Escape");
			Assert.True(UIPauseMenu.IsActive());
			Assert.Equal(0, Time.timeScale);
		}

		[Fact]
		public void EachClearShowsItsScoreForThreeSecondsWithTheLivesLostOrTheCleanBonus() {
			StartGame(_GameMode.Classic);
			UIScoreDisplay score = Find<UIScoreDisplay>();
			// Killing every creep each frame until the label fills gives a clean clear of wave 1.
			RunUntil(() => { foreach (UnitCreep creep in Creeps()) Kill(creep); return score.labelWave.text != ""; });
			Assert.Equal("- Wave 1 Cleared! -", score.labelWave.text);
			Assert.StartsWith("Clean Bonus: x", score.labelCleanBonus.text);
			Assert.Equal(Color.green, score.labelCleanBonus.color);
			Do("wait 3.5");
			Assert.False(score.gameObject.activeInHierarchy);

			// Creeps live until a life is lost from 10, so this clear shows the loss in red.
			RunUntil(() => GameControl.GetPlayerLife() < 10);
			int lost = 10 - GameControl.GetPlayerLife();
			RunUntil(() => { foreach (UnitCreep creep in Creeps()) Kill(creep); return score.gameObject.activeInHierarchy; });
			Assert.Equal("- Wave 2 Cleared! -", score.labelWave.text);
			Assert.Equal(lost + " Lives Lost", score.labelCleanBonus.text);
			Assert.Equal(Color.red, score.labelCleanBonus.color);
			NoErrors();
		}
	}
}
