/*
 * Builds and runs the tower build menu. Start clones one template button per tower from the build
 * manager and gives each an icon, click and hover callbacks and a hotkey label, then deactivates
 * the menu. Clicks, hover and hotkeys all lead into OnTowerButton(int). On PC that builds at once;
 * otherwise the first press selects and a second press on the same button builds. The selection
 * lives in currentButtonID, together with a highlight rect that is parked far off-screen when
 * nothing is selected. Static Show, Hide, IsOn and GetEleButtonPos go through the single instance
 * set in Awake, so Awake must run before any of them is called.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace ELETD_UI
{
	public class UIBuildButton : MonoBehaviour
	{
		public delegate void ShowHandler();
		public static event ShowHandler onShowE;

		[Space(10)]
		public RectTransform selectHightlight;
		public bool colorCodeHotKeylabel = true;


		private GameObject thisObj;
		private RectTransform rectT;

		private CanvasGroup canvasGroup;


		/// <summary>
		/// Set by Awake; the last component to awake becomes the target of every static call.
		/// </summary>
		private static UIBuildButton instance;

		/// <summary>
		/// Written by _Show and _Hide; IsOn() does not read it but reports whether the GameObject
		/// is active in the hierarchy.
		/// </summary>
		public static bool isOn = true;

		public float limitX;
		public float limitY;


		public List<UIButton> buttonList = new List<UIButton>();
		/// <summary>
		/// -1 means no button is selected; ClearCurrentButton returns early on it.
		/// </summary>
		int currentButtonID = -1;

		public UIObject uiObjCost;

		public static bool IsOn() { return instance.thisObj.activeInHierarchy; }


		public void Awake()
		{
			instance = this;

			thisObj = this.gameObject;
			rectT = thisObj.GetComponent<RectTransform>();

			canvasGroup = thisObj.GetComponent<CanvasGroup>();
			if (canvasGroup == null) canvasGroup = thisObj.AddComponent<CanvasGroup>();

			// Alpha 0 also silences hotkeys, because Update returns while alpha is below 1.
			isOn = false;
			canvasGroup.alpha = 0;
			rectT.anchoredPosition = new Vector3(0, 0, 0);

		}
		void Start()
		{
			// buttonList[0] must already be set as the template; index i in buttonList matches
			// tower index i, which BuildTower(ID) and GetSampleTower(ID) rely on.
			List<TDTK.UnitTower> towerList = TDTK.BuildManager.GetTowerList();

			for (int i = 0; i < towerList.Count; i++)
			{
				if (i == 0)
				{
					buttonList[0].Init();
				}
				else if (i > 0)
				{
					buttonList.Add(UIButton.Clone(buttonList[0].rootObj, "BuildButton" + (i + 1)));
				}

				buttonList[i].imgIcon.sprite = towerList[i].iconSprite;
				buttonList[i].imgHighlight.enabled = false;

				// butObj is declared inside the loop, so each listener captures its own button
				// rather than the shared loop variable.
				GameObject butObj = buttonList[i].rootObj;
				buttonList[i].button.onClick.AddListener(() => { this.OnTowerButton(butObj); } );

				// Hover callbacks exist only on PC; other builds rely on the two-press logic in
				// OnTowerButton.
				if (EleTD.EleBuildSetting.IsPCVersion())
				{
					buttonList[i].SetCallback(OnHoverTowerButton, OnExitTowerButton, null, null);
				}

				// Only indices 0 to 8 get a label here, so any further button keeps the template's
				// text; the colour-coded branch also recolours indices 2 to 7.
				if (!colorCodeHotKeylabel)
				{
					if (i == 0) buttonList[i].label.text = "A";
					else if (i == 1) buttonList[i].label.text = "C";
					else if (i == 2) buttonList[i].label.text = "L";
					else if (i == 3) buttonList[i].label.text = "D";
					else if (i == 4) buttonList[i].label.text = "W";
					else if (i == 5) buttonList[i].label.text = "F";
					else if (i == 6) buttonList[i].label.text = "N";
					else if (i == 7) buttonList[i].label.text = "E";
					else if (i == 8) buttonList[i].label.text = "P";
				}
				else
				{
					if (i == 0) buttonList[i].label.text = "A";
					else if (i == 1) buttonList[i].label.text = "C";

					else if (i == 2) 
					{
						buttonList[i].label.text = "L";
						buttonList[i].label.color = new Color(0.9411765f, 1f, 0.23529412f, 1f);
					}	
					else if (i == 3) 
					{
						buttonList[i].label.text = "D";
						buttonList[i].label.color = new Color(0.78431374f, 0.078431375f, 1f, 1f);
					}
					else if (i == 4) 
					{
						buttonList[i].label.text = "W";
						buttonList[i].label.color = new Color(0.3529412f, 0.7058824f, 1f, 1f);
					}

					else if (i == 5)
					{
						buttonList[i].label.text = "F";
						buttonList[i].label.color = new Color(1f, 0.36078432f, 0.36078432f, 1f);
					}

					else if (i == 6) 
					{
						buttonList[i].label.text = "N";
						buttonList[i].label.color = new Color(0.27450982f, 1f, 0.49019608f, 1f);
					}	

					else if (i == 7) 
					{
						buttonList[i].label.text = "E";
						buttonList[i].label.color = new Color(0.5882353f, 0.3137255f, 0f, 1f);
					}

					else if (i == 8) buttonList[i].label.text = "P";
				}
				
				// Labels are shown only on PC, the only build where Update polls hotkeys.
				buttonList[i].label.gameObject.SetActive(EleTD.EleBuildSetting.IsPCVersion());
			}

			Debug.Log(buttonList.Count);
			uiObjCost.Init();

			selectHightlight.SetAsLastSibling();
			// A y of -9999999 parks the highlight off-screen to mean no selection;
			// SetAsLastSibling draws it above the buttons.
			selectHightlight.localPosition = new Vector3(0, -9999999, 0);


			thisObj.SetActive(false);
		}



		void Update()
		{
			if (!EleTD.EleBuildSetting.IsPCVersion()) return;

			// Hotkeys are ignored while the menu is hidden or still fading in; W maps to 4 and F
			// to 5, matching the label order rather than the check order.
			if (canvasGroup.alpha < 1) return;
			if (Input.GetKeyDown(KeyCode.A)) OnTowerButton(0);
			if (Input.GetKeyDown(KeyCode.C)) OnTowerButton(1);
			if (Input.GetKeyDown(KeyCode.L)) OnTowerButton(2);
			if (Input.GetKeyDown(KeyCode.D)) OnTowerButton(3);
			if (Input.GetKeyDown(KeyCode.F)) OnTowerButton(5);
			if (Input.GetKeyDown(KeyCode.W)) OnTowerButton(4);
			if (Input.GetKeyDown(KeyCode.N)) OnTowerButton(6);
			if (Input.GetKeyDown(KeyCode.E)) OnTowerButton(7);
			if (Input.GetKeyDown(KeyCode.P)) OnTowerButton(8);
		}

		/// <summary>
		/// Hovering selects the button, which shows the cost, the tower info and the sample tower.
		/// </summary>
		void OnHoverTowerButton(GameObject butObj)
		{
			SetCurrentButton(GetButtonID(butObj));
		}
		void OnExitTowerButton(GameObject butObj)
		{
			TDTK.BuildManager.ClearSampleTower();
			ClearCurrentButton(true);
		}

		//press on button to select, press again to build tower
		public void OnTowerButton(GameObject butObj, int pointerID = -1)
		{
			OnTowerButton(GetButtonID(butObj));
		}
		/// <summary>
		/// On non-PC builds, a first press on a new ID only selects it and returns; a press on the
		/// already selected ID clears the selection and falls through to build. An empty error
		/// string means success and closes the menu; otherwise the message is shown and the menu
		/// stays open.
		/// </summary>
		public void OnTowerButton(int ID)
		{
			if (!buttonList[ID].button.interactable) return;

			if (!EleTD.EleBuildSetting.IsPCVersion())
			{
				if (currentButtonID != ID)
				{
					SetCurrentButton(ID);
					return;
				}

				else
				{
					TDTK.BuildManager.ClearSampleTower();
					ClearCurrentButton();
				}
			}

			string error = string.Empty;
			error = TDTK.BuildManager.BuildTower(ID);

			if (error != string.Empty) UIGameMessage.DisplayMessage(error);
			else Hide();
		}

		/// <summary>
		/// Returns 0 for an object not in the list, so it acts as the first button.
		/// </summary>
		int GetButtonID(GameObject butObj)
		{
			for (int i = 0; i < this.buttonList.Count; i++)
			{
				if (this.buttonList[i].rootObj == butObj) return i;
			}
			return 0;
		}

		//set a tower button as being hold down, go into build mode
		public void SetCurrentButton(int ID)
		{
			ClearCurrentButton(false);

			currentButtonID = ID;
			selectHightlight.localPosition = buttonList[ID].rectT.localPosition;
			TDTK.UnitTower prefab = TDTK.BuildManager.GetSampleTower(ID);

			ShowBuildCost(prefab.GetCost()[0] * TDTK.SelectionControl.GetBuildPointCount());

			UITowerInfo.Show(prefab);

			TDTK.BuildManager.ShowSampleTower(ID);
		}
		//release a button from being hold down, return to normal
		public void ClearCurrentButton(bool hideInfo = true)
		{
			if (currentButtonID == -1) return;
			currentButtonID = -1;

			selectHightlight.localPosition = new Vector3(0, -9999999, 0);

			if (hideInfo) UITowerInfo.Hide();
			TDTK.BuildManager.ClearSampleTower();
		}

		/// <summary>
		/// Buttons 2 to 7 map to element type indices 4, 5, 0, 1, 2, 3, so slot 2 checks type 4.
		/// Button 8 becomes interactable only when all six elements have progress above 0.
		/// </summary>
		public void UpdateBuildable()
		{
			currentButtonID = -1;

			if (!EleTD.EleMode.allowElementTower) return;
			int eleCount = 0;
			for (int i = 0; i < 6; i++)
			{
				int typeIndex = 0;

				if (i == 0) typeIndex = 4;
				else if (i == 1) typeIndex = 5;
				else if (i == 2) typeIndex = 0;
				else if (i == 3) typeIndex = 1;
				else if (i == 4) typeIndex = 2;
				else if (i == 5) typeIndex = 3;

				if (EleTD.EleLogic.GetPlayerElementProgress(typeIndex) > 0)
				{
					buttonList[i + 2].button.interactable = true;
					eleCount += 1;
				}
				else
				{
					buttonList[i + 2].button.interactable = false;
				}
			}

			if (!EleTD.EleMode.allowPeriodicTower) return;
			buttonList[8].button.interactable = (eleCount == 6) ? true : false;
		}

		/// <summary>
		/// Writes the cost into uiObjCost and shows it; HideValue below only hides its root.
		/// </summary>
		void ShowBuildCost(int cost)
		{
			uiObjCost.label.text = cost.ToString();
			uiObjCost.rootObj.SetActive(true);
		}
		void HideValue()
		{
			uiObjCost.rootObj.SetActive(false);
		}


		/// <summary>
		/// Inverse of the mapping in UpdateBuildable: element 0 gives buttonIndex 2, which means
		/// buttonList[4]. Any other value falls back to buttonList[2]. The result is a world
		/// position.
		/// </summary>
		public static Vector3 GetEleButtonPos(int eleIndex)
		{
			int buttonIndex = 0;
			if (eleIndex == 0) buttonIndex = 2;
			else if (eleIndex == 1) buttonIndex = 3;
			else if (eleIndex == 2) buttonIndex = 4;
			else if (eleIndex == 3) buttonIndex = 5;
			else if (eleIndex == 4) buttonIndex = 0;
			else if (eleIndex == 5) buttonIndex = 1;
			Debug.Log(eleIndex + "   " + buttonIndex + "    " + instance.buttonList[buttonIndex + 2].rootObj + "    " + instance.buttonList[buttonIndex + 2].rootObj.transform.position);
			return instance.buttonList[buttonIndex + 2].rootObj.transform.position;
		}


		public static void Show()
		{
			instance._Show();
		}
		/// <summary>
		/// Buttons 0 and 1 always stay active. Index 2 and above are hidden when element towers are
		/// off, and the last button is hidden when periodic towers are off. UpdateBuildable then
		/// narrows interactability, and onShowE fires before the fade starts.
		/// </summary>
		public void _Show()
		{
			ClearCurrentButton();

			for (int i = 0; i < buttonList.Count; i++)
			{
				bool active = true;
				if (!EleTD.EleMode.allowElementTower && i >= 2) active = false;
				if (!EleTD.EleMode.allowPeriodicTower && i == buttonList.Count - 1) active = false;
				buttonList[i].SetActive(active);
				buttonList[i].button.interactable = active;
			}

			UpdateBuildable();
			HideValue();
			if (onShowE != null) onShowE();
			isOn = true;
			UIMainControl.FadeIn(canvasGroup, 0.2f, thisObj);
		}

		public static void Hide()
		{
			instance._Hide();
		}
		public void _Hide()
		{
			ClearCurrentButton();
			isOn = false;
			UIMainControl.FadeOut(canvasGroup, 0.2f, thisObj);
		}


		/// <summary>
		/// Results are divided by the UI scale factor. A num of 1 gives one point 50 units above,
		/// and 2 gives two points 50 units to each side and 10 up. Larger counts spread points at
		/// (360 - cutoff) / (num - 1 if cutoff &gt; 0) degrees: num 4 with cutoff 90 gives 90
		/// degrees per step, a start rotated by -45, and a radius of 0.35 * 4 * size * scale below
		/// the pivot. skip advances the start by one step.
		/// </summary>
		public static List<Vector3> GetPieMenuPos(float num, Vector3 screenPos, float cutoff, int size, float rotOffset = 0, bool skip = false)
		{
			List<Vector3> posList = new List<Vector3>();

			if (num == 1)
			{
				posList.Add(screenPos / UIMainControl.GetScaleFactor() + new Vector3(0, 50, 0));
				return posList;
			}

			if (num <= 2)
			{
				posList.Add(screenPos / UIMainControl.GetScaleFactor() + new Vector3(50, 10, 0));
				posList.Add(screenPos / UIMainControl.GetScaleFactor() + new Vector3(-50, 10, 0));
				return posList;
			}



			if (piePosDummyT == null) piePosDummyT = new GameObject().transform;
			int count = cutoff > 0 ? 1 : 0;
			float angle = (360 - cutoff) / (num - count);
			float distance = 0.35f * num * size * UIMainControl.GetScaleFactor();


			piePosDummyT.rotation = Quaternion.Euler(0, 0, -cutoff / 2) * Quaternion.Euler(0, 0, rotOffset);
			piePosDummyT.position = screenPos;
			if (skip) piePosDummyT.Rotate(-Vector3.forward * angle);

			for (int i = 0; i < num; i++)
			{
				Vector3 pos = piePosDummyT.TransformPoint(new Vector3(0, -distance, 0));
				posList.Add(pos / UIMainControl.GetScaleFactor());

				piePosDummyT.Rotate(-Vector3.forward * angle);
			}

			return posList;
		}

		/// <summary>
		/// Created on first use and reused by every GetPieMenuPos call, which overwrites its
		/// position and rotation each time.
		/// </summary>
		public static Transform piePosDummyT;

	}
}
