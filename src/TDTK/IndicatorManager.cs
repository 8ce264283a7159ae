/*
 * Pools scene objects that mark tiles and tower ranges, and offers static calls to place them.
 * Awake stores the single instance that every static method goes through, so calls made before
 * Awake, or with no manager in the scene, have no target. Start builds pools of 20 tile markers
 * and 20 range rings plus one hover cursor, each parented to this object and left inactive. A
 * marker counts as free while it is inactive. Range rings are reused by index, one per tower in
 * the list being shown.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TDTK {
	public class IndicatorManager : MonoBehaviour {

		private static IndicatorManager instance;
		
		public GameObject indicatorCursor;
		public GameObject selectIndicator;
		
		public Transform rangeIndicator;

		[HideInInspector] public List<GameObject> selectIndicatorList=new List<GameObject>();
		[HideInInspector] public List<Transform> rangeIndicatorList=new List<Transform>();
		
		public Vector3 rangeIndOffset;
		
		public void Awake(){ instance=this; }
		
		public void Start(){
			float gridSize=BuildManager.GetGridSize();
			if(selectIndicator!=null){
				for(int i=0; i<20; i++){
					GameObject obj=(GameObject)Instantiate(selectIndicator);
					obj.transform.localScale=new Vector3(gridSize, 1, gridSize);
					obj.transform.rotation=Quaternion.Euler(0, 45, 0);
					obj.transform.parent=transform;
					obj.SetActive(false);
					obj.name="TileIndicator_BuildPoint";
					selectIndicatorList.Add(obj);
				}
				
				// The prefab reference is replaced by its clone, so later code moves the scene
				// copy; this only happens when selectIndicator is set.
				indicatorCursor=(GameObject)Instantiate(indicatorCursor);
				indicatorCursor.transform.localScale=new Vector3(gridSize, 1, gridSize)*0.8f;
				indicatorCursor.transform.rotation=Quaternion.Euler(0, 45, 0);
				indicatorCursor.transform.parent=transform;
				indicatorCursor.SetActive(false);
				indicatorCursor.name="TileIndicator_Cursor";
			}
			
			if(rangeIndicator!=null){
				// The template itself is cloned and kept inactive; the pool and any later growth
				// copy from this clone.
				rangeIndicator=(Transform)Instantiate(rangeIndicator);
				rangeIndicator.transform.parent=transform;
				rangeIndicator.name="RangeIndicator";
				rangeIndicator.gameObject.SetActive(false);
				
				for(int i=0; i<20; i++){
					Transform obj=(Transform)Instantiate(rangeIndicator);
					obj.parent=transform;
					obj.gameObject.SetActive(false);
					obj.name="RangeIndicator";
					rangeIndicatorList.Add(obj);
				}
			}
			
			// Negates the camera's one-unit forward step and scales it by 50, so with unit camera
			// scale each ring sits 50 units back toward the camera from its tower.
			rangeIndOffset=-(Camera.main.transform.TransformPoint(new Vector3(0, 0, 1))-Camera.main.transform.position) * 50f;
		}
		
		
		public GameObject GetUnsedSelectIndicator(){
			// Reuses the first inactive marker; only when all are active does it grow the pool by
			// one.
			for(int i=0; i<selectIndicatorList.Count; i++){ if(!selectIndicatorList[i].activeInHierarchy) return selectIndicatorList[i]; }
			
			float gridSize=BuildManager.GetGridSize();
			GameObject obj=(GameObject)Instantiate(selectIndicator);
			obj.transform.localScale=new Vector3(gridSize, 1, gridSize);
			obj.transform.parent=transform;
			obj.transform.rotation=Quaternion.Euler(0, 45, 0);
			obj.SetActive(false);
			obj.name="TileIndicator_BuildPoint";
			selectIndicatorList.Add(obj);
			return obj;
		}
		
		public GameObject GetIndicatorInPos(Vector3 pos){
			for(int i=0; i<selectIndicatorList.Count; i++){
				if(selectIndicatorList[i].activeInHierarchy){
					// Unity's Vector3 equality allows a tiny tolerance, so the position must match
					// the one given to _ShowIndicator almost exactly.
					if(selectIndicatorList[i].transform.position==pos) return selectIndicatorList[i];
				}
			}
			return null;
		}
		
		
		
		public static void ShowIndicators(List<Vector3> posList){ for(int i=0; i<posList.Count; i++) instance._ShowIndicator(posList[i]); }
		public static void ShowIndicator(Vector3 pos){ instance._ShowIndicator(pos); }
		public void _ShowIndicator(Vector3 pos){ GameObject obj=GetUnsedSelectIndicator(); obj.transform.position=pos; obj.SetActive(true); }
		
		public static void HideIndicator(Vector3 pos){ instance._HideIndicator(pos); }
		public void _HideIndicator(Vector3 pos){ GameObject obj=GetIndicatorInPos(pos); if(obj!=null) obj.SetActive(false); }
		
		public static void ClearAllIndicator(){ instance._ClearAllIndicator(); }
		public void _ClearAllIndicator(){ for(int i=0; i<selectIndicatorList.Count; i++) selectIndicatorList[i].SetActive(false); }
		
		
		// indicator cursor
		
		public void SetIndicator(Vector3 pointer){
			// Bit mask with only the platform layer set, e.g. layer 8 gives 256.
			LayerMask platformLayer=1 << LayerManager.LayerPlatform();
			
			Camera cam=Camera.main;
			if(cam!=null){
				Ray ray =cam.ScreenPointToRay(pointer);
				RaycastHit hit;
				
				if(Physics.Raycast(ray, out hit, Mathf.Infinity, platformLayer)){
					// Snaps the hit point to its tile on the hit platform before placing the
					// cursor.
					Vector3 tpos=BuildManager.GetTilePos(hit.transform, hit.point);
					indicatorCursor.transform.position=tpos;
					indicatorCursor.SetActive(true);
				}
				else{ indicatorCursor.SetActive(false); }
			}
			else{ indicatorCursor.SetActive(false); }
		}
		
		
		
		// range indicator
		
		public static void SetRangeIndicator(List<UnitTower> towerList){ instance._SetRangeIndicator(towerList); }
		public void _SetRangeIndicator(List<UnitTower> towerList){
			ClearRangeIndicator();
			
			// An empty list leaves all rings hidden.
			if(towerList.Count==0) return;
			
			// Every ring uses the first tower's range.
			ShowRangeIndicator(towerList, towerList[0].GetRange());
		}
		
		public static void ClearRangeIndicator(){
			for(int i=0; i<instance.rangeIndicatorList.Count; i++) instance.rangeIndicatorList[i].gameObject.SetActive(false);
		}
		
		
		public static void PreviewRangeIndicator(UnitTower previewTower){ instance._PreviewRangeIndicator(previewTower); }
		public void _PreviewRangeIndicator(UnitTower previewTower){
			ClearRangeIndicator();
			// Shows the preview tower's range around each currently selected tower.
			ShowRangeIndicator(SelectionControl.GetSelectedTowerList(), previewTower.GetRange());
		}
		
		private void ShowRangeIndicator(List<UnitTower> towerList, float range){
			for(int i=0; i<towerList.Count; i++){
				// The rings grow with the selection, so a 21st tower gets a 21st ring.
				if(i>=rangeIndicatorList.Count){ Transform obj=(Transform)Instantiate(rangeIndicator); obj.parent=transform; obj.name="RangeIndicator"; rangeIndicatorList.Add(obj); }
				// A null entry skips its ring, which stays hidden after the clear.
				if(towerList[i]==null) continue;
				rangeIndicatorList[i].position = towerList[i].thisT.position+rangeIndOffset;
				// Scale is the diameter, so range 3 gives a 6 by 6 ring.
				rangeIndicatorList[i].localScale=new Vector3(range*2, 1, range*2);
				rangeIndicatorList[i].gameObject.SetActive(true);
			}
		}
		
	}

}
