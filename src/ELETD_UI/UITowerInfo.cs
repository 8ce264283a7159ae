/*
 * Drives a single tower info panel; static wrappers forward to the one instance stored in Awake.
 * Show records the selected tower, makes the panel visible and calls UpdateDisplay. UpdateDisplay
 * fills every label from that tower and starts a coroutine. Every 0.1 seconds the coroutine moves
 * the panel away from the tower, and while updateValue is set it refreshes cooldown, damage and
 * Tidal AOE. ShowUpgrade, ShowUpgradeDiff and ShowCompositeUpgrade overwrite labels with another
 * tower's stats measured against currentTower and clear updateValue, so the coroutine stops
 * touching those labels. They read currentTower, so Show has to run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.UI;

using TDTK;

using Assets.TowerDefinitions;
using EleTD;

namespace ELETD_UI {

	public class UITowerInfo : MonoBehaviour {
		
		public RectTransform panelT;
		public Image TowerIcon;
		public Text lbName, lbLvl, lbDesp;
		public List<Image> eleSpriteList = new List<Image>();
		public GameObject DamageTypeArea;
		public Image DamageType;
		public Text lbBuildTime, lbBuildCost;
		public Text lbStatsDmg, lbStatsCD, lbStatsRange, lbStatsAOE;
		public Image imgBuffDmg, imgBuffSpd, imgBuffAOE;
		public GameObject statsAOEObj;

		private GameObject thisObj;
		private RectTransform rectT;
		private CanvasGroup canvasGroup;

		/// <summary>
		/// Set in Awake. Every static wrapper dereferences it, so none of them can be called before
		/// this component has woken.
		/// </summary>
		static UITowerInfo instance;

		/// <summary>
		/// Set by _UpdateDisplay and cleared by the upgrade previews. It decides whether the
		/// refresh coroutine may overwrite the stat labels with live values.
		/// </summary>
		private bool updateValue;
		private UnitTower currentTower;

		/// <summary>
		/// Rich-text colour tags, white and green, wrapped around label values and closed by
		/// colorEnd.
		/// </summary>
		string colorW = "<color=#ffffffff>";
		string colorG = "<color=#0fff0fff>";
		string colorEnd = "</color>";

		
		/// <summary>
		/// Starts hidden in two ways: the CanvasGroup is fully transparent and ignores input, and
		/// the object is inactive. _Show sets alpha back to 1 and reactivates the object.
		/// </summary>
		public void Awake(){
			instance=this;

			thisObj = gameObject;
			rectT = thisObj.GetComponent<RectTransform>();
			canvasGroup = thisObj.GetComponent<CanvasGroup>();
			if(canvasGroup==null) canvasGroup = thisObj.AddComponent<CanvasGroup>();
			canvasGroup.interactable=false;
			canvasGroup.blocksRaycasts=false;
			canvasGroup.alpha=0;
			thisObj.SetActive(false);

			rectT.anchoredPosition = new Vector3(0, 0, 0);
		}

		/// <summary>
		/// Runs until currentTower is gone. Deactivating the object in _Hide also stops it, because
		/// Unity halts coroutines on inactive objects.
		/// </summary>
		IEnumerator UpdateDisplayRoutine(){
			while(true){
				if(currentTower==null) yield break;	//destroyed

				Vector3 screenPos = Camera.main.WorldToScreenPoint(currentTower.thisT.position);
				// Keeps the panel on the half of the screen away from the tower. The right-side x
				// is the screen width in canvas units, minus 190.
				if( screenPos.x > Screen.width/2) panelT.localPosition = new Vector3(190, 90, 0);
				else panelT.localPosition = new Vector3(Screen.width/UIMainControl.GetScaleFactor()-190, 90, 0);
				
				// Sample towers keep the values written once by _UpdateDisplay.
				if(updateValue && !currentTower.IsSampleTower()){
					float wellAlteration = 0;
					// The well buff shortens the shown cooldown by cooldown times multiplier. For
					// example, a cooldown of 2 with multiplier 0.25 gives 0.5, so the label reads
					// 1.5s.
					if(currentTower.wellBuff>0)	wellAlteration = currentTower.GetCooldown()*currentTower.wellBuffMultiplier/1;

					lbStatsCD.text = (currentTower.GetCooldown()-wellAlteration).ToString("0.##")+"s";
					// The speed icon appears whenever the effective cooldown differs from the base
					// field. It is flipped upside down (y scale -1) when the cooldown grew longer.
					imgBuffSpd.enabled = currentTower.cooldown!=currentTower.GetCooldown();
					if(currentTower.GetCooldown()>currentTower.cooldown) imgBuffSpd.transform.localScale = new Vector3(1, -1, 1);
					else if(currentTower.GetCooldown()<currentTower.cooldown) imgBuffSpd.transform.localScale = new Vector3(1, 1, 1);

					// A dummy Attack with no target or shot lets DamageMethod work out the tower's
					// damage outside a real shot.
					Attack attack=new Attack();
					attack.SourceTower=currentTower; attack.SourceUnit=currentTower;
					attack.TargetUnit=null; attack.Shoot=null;
					attack.AttackCount=0;
					float damage = currentTower.DamageMethod(currentTower.GetDamage(), attack);
					// Adds the blacksmith bonus to the computed damage. For example, 100 with
					// multiplier 0.2 shows 120.
					if(currentTower.blacksmithBuff>0) damage = damage + damage*(currentTower.blacksmithBuffMultiplier);
					lbStatsDmg.text = damage.ToString("f0");
					// Compared against the base damage field; the icon is flipped downward when
					// the shown damage is lower.
					imgBuffDmg.enabled = currentTower.damage!=damage;
					if(currentTower.damage>damage) imgBuffDmg.transform.localScale = new Vector3(1, -1, 1);
					else if(currentTower.damage<damage) imgBuffDmg.transform.localScale = new Vector3(1, 1, 1);

					//Tidal lotus special stat that shows aoe alteration
					if(currentTower.type==_TowerType.Tidal){
						// The radius is scaled by 64.5 into display units, then the Tidal
						// reduction is subtracted. For example, radius 2 gives 129, and a
						// reduction of 20 shows 109. The icon always points down here.
						lbStatsAOE.text = (currentTower.GetAOERadius()*64.5f-currentTower.GetTidalAOEReduction()).ToString("f0");
						imgBuffAOE.enabled = currentTower.GetTidalAOEReduction()>0;
						imgBuffAOE.transform.localScale = new Vector3(1, -1, 1);
					}
				}
				
				yield return new WaitForSeconds(0.1f);
			}
		}

		/// <summary>
		/// Maps damage types 1 to 6 to fixed colour tags; any other value falls back to white. The
		/// returned tag is left open for the caller to close.
		/// </summary>
		string GetTowerColor(int dmgType){
			if(dmgType==1)return "<color=#3291ffff>";
			if(dmgType==2)return "<color=#ff2c2cff>";
			if(dmgType==3)return "<color=#1ec326ff>";
			if(dmgType==4)return "<color=#dd5400ff>";
			if(dmgType==5)return "<color=#ffee90ff>";
			if(dmgType==6)return "<color=#d852ffff>";
			return "<color=#ffffffff>";
		}

		public static void UpdateDisplay(){ instance._UpdateDisplay(); }
		/// <summary>
		/// Does nothing without a selected tower. Here the blacksmith bonus is taken from the base
		/// damage field, while the refresh coroutine multiplies the damage computed by
		/// DamageMethod.
		/// </summary>
		void _UpdateDisplay(){
			if(currentTower==null) return;

			updateValue=true;

			IElementTower thisTower = TowerUtility.GetTowerByType(currentTower.type);
			TowerIcon.sprite  = UITowerIconControl.GetTowerIcon(thisTower.Number);

			lbName.text = GetTowerColor(currentTower.damageType)+currentTower.unitName+"</color>";
			UnitTower tower = currentTower;
			lbLvl.text = string.Empty;
			lbDesp.text = string.Empty+tower.description;
			// Index 0 of GetValue is shown as the build cost, so the list must not be empty.
			List<int> valueLabel = tower.GetValue();
			// Damage types are 1-based while GetEleIcon takes a 0-based index. Type 0 and Periodic
			// towers get no damage-type icon.
			if(tower.damageType!=0 && tower.type!=_TowerType.Periodic){
				DamageTypeArea.SetActive(true);
				DamageType.sprite = UIMainControl.GetEleIcon(tower.damageType-1);
			}
			else DamageTypeArea.SetActive(false);

			lbBuildTime.text = tower.GetBuildDuration().ToString("f1")+"s";
			lbBuildCost.text = valueLabel[0].ToString();

			float wellAlteration = 0;
			if(tower.wellBuff>0)	wellAlteration = tower.GetCooldown()*tower.wellBuffMultiplier/1;
			float blackAlteration = 0;
			if(tower.blacksmithBuff>0)	blackAlteration = tower.damage*tower.blacksmithBuffMultiplier;

			lbStatsDmg.text = (tower.GetDamage()+blackAlteration).ToString("f0");
			lbStatsCD.text = (tower.GetCooldown()-wellAlteration).ToString("0.##")+"s";
			// Range and AOE are multiplied by 64.5 for display. For example, a range of 4 shows
			// 258.
			lbStatsRange.text = (tower.GetRange()*64.5f).ToString("f0");
			lbStatsAOE.text = (tower.GetAOERadius()*64.5f).ToString("f0");

			// The AOE row is hidden for towers without splash radius.
			if(currentTower.GetAOERadius()>0)	statsAOEObj.SetActive(true);
			else								statsAOEObj.SetActive(false);

			imgBuffDmg.enabled = tower.blacksmithBuff>0;
			imgBuffSpd.enabled = tower.wellBuff>0;
			imgBuffAOE.enabled = false;

			// A Periodic tower shows a single icon at index 6. Other towers show up to three icons
			// from eleList, 1-based like damage types. eleSpriteList needs at least three entries.
			List<int> eleList = tower.eleList;
			if(tower.type==_TowerType.Periodic){
				eleSpriteList[0].sprite = UIMainControl.GetEleIcon(6);
				eleSpriteList[0].enabled = true;
				eleSpriteList[1].enabled = false;
				eleSpriteList[2].enabled = false;
			}
			else {
				for(int i=0; i<3; i++){
					if(i<eleList.Count){
						eleSpriteList[i].sprite = UIMainControl.GetEleIcon(eleList[i]-1);
						eleSpriteList[i].enabled = true;
					}
					else								eleSpriteList[i].enabled = false;
				}
			}

			StartCoroutine(UpdateDisplayRoutine());
		}


		public static void ShowUpgrade(UnitTower tower){ instance._ShowUpgrade(tower); }
		/// <summary>
		/// Shows the candidate tower's absolute stats. Each value turns green where it differs from
		/// currentTower and stays white where it is equal. The range indicator previews the
		/// candidate.
		/// </summary>
		void _ShowUpgrade(UnitTower tower){
			updateValue=false;

			IndicatorManager.PreviewRangeIndicator(tower);

			IElementTower thisTower = TowerUtility.GetTowerByType(tower.type);
			TowerIcon.sprite  = UITowerIconControl.GetTowerIcon(thisTower.Number);

			lbName.text = GetTowerColor(tower.damageType)+tower.unitName+colorEnd; 
			
			if(tower.damageType!=0 && tower.type!=_TowerType.Periodic){
				DamageTypeArea.SetActive(true);
				DamageType.sprite = UIMainControl.GetEleIcon(tower.damageType-1);
			}
			else DamageTypeArea.SetActive(false);
			
			List<int> valueLabel = tower.GetValue();

			lbBuildCost.text = colorW+valueLabel[0].ToString()+colorEnd;

			float val=0;
			float thisVal = 0;
			val=tower.GetDamage();
			thisVal=currentTower.GetDamage();
			if(val!=thisVal){
				lbStatsDmg.text = colorG+val.ToString("f0")+colorEnd;
			}
			else{
				lbStatsDmg.text = colorW+val.ToString("f0")+colorEnd;
			}

			val=tower.GetCooldown();
			thisVal=currentTower.GetCooldown();
			if(val!=thisVal){
				lbStatsCD.text = colorG+val.ToString("0.##")+colorEnd;
			}
			else{
				lbStatsCD.text = colorW+val.ToString("0.##")+colorEnd;
			}

			val=tower.GetRange()*64.5f;
			thisVal=currentTower.GetRange()*64.5f;
			if(val!=thisVal){
				lbStatsRange.text = colorG+val.ToString("f0")+colorEnd;
			}
			else{
				lbStatsRange.text = colorW+val.ToString("f0")+colorEnd;
			}

			val=tower.GetAOERadius()*64.5f;
			thisVal=currentTower.GetAOERadius()*64.5f;
			if(val!=thisVal){
				lbStatsAOE.text = colorG+val.ToString("f0")+colorEnd;
			}
			else{
				lbStatsAOE.text = colorW+val.ToString("f0")+colorEnd;
			}

			// Only switches the AOE row on, when either tower has a radius; otherwise it keeps its
			// previous state.
			if(val>0 || thisVal>0) statsAOEObj.SetActive(true);

			lbDesp.text = colorG+tower.description+colorEnd;

			List<int> eleList = tower.eleList;
			if(tower.type==_TowerType.Periodic){
				eleSpriteList[0].sprite = UIMainControl.GetEleIcon(6);
				eleSpriteList[0].enabled = true;
				eleSpriteList[1].enabled = false;
				eleSpriteList[2].enabled = false;
			}
			else {
				for(int i=0; i<3; i++){
					if(i<eleList.Count){
						eleSpriteList[i].sprite = UIMainControl.GetEleIcon(eleList[i]-1);
						eleSpriteList[i].enabled = true;
					}
					else{
						eleSpriteList[i].enabled = false;
					}
				}
			}
		}


		public static void ShowUpgradeDiff(UnitTower tower){ instance._ShowUpgradeDiff(tower); }
		/// <summary>
		/// Shows stat changes from currentTower to the candidate instead of absolute values. No
		/// change shows "-". A gain in damage, range or AOE is green with "+", and a loss is red,
		/// with the minus sign coming from ToString.
		/// </summary>
		void _ShowUpgradeDiff(UnitTower tower){
			updateValue=false;

			IndicatorManager.PreviewRangeIndicator(tower);

			string prefix = string.Empty;
			string negativePrefix = "<color=#ff0f0fff>";
			string positivePrefix = "+";

			IElementTower thisTower = TowerUtility.GetTowerByType(tower.type);
			TowerIcon.sprite  = UITowerIconControl.GetTowerIcon(thisTower.Number);

			lbName.text = GetTowerColor(tower.damageType)+tower.unitName+colorEnd;
			
			if(tower.damageType!=0 && tower.type!=_TowerType.Periodic){
				DamageTypeArea.SetActive(true);
				DamageType.sprite = UIMainControl.GetEleIcon(tower.damageType-1);
			}
			else DamageTypeArea.SetActive(false);
			
			List<int> valueLabel = tower.GetValue();
			
			lbBuildCost.text = colorW+valueLabel[0].ToString()+colorEnd;

			float val=tower.GetDamage()-currentTower.GetDamage();
			if(val!=0){
				prefix = val>=0?  colorG+positivePrefix: negativePrefix;
				lbStatsDmg.text = prefix+val.ToString("f0")+colorEnd;
			}
			else{
				lbStatsDmg.text = "-";
			}

			val=tower.GetCooldown()-currentTower.GetCooldown();
			if(val!=0){
				// Cooldown is judged in reverse because a shorter cooldown is better. For example,
				// 1.0 to 0.8 gives -0.2 in green, while 0.8 to 1.0 gives red "+0.2".
				prefix = val<0?   colorG: negativePrefix+positivePrefix;
				lbStatsCD.text = prefix+val.ToString("0.##")+colorEnd;
			}
			else{
				lbStatsCD.text = "-";
			}

			val=(tower.GetRange()-currentTower.GetRange())*64.5f;
			if(val!=0){
				prefix = val>=0?  colorG+positivePrefix: negativePrefix;
				lbStatsRange.text = prefix+val.ToString("f0")+colorEnd;
			}
			else{
				lbStatsRange.text = "-";
			}

			val=(tower.GetAOERadius()-currentTower.GetAOERadius())*64.5f;
			if(val!=0){
				prefix = val>=0?  colorG+positivePrefix: negativePrefix;
				lbStatsAOE.text = prefix+val.ToString("f0")+colorEnd;
			}
			else{
				lbStatsAOE.text = "-";
			}

			if(currentTower.GetAOERadius()>0 || tower.GetAOERadius()>0) statsAOEObj.SetActive(true);

			lbDesp.text = colorG+tower.description+colorEnd;
		}


		public static void ShowCompositeUpgrade(UnitTower tower, int dmgType){ instance._ShowCompositeUpgrade(tower, dmgType); }
		/// <summary>
		/// Only the icon, name, damage icon, cost, damage and description change; the other stat
		/// labels keep their previous text. The icon comes from currentTower's type, while the name
		/// and colour use the candidate and dmgType.
		/// </summary>
		void _ShowCompositeUpgrade(UnitTower tower, int dmgType){
			updateValue=false;

			string prefix = string.Empty;
			string positivePrefix = "<color=#0fff0fff>";
			string negativePrefix = "<color=#ff0f0fff>";
			string colorEnd = "</color>";
			string positiveSuffix = "+";

			IElementTower thisTower = TowerUtility.GetTowerByType(currentTower.type);
			TowerIcon.sprite  = UITowerIconControl.GetTowerIcon(thisTower.Number);

			lbName.text = GetTowerColor(dmgType)+tower.unitName+colorEnd;
			
			DamageTypeArea.SetActive(true);
			DamageType.sprite = UIMainControl.GetEleIcon(dmgType-1);

			
			// The cost shown is a fixed 125 rather than a value read from the tower.
			lbBuildCost.text = "<color=#ffffffff>"+125+colorEnd;

			// The candidate's damage is tripled before the comparison. For example, 40 against a
			// current 100 gives 120 - 100, shown as "+20" in green.
			float val=tower.GetDamage()*3-currentTower.GetDamage();
			if(val!=0){
				prefix = val>=0?  positivePrefix+positiveSuffix: negativePrefix;
				lbStatsDmg.text = prefix+val.ToString("f0")+colorEnd;
			}
			else{
				lbStatsDmg.text = "-";
			}

			lbDesp.text = positivePrefix+tower.description+colorEnd;
		}


		public static void Show(UnitTower tower){ instance._Show(tower); }
		/// <summary>
		/// currentTower must be set before UpdateDisplay, which returns early when it is null.
		/// </summary>
		public void _Show(UnitTower tower){
			currentTower=tower;

			canvasGroup.alpha=1;

			thisObj.SetActive(true);
			UpdateDisplay();
		}
		
		public static void Hide(){ instance._Hide(); }
		/// <summary>
		/// Alpha is left at 1; only deactivation hides the panel, which also stops the refresh
		/// coroutine.
		/// </summary>
		public void _Hide(){
			thisObj.SetActive(false);
		}

	}

}
