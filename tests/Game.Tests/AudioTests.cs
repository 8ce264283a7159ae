using System.Linq;
using EleTD;
using TDTK;
using UnityEngine;
using Xunit;

namespace Game.Tests {

	// The music playlist and the sounds of the game's events.
	public class AudioTests : GameTest {

		static string[] Played() { return EngineHost.PlayedSounds.Select(clip => clip.name).ToArray(); }

		[Fact]
		public void ThePlaylistPlaysItsTracksInTurnFromTheFirst() {
			Example.Program.Start();
			Do("wait 181");
			Assert.Equal(new[] { "Music1", "Music2", "Music3", "Music1" }, Played());
		}

		[Fact]
		public void TheGameEventsPlayTheirSounds() {
			StartGame(_GameMode.Classic);
			SetGold(1000);
			// One button sound a press, on the summon panel's cloned buttons too.
			Do("press Mana");
			EngineHost.PlayedSounds.Clear();
			Do("press EleButton2");
			Assert.Equal(new[] { "onButtonSound" }, Played());
			Do("press EleButton1", "press EleButton1", Click(5, 2), "wait 0.5", "key W", "wait 2");
			// The second level of Water, as the Water boss gives it.
			EleLogic.GainElement(0);
			Do(Click(5, 2), "wait 0.5", "press Upgrade", "wait 2");
			RunUntil(() => Played().Contains("waveClearedSound"));
			Do(Click(5, 2), "wait 0.5", "press Sell");
			RunUntil(GameControl.IsGameOver, 120);
			Do("wait 3");

			// Each event's sound, in the order of the events.
			string[] events = { "gainEleWaterSound", "towerConstructingSound", "towerConstructedSound", "gainEleWaterSound", "towerUpgradedSound", "gameStartSound",
				"newWaveSound", "waveClearedSound", "towerSoldSound", "gameLostSound" };
			int next = 0;
			foreach (string name in Played()) if (next < events.Length && name == events[next]) next++;
			Assert.True(next == events.Length, string.Join(", ", Played().Where(name => !name.EndsWith("Hit"))));
			Assert.Contains("gainInterestSound", Played());
			Assert.Contains("onButtonSound", Played());
			NoErrors();
		}
	}
}
