/*
 * Keeps a single panel hidden until asked and fades it in or out through UIMainControl over 0.2
 * seconds. Awake records the static instance, makes sure a CanvasGroup exists, sets it fully
 * transparent and re-centres the panel. Start then deactivates the object.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.TowerDefinitions;

namespace ELETD_UI
{
	public class UIElementsView : MonoBehaviour
	{
		private GameObject thisObj;
		private RectTransform rectT;
		private CanvasGroup canvasGroup;

		/// <summary>
		/// The last instance to run Awake is the one the static Hide acts on.
		/// </summary>
		private static UIElementsView instance;

        private IElementTower SelectedTower;

		// Use this for initialization
		public void	Awake()
		{
            instance = this;
			
			thisObj = this.gameObject;
			rectT = thisObj.GetComponent<RectTransform>();
			
			canvasGroup = thisObj.GetComponent<CanvasGroup>();
			if (canvasGroup == null) {
				canvasGroup = thisObj.AddComponent<CanvasGroup>();
			}


            canvasGroup.alpha = 0;
            rectT.anchoredPosition = new Vector3(0,0,0);
			
		}

        private void Start()
        {
            // This runs after Awake, so the panel is already transparent when it is switched off.
            thisObj.SetActive(false);
        }

        public void Show() 
		{

			UIMainControl.FadeIn(canvasGroup, 0.2f, thisObj);
		}

		public static void Hide()
		{
			instance._Hide();
		}
		public void _Hide()
		{
			UIMainControl.FadeOut(canvasGroup, 0.2f, thisObj);
		}

	}
}
