using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using TDTK;
using EleTD;

namespace ELETD_UI{

	/// <summary>
	/// Main control of the game screen: the fades every panel uses, the shared icons, pause and
	/// scene changes, the game-over screen and the panel of the selected towers. Everything is reached
	/// through static members, which use the last instance to run Awake; the fades work in any scene.
	/// </summary>
	public class UIMainControl : MonoBehaviour {
		
		// Canvas width the layout is made for; the scale factor is screen pixels per canvas unit.
		public float referenceWidth=1280;
		
		[Space(10)]
		public CanvasGroup towerPanel;
		public UIButton buttonUpgrade;
		public UIButton buttonSell;
		// Element options of the selected tower: the template at 0, five clones are added in Start.
		public List<UIButton> buttonEleList=new List<UIButton>();
		// Hovering upgrade shows only the changes instead of the full stats of the next level.
		public bool upgradePreviewDiff=false;
		
		private UnitTower selectedTower;
		private List<int> eleOptionList=new List<int>();
		// The action shown in preview: 0 upgrade, 1 and up element option 0 and up, -1 none.
		private int currentActionID=-1;
		
		private static UIMainControl instance;
		
		void Awake(){
			instance=this;
		}
		
		void Start(){
			buttonUpgrade.Init();
			buttonUpgrade.button.onClick.AddListener(() => OnUpgradeButton());
			
			buttonSell.Init();
			buttonSell.button.onClick.AddListener(() => OnSellButton());
			
			for(int i=0; i<6; i++){
				if(i==0) buttonEleList[0].Init();
				else buttonEleList.Add(UIButton.Clone(buttonEleList[0].rootObj, "EleOptionButton"+(i+1)));
				
				GameObject butObj=buttonEleList[i].rootObj;
				buttonEleList[i].button.onClick.AddListener(() => { OnEleButton(butObj); });
			}
			
			// Previews come with hovering on PC and with the first tap elsewhere.
			if(EleBuildSetting.IsPCVersion()){
				buttonUpgrade.SetCallback(OnHoverActionButton, OnExitActionButton, null, null);
				for(int i=0; i<buttonEleList.Count; i++) buttonEleList[i].SetCallback(OnHoverActionButton, OnExitActionButton, null, null);
			}
			
			towerPanel.alpha=0;
			towerPanel.gameObject.SetActive(false);
		}
		
		void OnEnable(){
			GameControl.onGameOverE+=UIGameOverMenu.Show;
		}
		void OnDisable(){
			GameControl.onGameOverE-=UIGameOverMenu.Show;
		}
		
		
		
		public static float GetScaleFactor(){ return Screen.width/instance.referenceWidth; }
		
		/// <summary>
		/// Element icons: 0-5 Water, Fire, Nature, Earth, Light, Darkness, 6 all elements (Periodic).
		/// Creep icons: 0 Composite, 1-6 the elements. Ability icons by _EleCreepSpecial, none for None.
		/// Each is a blank sprite named after what it shows, made on first use and kept.
		/// </summary>
		public static Sprite GetEleIcon(int idx){ return GetIcon("Element_"+idx); }
		public static Sprite GetCreepIcon(int typeIdx){ return GetIcon("Creep_"+typeIdx); }
		public static Sprite GetCAbilityIcon(int ability){
			if(ability==(int)_EleCreepSpecial.None) return null;
			return GetIcon("Ability_"+ability);
		}
		
		private static Dictionary<string, Sprite> iconList=new Dictionary<string, Sprite>();
		static Sprite GetIcon(string name){
			if(!iconList.ContainsKey(name)) iconList[name]=new Sprite{ name=name };
			return iconList[name];
		}
		
		
		
		public static void PauseGame(){
			UIHUD.CancelFastForward();
			UIPauseMenu.Show();
		}
		public static void ResumeGame(){
			UIPauseMenu.Hide();
		}
		
		public static void RestartGame(){ GameControl.RestartScene(); }
		public static void LoadMainMenu(){ GameControl.LoadMainMenu(); }
		
		
		
		public static void SelectTower(UnitTower tower){ instance._SelectTower(tower); }
		public void _SelectTower(UnitTower tower){
			selectedTower=tower;
			currentActionID=-1;
			
			UITowerInfo.Show(tower);
			UpdateTowerPanel();
			
			FadeIn(towerPanel, 0.2f, towerPanel.gameObject);
		}
		
		/// <summary>
		/// The flag also hides the tower info panel.
		/// </summary>
		public static void ClearSelectedTower(bool hideInfo){ instance._ClearSelectedTower(hideInfo); }
		public void _ClearSelectedTower(bool hideInfo){
			selectedTower=null;
			currentActionID=-1;
			
			if(hideInfo) UITowerInfo.Hide();
			FadeOut(towerPanel, 0.2f, towerPanel.gameObject);
		}
		
		public static UnitTower GetSelectedTower(){ return instance.selectedTower; }
		
		
		/// <summary>
		/// A tower goes up a level while its elements allow it. A tower without elements takes one
		/// element infusion; a tower of one or two elements combines with one more element into the
		/// tower of those elements. Both offer each element the player has that the tower lacks.
		/// </summary>
		void UpdateTowerPanel(){
			int count=SelectionControl.GetSelectedTowerCount();
			
			bool upgradable=IsUpgradable(selectedTower);
			buttonUpgrade.SetActive(upgradable);
			if(upgradable) buttonUpgrade.label.text=(selectedTower.GetUpgradeCost()[0]*count).ToString();
			
			eleOptionList=new List<int>();
			if(IsInfusable(selectedTower) || IsCombinable(selectedTower)) eleOptionList=EleLogic.GetElementOption(selectedTower.eleList);
			
			int combineCost=selectedTower.GetCombineCost()[0]*count;
			for(int i=0; i<buttonEleList.Count; i++){
				if(i<eleOptionList.Count){
					buttonEleList[i].imgIcon.sprite=GetEleIcon(eleOptionList[i]-1);
					buttonEleList[i].label.text=combineCost.ToString();
					buttonEleList[i].SetActive(true);
				}
				else buttonEleList[i].SetActive(false);
			}
			
			buttonSell.label.text=(selectedTower.GetSellValue()[0]*count).ToString();
		}
		
		bool IsUpgradable(UnitTower tower){
			if(tower.isClone || tower.nextLevelTower==null) return false;
			return EleLogic.IsUpgradable(tower.level, tower.eleList);
		}
		bool IsInfusable(UnitTower tower){
			return !tower.isClone && tower.eleList.Count==0 && !tower.UpgradedWithElement();
		}
		bool IsCombinable(UnitTower tower){
			if(tower.isClone || !EleMode.allowCombineTower) return false;
			return tower.eleList.Count==1 || tower.eleList.Count==2;
		}
		
		UnitTower GetCombinePrefab(UnitTower tower, int ele){
			List<int> eleList=new List<int>(tower.eleList);
			eleList.Add(ele);
			_TowerType type=EleLogic.GetTowerType(eleList);
			
			// The first prefab of a type is its first level.
			UnitTower prefab=BuildManager.GetTowerPrefab(0);
			for(int i=1; prefab.type!=type; i++) prefab=BuildManager.GetTowerPrefab(i);
			return prefab;
		}
		
		
		void OnHoverActionButton(GameObject butObj){
			SetCurrentAction(GetActionID(butObj));
		}
		void OnExitActionButton(GameObject butObj){
			ClearCurrentAction();
		}
		
		int GetActionID(GameObject butObj){
			for(int i=0; i<buttonEleList.Count; i++){
				if(buttonEleList[i].rootObj==butObj) return i+1;
			}
			return 0;
		}
		
		/// <summary>
		/// Shows in the tower info panel what the action would make of the selected tower.
		/// </summary>
		void SetCurrentAction(int ID){
			currentActionID=ID;
			
			if(ID==0){
				if(upgradePreviewDiff) UITowerInfo.ShowUpgradeDiff(selectedTower.nextLevelTower);
				else UITowerInfo.ShowUpgrade(selectedTower.nextLevelTower);
			}
			else{
				int ele=eleOptionList[ID-1];
				if(IsInfusable(selectedTower)) UITowerInfo.ShowCompositeUpgrade(selectedTower, ele);
				else UITowerInfo.ShowUpgrade(GetCombinePrefab(selectedTower, ele));
			}
		}
		void ClearCurrentAction(){
			if(currentActionID==-1) return;
			currentActionID=-1;
			
			if(selectedTower==null) return;
			UITowerInfo.Show(selectedTower);
			SelectionControl.RefreshTowerSelection();
		}
		
		/// <summary>
		/// Off PC the first tap shows the preview and a second tap on the same button acts.
		/// </summary>
		bool ConfirmAction(int ID){
			if(EleBuildSetting.IsPCVersion()) return true;
			if(currentActionID!=ID){
				SetCurrentAction(ID);
				return false;
			}
			return true;
		}
		
		
		/// <summary>
		/// Each action applies to every selected tower, which all share type and level, and is
		/// paid for all of them at once.
		/// </summary>
		public void OnUpgradeButton(GameObject butObj=null, int pointerID=-1){
			if(!ConfirmAction(0)) return;
			if(!IsUpgradable(selectedTower)) return;
			
			List<UnitTower> towerList=new List<UnitTower>(SelectionControl.GetSelectedTowerList());
			if(!SpendGold(selectedTower.GetUpgradeCost()[0]*towerList.Count)) return;
			
			List<UnitTower> newList=new List<UnitTower>();
			for(int i=0; i<towerList.Count; i++) newList.Add(towerList[i].Upgrade());
			
			SelectNewTowers(newList);
		}
		
		public void OnEleButton(GameObject butObj=null, int pointerID=-1){
			int ID=GetActionID(butObj);
			if(!ConfirmAction(ID)) return;
			
			int ele=eleOptionList[ID-1];
			List<UnitTower> towerList=new List<UnitTower>(SelectionControl.GetSelectedTowerList());
			
			if(IsInfusable(selectedTower)){
				if(!SpendGold(selectedTower.GetCombineCost()[0]*towerList.Count)) return;
				
				for(int i=0; i<towerList.Count; i++) towerList[i].UpgradeWithElement(ele);
				_SelectTower(selectedTower);
			}
			else if(IsCombinable(selectedTower)){
				if(!SpendGold(selectedTower.GetCombineCost()[0]*towerList.Count)) return;
				
				// A tower combines by upgrading into the combined tower in its place.
				UnitTower prefab=GetCombinePrefab(selectedTower, ele);
				List<UnitTower> newList=new List<UnitTower>();
				for(int i=0; i<towerList.Count; i++){
					towerList[i].nextLevelTower=prefab;
					newList.Add(towerList[i].Upgrade());
				}
				
				SelectNewTowers(newList);
			}
		}
		
		public void OnSellButton(GameObject butObj=null, int pointerID=-1){
			List<UnitTower> towerList=new List<UnitTower>(SelectionControl.GetSelectedTowerList());
			for(int i=0; i<towerList.Count; i++){
				string error=towerList[i].Sell();
				if(error!="") UIGameMessage.DisplayMessage(error);
			}
			
			SelectionControl.ClearSelectedTower();
			_ClearSelectedTower(true);
		}
		
		void SelectNewTowers(List<UnitTower> newList){
			IndicatorManager.ClearAllIndicator();
			SelectionControl.SelectTower(newList);
			for(int i=0; i<newList.Count; i++) IndicatorManager.ShowIndicator(newList[i].thisT.position);
			
			_SelectTower(newList[0]);
		}
		
		bool SpendGold(int cost){
			if(cost>ResourceManager.GetResourceValue(0)){
				UIGameMessage.DisplayMessage("Not enough gold");
				return false;
			}
			ResourceManager.GainResource(new List<int>{ -cost });
			return true;
		}
		
		
		
		/// <summary>
		/// Fades run on unscaled time, on a runner that outlives scene loads. FadeIn activates obj
		/// at once and FadeOut deactivates it at the end; a null obj only fades. A new fade on a
		/// CanvasGroup replaces the one running on it, and starts from its current alpha.
		/// </summary>
		public static void FadeIn(CanvasGroup canvasGroup, float duration, GameObject obj){
			if(obj!=null) obj.SetActive(true);
			UIFadeRunner.Fade(canvasGroup, 1, duration, obj);
		}
		public static void FadeOut(CanvasGroup canvasGroup, float duration, GameObject obj){
			UIFadeRunner.Fade(canvasGroup, 0, duration, obj);
		}
		
	}
	
	
	/// <summary>
	/// Runs the fades of UIMainControl. A fade ends early when a newer one takes its CanvasGroup, or
	/// when the CanvasGroup goes with its scene.
	/// </summary>
	public class UIFadeRunner : MonoBehaviour {
		
		private static UIFadeRunner runner;
		private Dictionary<CanvasGroup, object> fadeList=new Dictionary<CanvasGroup, object>();
		
		public static void Fade(CanvasGroup canvasGroup, float target, float duration, GameObject obj){
			if(runner==null){
				GameObject runnerObj=new GameObject();
				runnerObj.name="UIFadeRunner";
				DontDestroyOnLoad(runnerObj);
				runner=runnerObj.AddComponent<UIFadeRunner>();
			}
			
			object fadeID=new object();
			runner.fadeList[canvasGroup]=fadeID;
			runner.StartCoroutine(runner.FadeRoutine(canvasGroup, target, duration, obj, fadeID));
		}
		
		IEnumerator FadeRoutine(CanvasGroup canvasGroup, float target, float duration, GameObject obj, object fadeID){
			float startAlpha=canvasGroup.alpha;
			float startTime=Time.unscaledTime;
			
			while(Time.unscaledTime-startTime<duration){
				canvasGroup.alpha=Mathf.Lerp(startAlpha, target, (Time.unscaledTime-startTime)/duration);
				yield return null;
				
				object currentID;
				if(!fadeList.TryGetValue(canvasGroup, out currentID) || currentID!=fadeID) yield break;
				if(canvasGroup==null){ fadeList.Remove(canvasGroup); yield break; }
			}
			
			canvasGroup.alpha=target;
			if(target==0 && obj!=null) obj.SetActive(false);
			
			fadeList.Remove(canvasGroup);
		}
		
	}

}
