/*
 * Deletes the stored tutorial flag before each test, so that a new player's tutorial runs. The
 * tests then page through it both ways, follow its hints on game events, and check that a resumed
 * game shows none. Finishing the tutorial stores 0 under EleTutorial, after which no tutorial
 * control appears in the next game.
 */
using System.Linq;
using EleTD;
using ELETD_UI;
using TDTK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests {

	// The tutorial of a new player's games: its pages, and the hints it shows on the game's events.
	public class TutorialTests : GameTest {

		/// <summary>
		/// xUnit makes a new instance for each test, so the key is deleted before every one.
		/// </summary>
		public TutorialTests() { PlayerPrefs.DeleteKey("EleTutorial"); }

		static string Page() { return ((Text[])Object.FindObjectsOfType(typeof(Text))).Single(t => t.name == "Page").text; }

		[Fact]
		public void ThePagesTurnBothWaysAndOnceClosedTheTutorialIsNotShownAgain() {
			StartGame(_GameMode.Classic);
			// Prev and Done are pressed on the first page, where the screen reports neither
			// button.
			Do("wait 1", "press TutorialClose", "press Tutorial", "press TutorialPrev", "press TutorialDone");
			Assert.Equal("Page - 1/3", Page());
			Assert.Contains("(no button TutorialPrev on the screen)", Screen.ToString());
			Assert.Contains("(no button TutorialDone on the screen)", Screen.ToString());

			// The third Next finds no button on page 3, and Prev then turns back to page 2.
			Do("press TutorialNext", "press TutorialNext", "press TutorialNext", "press TutorialPrev");
			Assert.Contains("(no button TutorialNext on the screen)", Screen.ToString());
			Assert.Equal("Page - 2/3", Page());

			Do("press TutorialNext", "press TutorialDone", "wait 0.5");
			Assert.Equal(0, PlayerPrefs.GetInt("EleTutorial"));
			StartGame(_GameMode.Express);
			Assert.Null(Find<UITutorialControl>());
			NoErrors();
		}

		[Fact]
		public void HintsComeOnTheirEventsAndHoldTheGameUntilClosedThenItRunsAtItsSpeedAgain() {
			StartGame(_GameMode.Classic);
			Do("wait 1");
			Assert.Contains("Tutorial: initial mana", Screen.ToString());
			Assert.Equal(0, Time.timeScale);

			Do("press TutorialClose", "press EleButton1", "press EleButton1", "wait 2");
			Assert.Contains("Tutorial: gain first element", Screen.ToString());
			Do("press TutorialClose", Click(5, 2), "wait 1");
			Assert.Contains("Tutorial: build menu", Screen.ToString());
			Do("press TutorialClose", "key A", "wait 2");
			Assert.Contains("Tutorial: upgrade basic tower", Screen.ToString());
			Do("press TutorialClose", "wait 3");
			Assert.Contains("Tutorial: multi select", Screen.ToString());

			Do("press TutorialClose", "key Space");
			// Restarting the countdown from wave ID 0 leads to the interest hint, which is found
			// by waiting for the time scale to drop to 0.
			SpawnManager.SetCurrentWaveID(0);
			SpawnManager.StartCountDownToNextWave();
			RunUntil(() => Time.timeScale == 0);
			Do("wait 0.5");
			Assert.Contains("Tutorial: gain interest", Screen.ToString());
			Do("press TutorialClose");
			// Space had turned on fast forward earlier, so closing the hint restores scale 2, not
			// 1.
			Assert.Equal(2, Time.timeScale);
			NoErrors();
		}

		[Fact]
		public void AResumedGameShowsNoHintsSoAnElementGainedThereDoesNotHoldIt() {
			PlayerPrefs.SetInt("EleTutorial", 0);
			StartGame(_GameMode.Classic);
			EleLogic.SetPlayerElementProgress(0, 2);
			SaveResumeTests.ClearNextWave();

			PlayerPrefs.DeleteKey("EleTutorial");
			SaveResumeTests.ResumeFromTheMenu();
			Assert.NotNull(Find<UITutorialControl>());
			// The resumed game still has a tutorial control, yet gaining an element there neither
			// stops time nor shows a hint.
			EleLogic.GainElement(1);
			Do("wait 3");
			Assert.Equal(1, Time.timeScale);
			Assert.DoesNotContain("Tutorial:", Screen.ToString());
			NoErrors();
		}
	}
}
