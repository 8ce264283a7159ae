/*
 * Tower overview screen that pauses the game while shown and marks each tower icon by whether the
 * player owns the elements it needs. Show looks up each icon's tower by number. It sets the icon
 * to full opacity when every required element has a count above zero in
 * EleLogic.playerElementList, and to 0.1 alpha otherwise, then fades in. Hide resumes the game and
 * fades out. ShowTowerDetails hands this icon list to the detail view, which copies IconColor onto
 * its upgrade buttons.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using Assets.TowerDefinitions;
using EleTD;
using TDTK;

namespace ELETD_UI
{
	public class UITowerInfoView : MonoBehaviour
	{
		private GameObject		thisObj;
		private RectTransform	rectT;

		private CanvasGroup canvasGroup;

		public List<TowerIcon> TowerIcons = new List<TowerIcon>();

		private static UITowerInfoView	instance;

		/// <summary>
		/// Set by Show and cleared by Hide; read through the static IsActive.
		/// </summary>
		private bool isActive;

		public void Awake()
		{
			instance = this;
			thisObj = gameObject;
			rectT = thisObj.GetComponent<RectTransform>();

			canvasGroup = thisObj.GetComponent<CanvasGroup>();
			if(canvasGroup == null)
			{
				canvasGroup = thisObj.AddComponent<CanvasGroup>();
			}

			canvasGroup.alpha = 0;
			rectT.anchoredPosition = new Vector3(0, 0, 0);
		}

		IEnumerator Start()
		{
			yield return null;
			thisObj.SetActive(false);
		}

		void UpdateDisplay()
		{
		}

		public static void Show() { instance._Show(); }

		public void _Show()
		{
			isActive = true;

			GameControl.PauseGame();

			// Indexed by element number minus one, so it needs an entry for the highest element
			// number any tower uses.
			List<int> list = EleTD.EleLogic.playerElementList;

			foreach(TowerIcon icon in TowerIcons)
			{
				IElementTower tower = TowerUtility.GetTowerByNumber(icon.Number);
				bool noReqEle = false;
				// Cannon and Arrow towers need no elements and always show at full opacity.
				if(tower.Type == _TowerType.Cannon || tower.Type == _TowerType.Arrow)
				{
					noReqEle = true;
				}
				else
				{
					List<bool> elementCheckList = new List<bool>();
					// Each required element adds one flag, and numbers outside 1 to 6 add false.
					// Example: elements {1, 3} with list[0] = 2 and list[2] = 0 give true, false,
					// so the icon is dimmed.
					foreach(int ele in tower.ElementList)
					{
						if(ele == 1)
						{
							if(list[0] > 0)
							{
								elementCheckList.Add(true);
							}
							else
							{
								elementCheckList.Add(false);
							}
						}
						else if(ele == 2)
						{
							if(list[1] > 0)
							{
								elementCheckList.Add(true);
							}
							else
							{
								elementCheckList.Add(false);
							}
						}
						else if(ele == 3)
						{
							if(list[2] > 0)
							{
								elementCheckList.Add(true);
							}
							else
							{
								elementCheckList.Add(false);
							}
						}
						else if(ele == 4)
						{
							if(list[3] > 0)
							{
								elementCheckList.Add(true);
							}
							else
							{
								elementCheckList.Add(false);
							}
						}
						else if(ele == 5)
						{
							if(list[4] > 0)
							{
								elementCheckList.Add(true);
							}
							else
							{
								elementCheckList.Add(false);
							}
						}
						else if(ele == 6)
						{
							if(list[5] > 0)
							{
								elementCheckList.Add(true);
							}
							else
							{
								elementCheckList.Add(false);
							}
						}
						else
						{
							elementCheckList.Add(false);
						}
					}
					// All on an empty list is true, so a tower with no required elements shows at
					// full opacity.
					noReqEle = elementCheckList.All(x => x);
				}
				// Also stored on the TowerIcon so the detail view can reuse the same tint.
				icon.IconColor = (noReqEle) ? new Color(1f, 1f, 1f, 1f) : new Color(1f, 1f, 1f, 0.1f);
				icon.Icon.color = icon.IconColor;
			}

			UIMainControl.FadeIn(canvasGroup, 0.25f, thisObj);
		}

		public static void Hide() { instance._Hide(); }
		public void _Hide()
		{
			isActive = false;

			GameControl.ResumeGame();

			UIMainControl.FadeOut(canvasGroup, 0.25f, thisObj);
		}

		public static bool IsActive() { return instance.isActive; }

        public void ShowTowerDetails(int i)
        {
            // false means not opened from the menu, so the detail view skips the stars.
            UITowerInfoDetailView.Show(false, i, TowerIcons);
		}
	}
}
