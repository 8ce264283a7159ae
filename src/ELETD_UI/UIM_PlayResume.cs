/*
 * Main-menu panel that offers a new game or resuming a saved one. Awake wires both buttons to
 * UIM_Main, makes the panel transparent, deactivates it and re-centres it. Show first refreshes
 * the saved-game preview from EleSave and then fades the panel in over 0.25 seconds. Hide fades it
 * out. While the panel is active, Update quits the application on Escape.
 */
using Assets.TowerDefinitions;
using EleTD;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ELETD_UI
{
    public class UIM_PlayResume : MonoBehaviour
    {
		public UIButton playButton;
		public UIButton loadButton;

		private GameObject thisObj;
		private RectTransform rectT;
		private CanvasGroup canvasGroup;

		/// <summary>
		/// Set in Awake, so the static Show and Hide act on whichever instance woke last.
		/// </summary>
		private static UIM_PlayResume instance;

		public Image imgMap;
		public Text labelMapName;
		public Text labelMapDetail;

		public List<Sprite> previewImgList = new List<Sprite>();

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

			
			playButton.Init();
			// The lambda drops the click context, so the handler's optional parameters keep their
			// defaults.
			playButton.button.onClick.AddListener(() => OnPlayButton());
			
			loadButton.Init();
			loadButton.button.onClick.AddListener(() => OnLoadButton());


            canvasGroup.alpha = 0;
            thisObj.SetActive(false);
            rectT.anchoredPosition = new Vector3(0,0,0);
			
		}

		// Update is called once per frame
		private void Update()
		{
            //click escape to quit
            if (Application.platform == RuntimePlatform.WebGLPlayer) {
                // WebGL quits while Escape is held; other platforms quit on the key press.
                if (Input.GetKey(KeyCode.Escape)) {
                    Application.Quit();
                }
            }
            else {
                if (Input.GetKeyDown(KeyCode.Escape)) {
                    Debug.Log("Quit");
                    Application.Quit();
                }
            }
		}

		public void OnPlayButton(GameObject butObj = null, int pointerID = -1)
		{
            UIM_Main.OnPlay1();
		}

        public void OnLoadButton(GameObject butObj = null, int pointerID = -1)
		{
            UIM_Main.OnResumeGame();
		}

        private void UpdateDisplay()
        {
            
            // With no save, resuming is disabled and the preview hidden, but the labels below are
            // still filled from EleSave.
            if (!EleSave.IsSaveExist())
            {
                loadButton.button.interactable = false;
                imgMap.gameObject.SetActive(false);
            }
            
            int mapIdx = EleSave.LoadMap();

            // The saved map index selects the preview sprite, so it must be below
            // previewImgList.Count.
            imgMap.sprite = previewImgList[mapIdx];
            labelMapName.text = UIM_Play1.GetMapName(mapIdx);

            // Casting to the enum prints its member name; a value with no matching member prints
            // as its number.
            string txt = "<I>Game Mode:</I>  <color=white>" + (_GameMode)EleSave.LoadGameMode() + "</color>";
            txt += "\n<I>Difficulty:</I> <color=white>" + (_Difficulty)EleSave.LoadDifficulty() + "</color>";
            txt += "\n<I>Gold:</I> <color=white>" + EleSave.LoadGold() + "</color>";
            txt += "\n<I>Life:</I> <color=white>" + EleSave.LoadLife() + "</color>";
            // The stored wave is shown plus one, so a stored 4 reads as 5.
            txt += "\n<I>Wave Cleared:</I> <color=white>" + (EleSave.LoadWave()+1) + "</color>";

            labelMapDetail.text = txt;
        }

		// STATIC
        public static void Show()
        {
            instance._Show();
        }
		public void _Show()
		{
			playButton.SetActive(true);

            // The text is refreshed before fading in, so it is current when the panel becomes
            // visible.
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
