/*
 * Shows a short popup for each achievement event from AchievementManager, reusing a fixed pool of
 * UIObject entries. Start hides every entry. While the component is enabled, each event fills the
 * first hidden entry with the achievement's name and icon and brings it to the front. A coroutine
 * hides that entry again three seconds later.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using EleTD;

namespace ELETD_UI
{
	public class UIAchievement : MonoBehaviour
	{
		private GameObject		thisObj;
		private RectTransform	rectT;

		[Space(10)]
		public List<UIObject> itemList = new List<UIObject>();

		public void Awake()
		{
			thisObj = gameObject;
			rectT = thisObj.GetComponent<RectTransform>();

			rectT.anchoredPosition = new Vector3(0, 0, 0);
		}

		void Start()
		{
			for(int x = 0; x < itemList.Count; x ++)
			{
				itemList[x].Init();
				itemList[x].rootObj.SetActive(false);
			}
		}

		void OnEnable()
		{
			// Subscribes only while enabled, so a disabled panel gets no events and leaves no
			// handler behind.
			AchievementManager.onAchievementE += OnAchievement;
		}

		void OnDisable()
		{
			AchievementManager.onAchievementE -= OnAchievement;
		}

		void OnAchievement(IAchieveable ach)
		{
			int id = GetUnusedItemIndex();

			itemList[id].label.text = ach.Name;
			itemList[id].imgIcon.sprite = ach.Icon;
			itemList[id].rootObj.SetActive(true);

			itemList[id].rectT.SetAsLastSibling();

			StartCoroutine(FadeItem(id));
		}

		IEnumerator FadeItem(int ID)
		{
			yield return new WaitForSeconds(3);
			itemList[ID].rootObj.SetActive(false);
		}

		int GetUnusedItemIndex()
		{
			for(int x = 0; x < itemList.Count; x ++)
			{
				if(!itemList[x].rootObj.activeInHierarchy)
				{
					return x;
				}
			}
			// When every entry is showing, entry 0 is reused and overwritten.
			return 0;
		}
	}
}
