/*
 * Turns pointer presses into selections. A raycast against the platform and tower layers either
 * toggles a grid-snapped build position in buildPointList or changes selectedTowerList, and
 * IndicatorManager is updated to match. All static methods go through the instance stored in
 * Awake, and the masks are set in Start, so both must run before OnCursorDown is called.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using EleTD;

namespace TDTK {
	/// <summary>
	/// Result of one press: isValid is false when the ray hit nothing, and buildPoint keeps its
	/// default unless a platform was hit.
	/// </summary>
	public class CursorDownInfo{
		public bool isValid=false;
		public bool select=true;
		
		public UnitTower tower=null;
		
		public bool isTower=false;
		public bool isBuildPoint=false;
		
		public Vector3 buildPoint=new Vector3(0, -9999, 0);
	}

	public class SelectionControl : MonoBehaviour {
		private static SelectionControl instance;
		
		public List<Vector3> buildPointList=new List<Vector3>();
		public List<UnitTower> selectedTowerList=new List<UnitTower>();
		
		private LayerMask mask;
		private LayerMask maskTower;
		private LayerMask maskPlatform;
		
		private RaycastHit hit;
		
		
		void Awake(){ instance=this; }
		void Start () {
			// Layer indices are shifted into bit masks so Raycast and OverlapSphere can filter by
			// them.
			maskTower=1<<LayerManager.LayerTower();
			maskPlatform=1<<LayerManager.LayerPlatform();
			
			mask=maskPlatform|maskTower;
		}
		
		
		public static CursorDownInfo OnCursorDown(Vector3 pointer, bool shiftDown=false){ return instance._OnCursorDown(pointer, shiftDown); }
		public CursorDownInfo _OnCursorDown(Vector3 pointer, bool shiftDown){
			
			CursorDownInfo info=new CursorDownInfo();

			Ray ray=Camera.main.ScreenPointToRay (pointer);
			
			if(Physics.Raycast(ray, out hit, Mathf.Infinity, mask)) {
				info.isValid=true;
				
				// A platform hit is snapped to its tile. select then reports whether that position
				// ended up selected rather than removed.
				if(hit.transform.gameObject.layer==LayerManager.LayerPlatform()){
					
					Vector3 hitPos=BuildManager.GetTilePos(hit.transform, hit.point);
					info.select=SelectBuildPos(hitPos, shiftDown);
					
					info.isBuildPoint=true;
					info.buildPoint=hitPos;
					
				}
				else if(hit.transform.gameObject.layer==LayerManager.LayerTower()){
					UnitTower tower=hit.transform.GetComponent<UnitTower>();
					info.select=SelectTower(tower, false, shiftDown);
					
					info.isTower=true;
					info.tower=tower;
				}
			}
			
			// A tower hit drops any build points, and a platform hit drops any tower selection, so
			// one press leaves only one kind selected.
			if(info.isTower && buildPointList.Count>0){ IndicatorManager.ClearAllIndicator(); buildPointList=new List<Vector3>(); }
			if(info.isBuildPoint && selectedTowerList.Count>0){ IndicatorManager.ClearAllIndicator(); IndicatorManager.ClearRangeIndicator(); selectedTowerList=new List<UnitTower>(); }
			
			// A miss empties both lists but leaves indicators as they are.
			if(!info.isValid){ buildPointList=new List<Vector3>(); selectedTowerList=new List<UnitTower>(); }

			return info;
		}


		private bool SelectBuildPos(Vector3 buildPos, bool shiftDown){

			// Builds that are not the PC version always treat selection as additive.
			if(!EleBuildSetting.IsPCVersion()){ shiftDown=true; }
			Debug.Log (shiftDown);

			// The radius is 90% of half a grid cell, and the check covers every layer except
			// platforms. With grid size 2 the radius is 0.9, and any collider found there makes
			// the position unselectable.
			Collider[] cols=Physics.OverlapSphere(buildPos, BuildManager.GetGridSize()/2f*0.9f, ~maskPlatform);
			
			if(cols.Length==0){
				
				if(!buildPointList.Contains(buildPos)){ //if buildPos is not in the buildPoint list
					if(shiftDown){
						// With 10 points already stored, the oldest one and its indicator are
						// dropped before the new point is added.
						if(buildPointList.Count>=10){ //if buildPos is more than 10, remove the earliest entry
							IndicatorManager.HideIndicator(buildPointList[0]);
							buildPointList.RemoveAt(0);
						}
						buildPointList.Add(buildPos);
					}
					else{
						IndicatorManager.ClearAllIndicator();
						buildPointList=new List<Vector3>{ buildPos };
					}
					return true;
				}
				else{ //if in list, the unselect it
					buildPointList.Remove(buildPos);
					return false;
				}
				
			}
			else{ return false; }
		}
		
		
		
		/// <summary>
		/// Stores the given list reference itself rather than a copy, then redraws the range
		/// indicators.
		/// </summary>
		public static void SelectTower(List<UnitTower> towerList){ instance.selectedTowerList=towerList;  RefreshTowerSelection(); }
		public static bool SelectTower(UnitTower tower, bool doubleTap=false, bool shiftDown=true){ return instance._SelectTower(tower, doubleTap, shiftDown); }
		/// <summary>
		/// Returns false only for a null tower or a tower removed by a repeated tap. Otherwise it
		/// returns true.
		/// </summary>
		private bool _SelectTower(UnitTower tower, bool doubleTap=false, bool shiftDown=true){

			if(!EleBuildSetting.IsPCVersion()){ shiftDown=true; }

			if(tower==null){ Debug.LogWarning("Select tower is null?"); return false; }
			
			if(!shiftDown){
				selectedTowerList=new List<UnitTower>{ tower };
				IndicatorManager.SetRangeIndicator(selectedTowerList);
				return true;
			}
			
			bool act=true;
			
			
			if(selectedTowerList.Count==0){
				selectedTowerList.Add(tower);
			}
			else {
				// Neither this tower nor the first selected tower may be under construction. The
				// non-short-circuit & evaluates both calls.
				bool conditionConstruct=!tower.IsInConstruction() & !selectedTowerList[0].IsInConstruction();
				
				// The first selected tower is the reference: a tower joins only if its type, level
				// and isClone all match it. Otherwise the selection restarts with this tower,
				// unless doubleTap is set.
				if(tower.type==selectedTowerList[0].type && tower.level==selectedTowerList[0].level && tower.isClone==selectedTowerList[0].isClone && conditionConstruct){
					if(!selectedTowerList.Contains(tower)){ 
						selectedTowerList.Add(tower);
					}else{
						if(!doubleTap){
							selectedTowerList.Remove(tower);
							act=false;
						}					
					}
				}
				else if(!doubleTap){ IndicatorManager.ClearAllIndicator(); selectedTowerList=new List<UnitTower>{ tower }; }
			}
			
			// doubleTap skips the indicator update so batch callers can refresh once at the end.
			if(!doubleTap){
				if(selectedTowerList.Count>0){ IndicatorManager.SetRangeIndicator(selectedTowerList); }
				else{ IndicatorManager.ClearRangeIndicator(); }
			}
			return act;
		}
		
		
		public static void RefreshTowerSelection(){ if(instance.selectedTowerList.Count>0){ IndicatorManager.SetRangeIndicator(instance.selectedTowerList); }else{ IndicatorManager.ClearRangeIndicator(); } }
		
		public static void RemoveSelectedTower(UnitTower tower){ 
			if(instance.selectedTowerList.Contains(tower)){
				instance.selectedTowerList.Remove(tower);
				IndicatorManager.HideIndicator(tower.thisT.position);
				RefreshTowerSelection();
			}
		}
		
		public static void SelectAllSimilarTower(){
			List<UnitTower> towerList=BuildManager.GetAllTowerList();
			// Each tower is added with doubleTap set, so only towers matching the first selected
			// one join. If nothing was selected, the first tower in the list becomes that
			// reference.
			for(int i=0;i<towerList.Count;i++){ SelectTower(towerList[i], true, true); }
			RefreshTowerSelection();
		}
		
		
		//build pointes
		public static int GetBuildPointCount(){ return instance.buildPointList.Count; }
		/// <summary>
		/// Returns the live list, so changes made by callers affect the selection.
		/// </summary>
		public static List<Vector3> GetBuildPointList(){ return instance.buildPointList; }
		
		public static void SetBuildPoints(List<Vector3> newList){
			ClearBuildPoint();
			// The list reference is kept after clearing, and only its positions are shown.
			instance.buildPointList=newList;
			IndicatorManager.ShowIndicators(newList);
		}
		
		public static void ClearBuildPoint(){
			IndicatorManager.ClearAllIndicator();
			instance.buildPointList=new List<Vector3>();
		}
		
		
		//tower selection
		public static UnitTower GetSelectedTower(){ return instance.selectedTowerList.Count>0 ? instance.selectedTowerList[0] : null; }
		public static int GetSelectedTowerCount(){ return instance.selectedTowerList.Count; }
		public static List<UnitTower> GetSelectedTowerList(){ return instance.selectedTowerList; }
		public static void ClearSelectedTower(){ IndicatorManager.ClearAllIndicator(); instance.selectedTowerList=new List<UnitTower>(); IndicatorManager.ClearRangeIndicator(); }		
		public static bool IsTowerSelected(UnitTower tower){ return instance.selectedTowerList.Contains(tower); }
		
	}
}
