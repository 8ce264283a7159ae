/*
 * Runs the in-game pause panel. Show pauses the game through TDTK.GameControl and fades the panel
 * in, and Hide resumes the game and fades it out. Escape, or the Android back key, closes the
 * confirmation pop-up if it is showing and otherwise resumes. The music and SFX toggles and
 * sliders write straight to TDTK.AudioManager. Restart and main-menu share one pop-up, and
 * popUpMode picks what confirm does. A single static instance, set in Awake, serves the static
 * Show, Hide and IsActive calls, so they need Awake to have run first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace ELETD_UI{
	public class UIPauseMenu : MonoBehaviour {
		
		public CanvasGroup baseCanvas;
		
		public UIButton buttonResume;
		public UIButton buttonRestart;
		public UIButton buttonMenu;
		public UIButton buttonMusic;
		public UIButton buttonSFX;
		
		public Slider sliderMusic;
		public Slider sliderSFX;
		public CanvasGroup cgMusic;
		public CanvasGroup cgSFX;
		
		[Space(10)]
		public CanvasGroup popUpCanvas;
		public Text lbPopUpTitle;
		public Text lbPopUp;
		public UIButton buttonConfirmMenu;
		public UIButton buttonCancelMenu;

		private int popUpMode; //0-restart  1-quit

		private GameObject thisObj;
		private RectTransform rectT;
		private CanvasGroup canvasGroup;
		
		private static UIPauseMenu instance;
		// Use this for initialization
		
		public void Awake(){
			instance=this;
			
			thisObj=gameObject;
			rectT = thisObj.GetComponent<RectTransform>();
			canvasGroup = thisObj.GetComponent<CanvasGroup>();
			// UIMainControl fades drive this CanvasGroup, so one is added if the object lacks it.
			if(canvasGroup==null) canvasGroup=thisObj.AddComponent<CanvasGroup>();
			
			buttonResume.Init();
			buttonRestart.Init();
			buttonMenu.Init();
			
			buttonResume.button.onClick.AddListener(() => OnResumeButton());
			buttonRestart.button.onClick.AddListener(() => OnRestartButton());
			buttonMenu.button.onClick.AddListener(() => OnMenuButton());

			buttonConfirmMenu.Init();
			buttonCancelMenu.Init();
			
			buttonConfirmMenu.button.onClick.AddListener(() => OnConfirmMenuButton());
			buttonCancelMenu.button.onClick.AddListener(() => OnCancelMenuButton());

			
			buttonMusic.Init();
			buttonSFX.Init();
			
			buttonMusic.button.onClick.AddListener(() => OnMusicButton());
			buttonSFX.button.onClick.AddListener(() => OnSFXButton());
			
			sliderMusic.onValueChanged.AddListener((float a)=> MusicValueChangeCheck());
			sliderSFX.onValueChanged.AddListener((float a)=> SFXValueChangeCheck());
			
			cgMusic = sliderMusic.gameObject.GetComponent<CanvasGroup>();
			if(cgMusic==null) cgMusic = sliderMusic.gameObject.AddComponent<CanvasGroup>();
			cgSFX = sliderSFX.gameObject.GetComponent<CanvasGroup>();
			if(cgSFX==null) cgSFX = sliderSFX.gameObject.AddComponent<CanvasGroup>();
			
			
			popUpCanvas.gameObject.SetActive(false);
			
			// Starts transparent and centred, and Start then deactivates the object so it waits
			// hidden until Show.
			canvasGroup.alpha=0;
			rectT.anchoredPosition = new Vector3(0, 0, 0);
		}
		void Start () {
			UpdateMusicButton( TDTK.AudioManager.GetMusic() );
			UpdateSFXButton(TDTK.AudioManager.GetSFX() );
			// Setting a slider's value fires onValueChanged when the value changes, which writes
			// the same volume straight back to AudioManager.
			sliderMusic.value = TDTK.AudioManager.GetMusicVolume();
			sliderSFX.value = TDTK.AudioManager.GetSFXVolume();
			
			thisObj.SetActive(false);
		}
		
		void Update(){
			if (Application.platform == RuntimePlatform.Android){
				// GetKey stays true while the key is held, so the key is ignored until
				// backButtonCD, set to 0.4 s by _Show, runs out.
				if ( Input.GetKey(KeyCode.Escape) && backButtonCD<=0 ){
					if(showingPopUp)OnCancelMenuButton();
					else OnResumeButton();
					return;
				}
			}
			else{
				if ( Input.GetKeyDown(KeyCode.Escape) ){
					if(showingPopUp)OnCancelMenuButton();
					else OnResumeButton();
					return;
				}
			}
			// The countdown only runs on frames where Escape wasn't handled, and it can go below
			// zero, which still passes the <=0 check.
			backButtonCD-=Time.deltaTime;
		}
		
		
		public void OnMusicButton(GameObject butObj=null, int pointerID=-1){
			// The current state is read from AudioManager each time rather than cached, so the
			// toggle stays in step with changes made elsewhere.
			bool flag = TDTK.AudioManager.GetMusic();
			flag = !flag;
			TDTK.AudioManager.SetMusic(flag);
			UpdateMusicButton(flag);
		}
		public void OnSFXButton(GameObject butObj=null, int pointerID=-1){
			bool flag = TDTK.AudioManager.GetSFX();
			flag = !flag;
			TDTK.AudioManager.SetSFX(flag);
			UpdateSFXButton(flag);
		}
		
		public void MusicValueChangeCheck(){
			TDTK.AudioManager.SetMusicVolume(sliderMusic.value);
		}
		public void SFXValueChangeCheck(){
			TDTK.AudioManager.SetSFXVolume(sliderSFX.value);
		}
		
		/// <summary>
		/// Turning music off also hides its slider (alpha 0) and makes it non-interactable, and
		/// turning it on restores both.
		/// </summary>
		public void UpdateMusicButton(bool flag){
			buttonMusic.label.text = flag ? "On" : "Off";
			buttonMusic.imgHighlight.enabled = flag ? true : false;
			cgMusic.interactable=flag;
			cgMusic.alpha =  flag ? 1 : 0;
		}
		public void UpdateSFXButton(bool flag){
			buttonSFX.label.text = flag ? "On" : "Off";
			buttonSFX.imgHighlight.enabled = flag ? true : false;;
			cgSFX.interactable=flag;
			cgSFX.alpha =  flag ? 1 : 0;
		}
		
		
		public void OnResumeButton(GameObject butObj=null, int pointerID=-1){
			UIMainControl.ResumeGame();
		}
		
		/// <summary>
		/// Only prepares the pop-up; the restart itself waits for OnConfirmMenuButton with
		/// popUpMode 0.
		/// </summary>
		public void OnRestartButton(GameObject butObj=null, int pointerID=-1){
			popUpMode=0;
			
			lbPopUpTitle.text="Restart Game";
			lbPopUp.text="Are you sure you want to restart your game?\nAll progress will be lost.";
			
			buttonCancelMenu.SetActive(true);
			buttonConfirmMenu.SetActive(true);
			
			showingPopUp=true;
			
			// Cross-fades over 0.25 s from the main buttons to the pop-up.
			UIMainControl.FadeOut(baseCanvas, 0.25f, null);
			UIMainControl.FadeIn(popUpCanvas, 0.25f, popUpCanvas.gameObject);
		}
		public void OnMenuButton(GameObject butObj=null, int pointerID=-1){
			popUpMode=1;
			
			lbPopUpTitle.text="Back To Main Menu";
			lbPopUp.text="You will lose all progress made during the current wave.\nProceed anyway?";
			
			buttonCancelMenu.SetActive(true);
			buttonConfirmMenu.SetActive(true);
			
			showingPopUp=true;
			
			UIMainControl.FadeOut(baseCanvas, 0.25f, null);
			UIMainControl.FadeIn(popUpCanvas, 0.25f, popUpCanvas.gameObject);
		}
		
		/// <summary>
		/// With popUpMode 0 it restarts, and with 1 it checks achievements before loading the main
		/// menu; any other value only clears the pop-up flag.
		/// </summary>
		public void OnConfirmMenuButton(GameObject butObj=null, int pointerID=-1){
			if(popUpMode==0) UIMainControl.RestartGame();
			else if(popUpMode==1) {
				TDTK.GameControl.CheckAchievements();
				UIMainControl.LoadMainMenu();
			}
			showingPopUp=false;
		}
		/// <summary>
		/// Reverses the cross-fade; popUpMode keeps its value but goes unused until a new pop-up
		/// sets it.
		/// </summary>
		public void OnCancelMenuButton(GameObject butObj=null, int pointerID=-1){
			UIMainControl.FadeIn(baseCanvas, 0.25f, null);
			UIMainControl.FadeOut(popUpCanvas, 0.25f, popUpCanvas.gameObject);
			showingPopUp=false;
		}
		
		
		
		/// <summary>
		/// Throws if no UIPauseMenu has run Awake yet, since instance is still null.
		/// </summary>
		public static void Show(){ instance._Show();}
		public void _Show(){
			backButtonCD=0.4f;
			isActive=true;
			
			buttonResume.SetActive(true);
			buttonRestart.SetActive(true);
			buttonMenu.SetActive(true);
			
			TDTK.GameControl.PauseGame();
			
			UIMainControl.FadeIn(canvasGroup, 0.25f, thisObj);
		}

		public static void Hide(){ instance._Hide();}
		public void _Hide(){
			isActive=false;
			// Game time resumes before the fade starts, so gameplay runs while the panel is still
			// fading out.
			TDTK.GameControl.ResumeGame();
			
			UIMainControl.FadeOut(canvasGroup, 0.25f, thisObj);
		}
		
		IEnumerator DelayHide(){
			yield return new WaitForSeconds(0.25f);
			rectT.localPosition=new Vector3(-5000, -5000, 0);
		}
		
		public static bool IsActive(){ return instance.isActive; }
		
		
		/// <summary>
		/// Sends Escape to cancelling the pop-up instead of resuming; the pop-up openers set it,
		/// and confirm or cancel clears it.
		/// </summary>
		private bool showingPopUp=false;
		private float backButtonCD=0;
		
		private bool isActive=false;
	}
}
