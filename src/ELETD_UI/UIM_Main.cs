using UnityEngine;

using TDTK;
using EleTD;

namespace ELETD_UI
{
	/// <summary>
	/// Main menu: the tab buttons and the screen each opens, one at a time. It opens on the
	/// play/resume screen.
	/// </summary>
	public class UIM_Main : MonoBehaviour
	{
		public UIButton buttonPlay;
		public UIButton buttonSetting;

		private _UIMTab currentTab;

		private static UIM_Main instance;

		public void Awake()
		{
			instance = this;

			buttonPlay.Init();
			buttonPlay.button.onClick.AddListener(() => SetTab(_UIMTab.PlayResume));

			buttonSetting.Init();
			buttonSetting.button.onClick.AddListener(() => SetTab(_UIMTab.Setting));
		}

		void Start()
		{
			currentTab = _UIMTab.PlayResume;
			UIM_PlayResume.Show();
		}

		void SetTab(_UIMTab tab)
		{
			if (tab == currentTab) return;

			if (currentTab == _UIMTab.PlayResume) UIM_PlayResume.Hide();
			else if (currentTab == _UIMTab.Play1) UIM_Play1.Hide();
			else if (currentTab == _UIMTab.Setting) UIM_Setting.Hide();

			currentTab = tab;

			if (tab == _UIMTab.PlayResume) UIM_PlayResume.Show();
			else if (tab == _UIMTab.Play1) UIM_Play1.Show();
			else if (tab == _UIMTab.Setting) UIM_Setting.Show();
		}

		public static void OnPlay1()
		{
			instance.SetTab(_UIMTab.Play1);
		}

		/// <summary>
		/// Starts the saved game: its mode and map, with saving on, so GameControl loads the save.
		/// </summary>
		public static void OnResumeGame()
		{
			EleSave.LoadMode();
			UIM_Play1.currentMapIndex = EleSave.LoadMap();

			EleMode.enableOverride = false;
			GameControl.enableSaveLoad = true;

			UIM_Play1.LoadMap(UIM_Play1.currentMapIndex);
		}
	}
}
