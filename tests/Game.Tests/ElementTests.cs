/*
 * Drives the element panel through pressed buttons and reads the progress of all six elements
 * through Elements. A button acts on its second press in a row: the first press selects, the
 * second spends start mana on an unlock or later mana on summoning a boss. Random mode spends mana
 * by itself, and the cheat button appears only in a development build.
 */
using System.Linq;
using EleTD;
using Example;
using TDTK;
using UnityEngine;
using Xunit;

namespace Game.Tests {

	// The element buttons: start mana unlocks an element, later mana summons an element's boss.
	public class ElementTests : GameTest {

		static int[] Elements() { return Enumerable.Range(0, 6).Select(EleLogic.GetPlayerElementProgress).ToArray(); }

		[Fact]
		public void StartManaUnlocksTheElementPressedTwiceAndLaterManaSummonsItsBoss() {
			StartGame(_GameMode.Classic);
			Do("press Mana", "press EleButton1");
			// Closing and reopening the panel drops the selection: the next press selects again.
			Do("press Mana", "wait 0.3", "press Mana", "press EleButton1");
			Assert.Equal(new[] { 0, 0, 0, 0, 0, 0 }, Elements());
			Do("press EleButton1");
			Assert.Equal(new[] { 1, 0, 0, 0, 0, 0 }, Elements());
			Assert.Equal(0, GameControl.GetTotalMana());
			Assert.Contains("You have acquired Level 1 Water Element!", Screen.ToString());
			Do("press EleButton2");
			// The single start mana is spent, so no second element can be taken.
			Assert.Contains("(EleButton2 can't be pressed now)", Screen.ToString());

			// A wave's mana.
			GameControl.GainMana(1);
			Do("press EleButton2", "press EleButton2");
			UnitCreep boss = EleBossManager.GetActiveBoss();
			Assert.Equal(2, boss.armorType);
			Assert.Equal(0, GameControl.GetTotalMana());
			Assert.Equal(new[] { 1, 0, 0, 0, 0, 0 }, Elements());
			Kill(boss);
			Do("wait 1");
			// The element does not change when the boss is summoned; only after the boss is killed
			// does the button show 1.
			Assert.Contains("[EleButton2] 1", Screen.ToString());
			NoErrors();
		}

		[Fact]
		public void RandomModeSpendsTheStartManaAndLaterManaByItself() {
			Program.Start();
			Do("press NewGame", "wait 0.3", "press Express", "press Easy", "press Random", "press Start", "wait 2");

			// Express gives 2 start mana, and random mode spends both right away.
			Assert.Equal(2, Elements().Sum());
			Assert.Equal(0, GameControl.GetStartMana());
			Do("press Mana", "press EleButton1");
			Assert.Contains("(EleButton1 can't be pressed now)", Screen.ToString());

			GameControl.GainMana(1);
			// In random mode a wave's mana summons a boss without any press.
			Assert.NotNull(EleBossManager.GetActiveBoss());
			NoErrors();
		}

		[Fact]
		public void TheCheatOfADevelopmentBuildRaisesEveryElementUpToLevelThree() {
			StartGame(_GameMode.Classic);
			Do("press CheatElements");
			Assert.Contains("(no button CheatElements on the screen)", Screen.ToString());

			// The flag is set before the second start so that the new run shows the cheat button.
			EngineHost.DevelopmentBuild = true;
			StartGame(_GameMode.Classic);
			Do("press CheatElements");
			Assert.Equal(new[] { 1, 1, 1, 1, 1, 1 }, Elements());
			Assert.Contains("Message: You have acquired Level 1 Darkness Element!", Screen.ToString());
			// Each press raises all six elements by one, so three more presses take them from 1 to
			// 3.
			Do("press CheatElements", "press CheatElements", "press CheatElements");
			Assert.Equal(new[] { 3, 3, 3, 3, 3, 3 }, Elements());
			NoErrors();
		}
	}
}
