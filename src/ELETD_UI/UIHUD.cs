using UnityEngine;
using UnityEngine.UI;

using TDTK;
using EleTD;

namespace ELETD_UI{

	/// <summary>
	/// The always-visible game bar: life, gold, mana, wave and the interest countdown, the fast
	/// forward toggle and the buttons that open the pause menu and the info panels.
	/// </summary>
	public class UIHUD : MonoBehaviour {
		
		public Text lbLife;
		public Text lbGold;
		public Text lbMana;
		public Text lbWave;
		public Text lbInterest;
		
		[Space(10)]
		public UIButton buttonFastForward;
		public UIButton buttonPause;
		public UIButton buttonWaveInfo;
		public UIButton buttonWaveDisplay;
		public UIButton buttonTowerInfo;
		
		public float fastForwardTimeScale=2;
		private bool fastForward=false;
		
		private static UIHUD instance;
		
		public void Awake(){
			instance=this;
			
			buttonFastForward.Init();
			buttonPause.Init();
			buttonWaveInfo.Init();
			buttonWaveDisplay.Init();
			buttonTowerInfo.Init();
			
			buttonFastForward.button.onClick.AddListener(() => OnFastForward());
			buttonPause.button.onClick.AddListener(() => UIMainControl.PauseGame());
			buttonWaveInfo.button.onClick.AddListener(() => UIWaveInfo.Show());
			buttonWaveDisplay.button.onClick.AddListener(() => UIWaveDisplay.Show());
			buttonTowerInfo.button.onClick.AddListener(() => OnTowerInfoButton());
		}
		
		void Start(){
			UpdateFastForwardButton();
			OnLife(0);
		}
		
		void OnEnable(){
			// GameControl records a lost life only while a life listener is subscribed.
			GameControl.onLifeE+=OnLife;
			EleSave.onLoadE+=OnLoad;
		}
		void OnDisable(){
			GameControl.onLifeE-=OnLife;
			EleSave.onLoadE-=OnLoad;
		}
		
		void OnLife(int value){
			lbLife.text=GameControl.GetPlayerLife().ToString();
		}
		void OnLoad(){
			OnLife(0);
		}
		
		void Update(){
			lbGold.text=ResourceManager.GetResourceValue(0).ToString();
			lbMana.text=GameControl.GetMana().ToString();
			lbWave.text="Wave "+(SpawnManager.GetCurrentWaveID()+1);
			lbInterest.text=GameControl.GetInterestTimer().ToString("f0")+"s";
		}
		
		
		public void OnTowerInfoButton(GameObject butObj=null, int pointerID=-1){
			CancelFastForward();
			UITowerInfoView.Show();
		}
		
		
		/// <summary>
		/// Does nothing while the game is paused or time is held, as under a tutorial popup.
		/// </summary>
		public static void OnFastForward(){ instance._OnFastForward(); }
		public void _OnFastForward(){
			if(GameControl.GetGameState()==_GameState.Pause || Time.timeScale==0) return;
			
			fastForward=!fastForward;
			Time.timeScale=fastForward ? fastForwardTimeScale : 1;
			UpdateFastForwardButton();
		}
		
		public static void CancelFastForward(){ instance._CancelFastForward(); }
		public void _CancelFastForward(){
			if(!fastForward) return;
			
			fastForward=false;
			Time.timeScale=1;
			UpdateFastForwardButton();
		}
		
		void UpdateFastForwardButton(){
			buttonFastForward.imgHighlight.enabled=fastForward;
		}
		
	}

}
