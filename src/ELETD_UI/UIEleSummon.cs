/*
 * Runs the element summon panel. A main mana button opens and closes a group of six element
 * buttons, which Awake clones from one template. While enabled, the panel listens for mana and
 * element-gain events and refreshes the mana label, the glow and each button's progress label.
 * Choosing an element takes two presses: the first moves a highlight onto it, and the second
 * either unlocks that element with start mana or spawns its boss. showSummonButton records whether
 * the group is open, and the static helpers toggle it through OnManaButton on the single instance.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using EleTD;

namespace ELETD_UI
{
	public class UIEleSummon : MonoBehaviour
	{

		[Space(10)]
		public Text lbMana;

		public RectTransform selectHightlight;

		public UIButton mainButton;
		public Image mainButtonGlow;
		public CanvasGroup canvasButton;

		GameObject buttonsObj;

		GameObject thisObj;
		private RectTransform rectT;

		private CanvasGroup canvasGroup;

		private static UIEleSummon instance;

		/// <summary>
		/// Read by OnManaButton before it flips, so that branch sees the state from before the
		/// toggle.
		/// </summary>
		private bool showSummonButton = false;

		public GameObject cheatButtonObj;


		public List<UIButton> buttonList = new List<UIButton>();
		int currentButtonID = -1;



		public void Awake()
		{
			instance = this;

			thisObj = this.gameObject;
			rectT = thisObj.GetComponent<RectTransform>();

			canvasGroup = thisObj.GetComponent<CanvasGroup>();
			if (canvasGroup == null) canvasGroup = thisObj.AddComponent<CanvasGroup>();



			// buttonList[0] must be preset as the template; button index i is the element index
			// used for icons, progress and unlocking.
			for (int i = 0; i < 6; i++)
			{
				if (i > 0) buttonList.Add(UIButton.Clone(buttonList[0].rootObj, "EleButton" + (i + 1)));
				buttonList[i].Init();

				GameObject butObj = buttonList[i].rootObj;
				buttonList[i].button.onClick.AddListener(() => { this.OnEleButton(butObj); });
			}
			mainButton.Init();

			rectT.anchoredPosition = new Vector3(0, 0, 0);
		}
		IEnumerator Start()
		{
			for (int i = 0; i < 6; i++)
			{
				buttonList[i].imgIcon.sprite = UIMainControl.GetEleIcon(i);
			}

			buttonsObj = this.canvasButton.gameObject;
			canvasButton.alpha = 0;
			// Moving 5 then 4 to the front leaves the siblings ordered 4, 5 and then the rest.
			buttonList[5].rootObj.transform.SetAsFirstSibling();
			buttonList[4].rootObj.transform.SetAsFirstSibling();

			selectHightlight.SetAsLastSibling();
			selectHightlight.localPosition = new Vector3(0, -9999999, 0);

			yield return null;
			yield return null;

			buttonsObj.SetActive(false);

			// A gain of 0 initialises the label and glow without posting a message.
			OnMana(0);
		}


		/// <summary>
		/// Subscriptions are paired with OnDisable, so events are only handled while the panel is
		/// enabled.
		/// </summary>
		void OnEnable()
		{
			TDTK.GameControl.onManaE += OnMana;
			EleLogic.onGainElementE += OnGainElement;
		}
		void OnDisable()
		{
			TDTK.GameControl.onManaE -= OnMana;
			EleLogic.onGainElementE -= OnGainElement;
		}

		void OnMana(int gain)
		{
			if (gain > 0 && TDTK.GameControl.IsGameStarted())
			{
				UIGameMessage.DisplayMessage("You have received " + gain + " Mana!");
			}

			lbMana.text = TDTK.GameControl.GetTotalMana().ToString();
			this.OnUpdateSummonGlow();
			if (showSummonButton) UpdateSummonButton();
		}

		void OnGainElement(int ele)
		{
			string eleName = string.Empty;
			if (ele == 0) eleName = "Water";
			else if (ele == 1) eleName = "Fire";
			else if (ele == 2) eleName = "Nature";
			else if (ele == 3) eleName = "Earth";
			else if (ele == 4) eleName = "Light";
			else if (ele == 5) eleName = "Darkness";

			string message = "You have acquired Level " + EleLogic.GetPlayerElementProgress(ele) + " " + eleName + " Element!";

			UIGameMessage.DisplayMessage(message);

			for (int i = 0; i < buttonList.Count; i++) buttonList[i].label.text = EleLogic.GetPlayerElementProgress(i) + "";

			UpdateSummonButton();
		}

		public void UpdateSummonButton()
		{
			for (int i = 0; i < buttonList.Count; i++)
			{
				int progress = EleLogic.GetPlayerElementProgress(i);
				// && binds tighter than ||, so a button is disabled when progress is 3 or more, or
				// when both mana and start mana are 0 or less; for example, progress 1, mana 0 and
				// start mana 2 stays interactable.
				if (progress >= 3 || TDTK.GameControl.GetMana() <= 0 && TDTK.GameControl.GetStartMana() <= 0)
				{
					buttonList[i].button.interactable = false;
				}
				else
				{
					buttonList[i].button.interactable = true;
					buttonList[i].SetActive(true);
				}
				buttonList[i].label.text = progress + "";
			}

			lbMana.text = TDTK.GameControl.GetTotalMana().ToString();
			this.OnUpdateSummonGlow();
		}

		public static bool IsOn() { return instance.showSummonButton; }

		/// <summary>
		/// Closing turns off interaction and raycasts before fading out. Opening clears the
		/// selection and reactivates every button before fading in.
		/// </summary>
		public void OnManaButton()
		{
			if (showSummonButton)
			{
				mainButton.imgHighlight.enabled = false;
				canvasButton.interactable = false;
				canvasButton.blocksRaycasts = false;
				UIMainControl.FadeOut(canvasButton, 0.2f, buttonsObj);
			}
			else
			{
				mainButton.imgHighlight.enabled = true;
				canvasButton.interactable = true;
				canvasButton.blocksRaycasts = true;

				selectHightlight.localPosition = new Vector3(0, -9999999, 0);
				currentButtonID = -1;
				for (int i = 0; i < buttonList.Count; i++) buttonList[i].SetActive(true);

				UpdateSummonButton();
				UIMainControl.FadeIn(canvasButton, 0.2f, buttonsObj);
			}

			showSummonButton = !showSummonButton;
		}

		public void OnUpdateSummonGlow()
		{
			// Dev mode keeps the glow off; otherwise it glows while total mana is above 0.
			if (EleMode.InDevMode()) mainButtonGlow.enabled = false;
			else mainButtonGlow.enabled = (TDTK.GameControl.GetTotalMana() > 0);
		}

		/// <summary>
		/// A null butObj resolves to button 0 through GetButtonID. On the second press, a positive
		/// start mana is spent one at a time to unlock the element; otherwise the boss is spawned
		/// and OnMana(0) refreshes the display.
		/// </summary>
		public void OnEleButton(GameObject butObj = null, int pointerID = -1)
		{
			if (EleMode.InDevMode()) return;

			int ID = GetButtonID(butObj);

			if (!buttonList[ID].button.interactable) return;

			if (currentButtonID != ID)
			{
				SetCurrentButton(ID); 
			}
			else
			{
				ClearCurrentButton();
				if (TDTK.GameControl.GetStartMana() > 0)
				{
					EleLogic.UnlockElement(ID);
					int mana = TDTK.GameControl.GetStartMana();
					TDTK.GameControl.SetStartMana(mana - 1);
					UpdateSummonButton();
				}
				else
				{
					EleBossManager.SpawnBoss(ID);
					OnMana(0);
				}
			}
		}

		

		int GetButtonID(GameObject butObj)
		{
			for (int i = 0; i < this.buttonList.Count; i++)
			{
				if (this.buttonList[i].rootObj == butObj) return i;
			}
			return 0;
		}

		public void SetCurrentButton(int ID)
		{
			ClearCurrentButton();

			currentButtonID = ID;
			selectHightlight.localPosition = buttonList[ID].rectT.localPosition;

		}
		//release a button from being hold down, return to normal
		public void ClearCurrentButton()
		{
			if (currentButtonID == -1) return;

			currentButtonID = -1;

			selectHightlight.localPosition = new Vector3(0, -9999999, 0);
		}

		/// <summary>
		/// The open and close wrappers call OnManaButton only when the state differs, so repeated
		/// calls do nothing.
		/// </summary>
		public static void HideSummonButton()
		{
			if (!instance.showSummonButton) return;
			instance.OnManaButton();

		}
		public static void ShowManaButton()
		{
			instance.mainButton.SetActive(true);
		}

		public static void ShowElementButtons()
		{
			if (instance.showSummonButton) return;
			instance.OnManaButton();

		}
		public static void HideElementButtons()
		{
			if (!instance.showSummonButton) return;
			instance.OnManaButton();
		}


		/// <summary>
		/// Calls GainElement once for each of the six elements.
		/// </summary>
		public void OnGainElementButton()
		{
			TDTK.GameControl.DisplayMessage("All elements has gain 1 level");
			for (int i = 0; i < 6; i++) EleLogic.GainElement(i);
		}


	}
}
