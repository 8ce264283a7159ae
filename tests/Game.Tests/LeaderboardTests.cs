/*
 * Drives the menu's settings screen with typed commands to set a player name. It then plays a game
 * to its end and checks that the leaderboard's local list holds one entry under that name, with
 * the final score. A second test checks that Escape drops a typed name.
 */
using System.Linq;
using EleTD;
using Example;
using TDTK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests {

	// The player's name, entered on the menu's settings screen, and the local list of final scores.
	public class LeaderboardTests : GameTest {

		/// <summary>
		/// Single fails the test unless exactly one InputField is in the scene, so this reads the
		/// name dialog's field only while that dialog is open.
		/// </summary>
		static string NameField() { return ((InputField[])Object.FindObjectsOfType(typeof(InputField))).Single().text; }

		[Fact]
		public void TheNameEnteredInTheSettingsIsKeptAndAFinishedGamesScoreEntersTheListUnderIt() {
			Program.Start();
			Do("press TabSetting", "wait 0.5", "press EditName", "wait 0.5", "press EditName");
			Assert.Contains("(EditName can't be pressed now)", Screen.ToString());
			Do("type NameField Ada", "press ConfirmName", "wait 0.5");
			Assert.Contains("PlayerName: Ada", Screen.ToString());

			Do("press TabPlay", "wait 0.5", "press NewGame", "wait 0.3", "press Start", "wait 0.1");
			RunUntil(() => Creeps().Length > 0);
			Kill(Creeps()[0]);
			// With one life left, the game can end without waiting through all ten lives. One more
			// second of engine time then runs before the list is read.
			GameControl.SetPlayerLife(1);
			RunUntil(GameControl.IsGameOver);
			EngineHost.Run(1);

			EleLeaderBoard.Entry entry = EleLeaderBoard.localList.Single();
			Assert.Equal("Ada", entry.name);
			Assert.True(entry.score > 0);
			Assert.Equal(EleScoreManager.GetScore(), entry.score);
			NoErrors();
		}

		[Fact]
		public void EscapeClosesTheNameDialogWithoutTheTypedNameAndItReopensOnTheKeptOne() {
			EleLeaderBoard.SetName("Ada");
			Program.Start();
			Do("press TabSetting", "wait 0.5", "press EditName", "wait 0.5", "type NameField Bob", "key Escape", "wait 0.5");
			Assert.Equal("Ada", EleLeaderBoard.playerName);
			Assert.Contains("PlayerName: Ada", Screen.ToString());
			Assert.DoesNotContain("PlayerName: Bob", Screen.ToString());

			Do("press EditName", "wait 0.5");
			Assert.Equal("Ada", NameField());
			NoErrors();
		}
	}
}
