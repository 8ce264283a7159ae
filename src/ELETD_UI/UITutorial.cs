/*
 * Pages through a list of tutorial panels, showing only the current one, and fades the whole panel
 * out when closed. Awake wires the three buttons, draws the first page, centres the panel and then
 * deactivates it, so it starts hidden. The static Hide reaches whichever instance ran Awake last.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ELETD_UI
{
	public class UITutorial : MonoBehaviour
	{
		public List<GameObject> pageObjList = new List<GameObject>();
		private int page;
		public Text labelPage;
		public UIButton buttonPrev;
		public UIButton buttonNext;
		public UIButton buttonClose;

		private GameObject thisObj;
		private RectTransform rectT;
		private CanvasGroup canvasGroup;

		/// <summary>
		/// Set in Awake; the static Hide needs Awake to have run first.
		/// </summary>
		private static UITutorial instance;

		public void Awake()
		{
			instance = this;

			thisObj = gameObject;
			rectT = thisObj.GetComponent<RectTransform> ();
			canvasGroup = thisObj.GetComponent<CanvasGroup> ();
			if( canvasGroup == null ) canvasGroup = thisObj.AddComponent<CanvasGroup> ();

			buttonPrev.Init ();
			buttonNext.Init ();
			buttonClose.Init ();
		
			buttonPrev.button.onClick.AddListener( () => OnPrevButton() );
			buttonNext.button.onClick.AddListener( () => OnNextButton() );
			buttonClose.button.onClick.AddListener( () => OnCloseButton() );

			UpdateDisplay ();

			rectT.anchoredPosition = new Vector3 (0, 0, 0);
			thisObj.SetActive (false);
		}

		public void OnPrevButton( GameObject butObj = null, int pointerID = -1 )
		{
			if (page <= 0) 
				return;

			page--;

			UpdateDisplay ();
		}

		public void OnNextButton( GameObject butObj = null, int pointerID = -1 )
		{
			// Together with the check in OnPrevButton, this keeps page between 0 and Count - 1.
			if (page >= pageObjList.Count - 1) 
				return;

			page++;

			UpdateDisplay ();
		}

		public void OnCloseButton( GameObject butObj = null, int pointerID = -1 )
		{
			PlayerPrefs.SetInt( "EleTutorial", 0 );
			Hide ();
		}

		private void UpdateDisplay()
		{
			labelPage.text = "Page - " + (page + 1) + "/" + pageObjList.Count;
			
			for (int i = 0; i < pageObjList.Count; i++) 
				pageObjList[i].SetActive( i == page );
			
			buttonPrev.SetActive( page > 0 );
			buttonNext.SetActive( page < pageObjList.Count - 1);
			// Close shows only on the last page: with 3 pages, page 2 reads "3/3", hides Next and
			// shows Close.
			buttonClose.SetActive( page >= pageObjList.Count - 1 );
		}

		public static void Hide(){ instance._Hide (); }

		public void _Hide()
		{
			UIMainControl.FadeOut (canvasGroup, 0.25f, thisObj);
		}
	}
}
