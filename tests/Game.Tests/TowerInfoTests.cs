/*
 * Opens the tower grid from the HUD after two picks of one element, while the game is paused.
 * Towers whose elements are lacking show at alpha 0.1. The test then follows Vapor's detail view
 * to its Fire source, and the view of a composite tower. Closing both panels lets time run at
 * scale 1 again.
 */
using System.Linq;
using Assets.TowerDefinitions;
using ELETD_UI;
using EleTD;
using UnityEngine;
using Xunit;

namespace Game.Tests {

	// The tower grid and the details of a tower, opened from the HUD.
	public class TowerInfoTests : GameTest {

		static TowerIcon Cell(string name) {
			// Grid cells are found by their object name, and Single fails the test if a name
			// matches no cell or several.
			return ((TowerIcon[])Object.FindObjectsOfType(typeof(TowerIcon))).Single(icon => icon.name == name);
		}

		[Fact]
		public void TheGridDimsTowersLackingElementsAndTheDetailsShowLevelsSourcesAndBestAndWorstAgainst() {
			StartGame(_GameMode.Classic);
			Do("press Mana", "press EleButton1", "press EleButton1", "press Mana", "press Towers");

			Assert.Equal(0, Time.timeScale);
			Assert.Equal(1f, Cell("Arrow").Icon.color.a);
			Assert.Equal(1f, Cell("Water").Icon.color.a);
			Assert.Equal(0.1f, Cell("Fire").Icon.color.a);
			Assert.Equal(0.1f, Cell("Vapor").Icon.color.a);

			// Vapor deals Water damage and is combined from Water and Fire.
			Do("press Vapor", "press Level2");
			IElementTower vapor = TowerUtility.GetTowerByNumber(Cell("Vapor").Number);
			string screen = Screen.ToString();
			// The expected cost and damage come from the tower definitions. LevelStats[1] holds
			// the stats of level 2, which the Level2 button selects.
			Assert.Contains("Name: Vapor 2  |  Cost: " + TowerUtility.GetCost(2, vapor.Type) + "  |  Damage: " + vapor.LevelStats[1].Damage, screen);
			Assert.Contains("BestAgainst: Darkness  |  WorstAgainst: Fire", screen);
			Assert.Contains("Upgraded from", screen);
			UITowerInfoDetailView detail = Find<UITowerInfoDetailView>();
			Assert.Equal(0.1f, detail.ButtonTwoImage.color.a);
			Assert.False(detail.ButtonThree.gameObject.activeInHierarchy);

			Do("press UpgradedFrom2");
			Assert.Contains("Name: Fire", Screen.ToString());
			Assert.Contains("BestAgainst: Water  |  WorstAgainst: Nature", Screen.ToString());
			Assert.False(detail.Upgraded.gameObject.activeInHierarchy);

			// Composite damage doubles and halves against none.
			Do("press CloseTowerDetail", "press Periodic");
			Assert.Equal("", detail.BestAgainst.text + detail.WorstAgainst.text);

			Do("press CloseTowerDetail", "press CloseTowers");
			Assert.Equal(1, Time.timeScale);
			NoErrors();
		}
	}
}
