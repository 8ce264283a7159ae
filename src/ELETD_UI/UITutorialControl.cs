/*
 * Shows tutorial popups the first time certain game events occur. While enabled it subscribes to
 * wave, element, build-menu, tower and construction events. Each trigger starts a coroutine that
 * waits, shows a popup, then turns on the shared close button if it is not already active.
 * Pressing close runs the static callback set through SetOnCloseCallback, or hides every popup
 * when none is set. CallMethod lets other code invoke the Open/Hide helpers by name through
 * SendMessage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using TDTK;
using EleTD;

namespace ELETD_UI {

	public class UITutorialControl : MonoBehaviour {

		public UIButton buttonClose;

		[Space(10)]
		public UITutorialPopup initialManaPopup; 
		
		[Space(5)]
		public UITutorialPopup buildMenuPopup;
		
		[Space(5)]
		public UITutorialPopup upgradeBasicTowerPopup;

		[Space(5)]
		public UITutorialPopup gainInterestPopup;

		[Space(5)]
		public UITutorialPopup waveInfoPopup;
		
		[Space(5)]
		public UITutorialPopup fastForwardPopup;

		[Space(5)]
		public UITutorialPopup gainFirstManaPopup;
		
		[Space(5)]
		public UITutorialPopup gainSecondManaPopup;

		[Space(5)]
		public UITutorialPopup gainFirstElementPopup;
		
		[Space(5)]
		public UITutorialPopup gainSecondElementPopup;
		
		[Space(5)]
		public UITutorialPopup gainThirdElementPopup;
		
		[Space(5)]
		public UITutorialPopup gainAllElementPopup;

		[Space(5)]
		public UITutorialPopup gainLevel2ElementPopup;

		[Space(5)]
		public UITutorialPopup multiSelectPopup;

			
		
		protected GameObject thisObj;
		
		protected static UITutorialControl instance=null;
		public void Awake(){
			instance=this;
			
			thisObj = gameObject;
			
			buttonClose.Init();
			buttonClose.button.onClick.AddListener(()=>{ OnCloseButton(); });
		}
		
		public delegate void OnCloseCallback();
		public static OnCloseCallback onCloseCallback;
		/// <summary>
		/// Real time at which the close button was last enabled, so it is unaffected by timeScale.
		/// Clicks within 0.25 s of that moment are ignored.
		/// </summary>
		private static float setCallbackTime;
		public static void SetOnCloseCallback(OnCloseCallback callback){
			onCloseCallback = callback;
			EnableCloseButton(); 
		}
		public static void EnableCloseButton(){
			setCallbackTime = Time.realtimeSinceStartup; 
			instance.buttonClose.SetActive(true); 
		}
		/// <summary>
		/// The callback is not cleared after it runs, so later presses call it again until it is
		/// replaced.
		/// </summary>
		public void OnCloseButton(GameObject butObj=null, int pointerID=-1){
			if ((Time.realtimeSinceStartup - setCallbackTime) < 0.25f) return;

			if(onCloseCallback !=null) onCloseCallback();
			else FailSafe();
			buttonClose.SetActive(false);
		}
		
		void FailSafe(){
			initialManaPopup.HideInstant();
			buildMenuPopup.HideInstant();
			upgradeBasicTowerPopup.HideInstant();
			gainInterestPopup.HideInstant();
			waveInfoPopup.HideInstant();
			fastForwardPopup.HideInstant();
			gainFirstManaPopup.HideInstant();
			gainSecondManaPopup.HideInstant();
			gainFirstElementPopup.HideInstant();
			gainSecondElementPopup.HideInstant();
			gainThirdElementPopup.HideInstant();
			gainAllElementPopup.HideInstant();
			gainLevel2ElementPopup.HideInstant();
			multiSelectPopup.HideInstant();
		}
		

		/// <summary>
		/// SendMessage calls the named method on this object's components, for example
		/// "OpenBuildButtons".
		/// </summary>
		public static void CallMethod(string methodName){
			instance.thisObj.SendMessage(methodName);
		}
		
		public void OpenBuildButtons(){
			UIBuildButton.Show();
		}

		public void HideBuildButtons(){
			UIBuildButton.Hide();
		}

		public void OpenElementDisplay(){
			UIEleSummon.ShowElementButtons();
		}

		public void HideElementDisplay(){
			UIEleSummon.HideElementButtons();
		}


		public IEnumerator Start(){
			// Waits one frame before reading the wave ID. An ID of 0 or more means play has begun,
			// as in a loaded game, so the tutorial does not start: its hints stay off.
			yield return null;
			if(SpawnManager.GetCurrentWaveID()>=0){ enabled=false; yield break; }		//game started before tutorial

			// With no wave started, the first popup appears after a quarter of a second.
			StartCoroutine(DelayPopupRoutine(initialManaPopup, 0.25f));
		}

		/// <summary>
		/// Each flag stays true until its popup has been shown once.
		/// </summary>
		bool firstConstructionComplete=true;
		bool firstBuildMenu=true;
		bool firstBasicTower=true;
		bool gainFirstLvl2Element=true;
		/// <summary>
		/// Start's enabled=false triggers OnDisable, which removes these handlers again.
		/// </summary>
		void OnEnable(){
			SpawnManager.onNewWaveE += OnNewWave;
			SpawnManager.onWaveClearedE += OnWaveCleared;

			EleLogic.onGainElementE += OnGainElement;

			UIBuildButton.onShowE += OnShowBuildButton;
			BuildManager.onNewTowerE += OnNewTower;

			UnitTower.onConstructionCompleteE +=OnConstructionComplete;
		}
		void OnDisable(){
			SpawnManager.onNewWaveE -= OnNewWave;
			SpawnManager.onWaveClearedE -= OnWaveCleared;

			EleLogic.onGainElementE -= OnGainElement;

			UIBuildButton.onShowE -= OnShowBuildButton;
			BuildManager.onNewTowerE -= OnNewTower;
		
			UnitTower.onConstructionCompleteE -=OnConstructionComplete;
		}

		void OnConstructionComplete(UnitTower tower){
			if(firstConstructionComplete){
				firstConstructionComplete=false;
				StartCoroutine(DelayPopupRoutine(multiSelectPopup, 1));
			}
		}


		void OnShowBuildButton(){
			// The build-menu hint is only offered before the first wave begins.
			if(SpawnManager.GetCurrentWaveID()>=0) return;

			if(firstBuildMenu){
				firstBuildMenu=false;
				StartCoroutine(DelayPopupRoutine(buildMenuPopup, 0.5f));
			}
		}


		void OnNewTower(UnitTower tower){
			if(SpawnManager.GetCurrentWaveID()>=0) return;

			if(firstBasicTower){
				// Only an Arrow or Cannon tower built after at least one element has been gained
				// counts. eleCount comes from OnGainElement. Any other build leaves the flag set
				// so a later build can still trigger the popup.
				if(tower.type==_TowerType.Arrow || tower.type==_TowerType.Cannon){
					if(eleCount>0){
						firstBasicTower=false;
						StartCoroutine(DelayPopupRoutine(upgradeBasicTowerPopup, 1));
					}
				}
			}
		}


		void OnNewWave(int waveID){
			// Waves 1, 2 and 3 show their hints after 8, 10 and 5 seconds.
			if(waveID==1) StartCoroutine(DelayPopupRoutine(gainInterestPopup, 8));
			if(waveID==2) StartCoroutine(DelayPopupRoutine(waveInfoPopup, 10));
			if(waveID==3) StartCoroutine(DelayPopupRoutine(fastForwardPopup, 5));
		}

		int eleCount=0;
		int maxEleLevel=0;
		/// <summary>
		/// Recounts gained elements over the six indexes on every gain. maxEleLevel is a field, so
		/// maxEle only moves when a new highest level is reached. For example, progress 0,2,0,1,0,0
		/// after a previous maximum of 1 gives eleCount 2 and maxEle 1, which shows the
		/// second-element and level-2 popups. The count popups carry no once-only flag.
		/// </summary>
		void OnGainElement(int ele){
			int maxEle = 0;
			List<int> indexList = new List<int>();

			eleCount=0;
			for(int i=0; i<6; i++){
				int eleProg = EleLogic.GetPlayerElementProgress(i);
				if(eleProg>maxEleLevel){ maxEleLevel = eleProg; maxEle=i; }
				if(eleProg>0){
					eleCount+=1;
					indexList.Add(i);
				}
			}

			if(eleCount==1)StartCoroutine(DelayPopupRoutine(gainFirstElementPopup, indexList, 1.5f));
			if(eleCount==2)StartCoroutine(DelayPopupRoutine(gainSecondElementPopup, indexList, 1.5f));
			if(eleCount==3)StartCoroutine(DelayPopupRoutine(gainThirdElementPopup, indexList, 1.5f));
			if(eleCount==6)StartCoroutine(DelayPopupRoutine(gainAllElementPopup, 1.5f));
			
			if(maxEleLevel>=2 && gainFirstLvl2Element){ 
				StartCoroutine(DelayPopupRoutine(gainLevel2ElementPopup, maxEle, 1.5f));
				gainFirstLvl2Element=false;
			}
		}


		void OnWaveCleared(){
			// Adds 1 to the current wave ID to get the wave number. Classic mode shows mana hints
			// at waves 5 and 10, Express mode at wave 3.
			int waveId = SpawnManager.GetCurrentWaveID()+1;
			if(EleMode.InClassicMode()){
				if(waveId==5)   StartCoroutine(DelayPopupRoutine(gainFirstManaPopup, 1.5f));
				if(waveId==10)	StartCoroutine(DelayPopupRoutine(gainSecondManaPopup, 1.5f));
			}
			else if(EleMode.InExpressMode()){
				if(waveId==3)   StartCoroutine(DelayPopupRoutine(gainFirstManaPopup, 1.5f));
			}
		}

		/// <summary>
		/// The three overloads differ only in what they pass to popup.Show. Each waits 0.1 s after
		/// showing before checking the close button.
		/// </summary>
		IEnumerator DelayPopupRoutine(UITutorialPopup popup, List<int> unlockedList, float delay=0.5f){
			yield return new WaitForSeconds(delay);
			popup.Show(unlockedList);
			yield return new WaitForSeconds(0.1f); 
			CheckCloseButton();
		}
		IEnumerator DelayPopupRoutine(UITutorialPopup popup, int ele, float delay=0.5f){
			yield return new WaitForSeconds(delay);
			popup.Show(ele);
			yield return new WaitForSeconds(0.1f); 
			CheckCloseButton();
		}
		IEnumerator DelayPopupRoutine(UITutorialPopup popup, float delay=0.5f){
			yield return new WaitForSeconds(delay);
			popup.Show();
			yield return new WaitForSeconds(0.1f); 
			CheckCloseButton();
		}

		/// <summary>
		/// Skipped when the button is already visible, so its click-delay timer is not restarted.
		/// </summary>
		void CheckCloseButton(){
			if(!buttonClose.rootObj.activeInHierarchy)
				EnableCloseButton();
		}
	}

}
