using UnityEngine;
using System.Collections.Generic;

using TDTK;
using EleTD;

namespace ELETD_UI
{
	/// <summary>
	/// Main-menu screen of a new game: the map, mode, difficulty and the rush, chaos and random
	/// options, each button highlighted while chosen. The choices are kept in EleMode, and the map in
	/// currentMapIndex, which lasts across scene loads.
	/// </summary>
	public class UIM_Play1 : MonoBehaviour
	{
		public static int currentMapIndex = 0;

		// By map index: the name shown and the scene it is played in.
		public List<string> mapNameList = new List<string>();
		public List<string> mapSceneList = new List<string>();

		public List<UIButton> mapButtonList = new List<UIButton>();
		// By _GameMode and by _Difficulty.
		public List<UIButton> modeButtonList = new List<UIButton>();
		public List<UIButton> difficultyButtonList = new List<UIButton>();
		public UIButton buttonRush;
		public UIButton buttonChaos;
		public UIButton buttonRandom;
		public UIButton buttonStart;

		private GameObject thisObj;
		private RectTransform rectT;
		private CanvasGroup canvasGroup;

		private static UIM_Play1 instance;

		public void Awake()
		{
			instance = this;

			thisObj = gameObject;
			rectT = thisObj.GetComponent<RectTransform>();

			canvasGroup = thisObj.GetComponent<CanvasGroup>();
			if (canvasGroup == null) canvasGroup = thisObj.AddComponent<CanvasGroup>();

			for (int i = 0; i < mapButtonList.Count; i++)
			{
				int idx = i;
				mapButtonList[i].Init();
				mapButtonList[i].label.text = mapNameList[i];
				mapButtonList[i].button.onClick.AddListener(() => { currentMapIndex = idx; UpdateDisplay(); });
			}
			for (int i = 0; i < modeButtonList.Count; i++)
			{
				int idx = i;
				modeButtonList[i].Init();
				modeButtonList[i].button.onClick.AddListener(() => { EleMode.SetMode(idx); UpdateDisplay(); });
			}
			for (int i = 0; i < difficultyButtonList.Count; i++)
			{
				int idx = i;
				difficultyButtonList[i].Init();
				difficultyButtonList[i].button.onClick.AddListener(() => { EleMode.SetDifficulty(idx); UpdateDisplay(); });
			}

			buttonRush.Init();
			buttonRush.button.onClick.AddListener(() => { EleMode.SetRushMode(!EleMode.InRushMode()); UpdateDisplay(); });
			buttonChaos.Init();
			buttonChaos.button.onClick.AddListener(() => { EleMode.SetChaosMode(!EleMode.InChaosMode()); UpdateDisplay(); });
			buttonRandom.Init();
			buttonRandom.button.onClick.AddListener(() => { EleMode.SetRandomMode(!EleMode.InRandomMode()); UpdateDisplay(); });

			buttonStart.Init();
			buttonStart.button.onClick.AddListener(() => OnStartButton());

			canvasGroup.alpha = 0;
			thisObj.SetActive(false);
			rectT.anchoredPosition = new Vector3(0, 0, 0);
		}

		void UpdateDisplay()
		{
			for (int i = 0; i < mapButtonList.Count; i++) mapButtonList[i].imgHighlight.enabled = i == currentMapIndex;
			for (int i = 0; i < modeButtonList.Count; i++) modeButtonList[i].imgHighlight.enabled = i == (int)EleMode.GetMode();
			for (int i = 0; i < difficultyButtonList.Count; i++) difficultyButtonList[i].imgHighlight.enabled = i == EleMode.GetDifficulty();

			buttonRush.imgHighlight.enabled = EleMode.InRushMode();
			buttonChaos.imgHighlight.enabled = EleMode.InChaosMode();
			buttonRandom.imgHighlight.enabled = EleMode.InRandomMode();
		}

		/// <summary>
		/// A new game clears the save and plays the chosen mode, not the one the game scene is set
		/// to, and never in dev mode.
		/// </summary>
		public void OnStartButton(GameObject butObj = null, int pointerID = -1)
		{
			EleSave.ClearSave();

			EleMode.SetDevMode(false);
			EleMode.enableOverride = false;
			GameControl.enableSaveLoad = true;

			LoadMap(currentMapIndex);
		}

		public static void LoadMap(int mapIdx)
		{
			Application.LoadLevel(instance.mapSceneList[mapIdx]);
		}

		public static string GetMapName(int mapIdx)
		{
			return instance.mapNameList[mapIdx];
		}

		public static void Show()
		{
			instance._Show();
		}
		public void _Show()
		{
			UpdateDisplay();
			UIMainControl.FadeIn(canvasGroup, 0.25f, thisObj);
		}

		public static void Hide()
		{
			instance._Hide();
		}
		public void _Hide()
		{
			UIMainControl.FadeOut(canvasGroup, 0.25f, thisObj);
		}
	}
}
