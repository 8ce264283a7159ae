using ELETD_UI;
using EleTD;
using Example;
using TDTK;
using UnityEngine;
using Xunit;

namespace Game.Tests {

	// The pause menu: Escape both ways, the sound switches and volumes, and the confirmations of restart and main menu.
	public class PauseMenuTests : GameTest {

		static UIPauseMenu Menu() { return Find<UIPauseMenu>(); }

		[Fact]
		public void TheSoundSwitchesAndVolumesHoldThroughARestartAndIntoTheNextRun() {
			StartGame(_GameMode.Classic);
			GameControl game = GameControl.instance;
			Do("key Escape", "wait 0.5", "slide MusicVolume 0.3", "press SFX", "press Restart", "wait 0.5", "press Confirm", "wait 0.5");
			Assert.NotSame(game, GameControl.instance);
			Assert.Equal(1, Time.timeScale);

			Do("key Escape", "wait 0.5");
			Assert.Equal(0.3f, Menu().sliderMusic.value, 3);
			Assert.Equal("Off", Menu().buttonSFX.label.text);
			Assert.Equal(0, Menu().cgSFX.alpha);
			Assert.True(AudioListener.volume <= 0);

			// A new run reads them back from the player's settings; the effects, still off, come back on at their kept volume.
			EngineHost.Reset();
			StartGame(_GameMode.Classic);
			Do("key Escape", "wait 0.5", "press SFX");
			Assert.Equal(0.3f, Menu().sliderMusic.value, 3);
			Assert.Equal("On", Menu().buttonSFX.label.text);
			Assert.Equal(0.75f, AudioListener.volume, 3);
			NoErrors();
		}

		// Escape reaches the game's input before the menu and the wave info, which close on it.
		[Fact]
		public void EscapeResumesWithoutOpeningTheMenuAgainAndClosesTheWaveInfoWithoutPausing() {
			StartGame(_GameMode.Classic);
			Do("key Escape");
			Assert.True(UIPauseMenu.IsActive());
			Do("key Escape");
			Assert.False(UIPauseMenu.IsActive());
			Assert.Equal(1, Time.timeScale);

			Do("wait 0.5", "press WaveInfo", "key Escape");
			Assert.False(UIWaveInfo.IsActive());
			Assert.False(UIPauseMenu.IsActive());
			Assert.Equal(1, Time.timeScale);
		}

		[Fact]
		public void RestartAndMainMenuAskFirstAndCancelGoesBackToTheMenu() {
			StartGame(_GameMode.Classic);
			GameControl game = GameControl.instance;
			Do("key Escape", "wait 0.5", "press Restart", "wait 0.5", "press Cancel", "wait 0.5");
			Assert.Same(game, GameControl.instance);
			Assert.True(UIPauseMenu.IsActive());
			Assert.Equal(0, Time.timeScale);
			Assert.Equal(1, Menu().baseCanvas.alpha);
			Assert.False(Menu().popUpCanvas.gameObject.activeInHierarchy);

			Do("press Menu", "wait 0.5");
			Assert.Contains("PopUpTitle: Back To Main Menu", Screen.ToString());
			Do("press Confirm", "wait 0.5");
			Assert.Equal(Scenes.MainMenu, Application.loadedLevelName);
			Assert.Equal(1, Time.timeScale);
			NoErrors();
		}
	}
}
