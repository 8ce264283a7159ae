using UnityEngine;
using System.Collections.Generic;
using System.Linq;

using EleTD;

namespace TDTK {
	/// <summary>
	/// Towers: the grid of build tiles on the build platforms, the towers the player can build,
	/// building them on the selected tiles, and the register of towers in play.
	/// </summary>
	public class BuildManager : MonoBehaviour {
		public delegate void NewTowerHandler(UnitTower tower);
		public static event NewTowerHandler onNewTowerE;
		
		public float gridSize=1.5f;
		public List<PlatformTD> buildPlatforms=new List<PlatformTD>();
		
		private List<UnitTower> towerDB;
		private List<UnitTower> buildableList;
		
		private UnitTower[] sampleTowerList;
		private int sampleTowerID=-1;
		
		private List<UnitTower> towerList=new List<UnitTower>();
		private int towerCount=0;
		
		private static BuildManager instance;
		
		public void Init(){
			instance=this;
		}
		
		void OnEnable(){ UnitTower.onConstructionCompleteE+=OnConstructionComplete; }
		void OnDisable(){ UnitTower.onConstructionCompleteE-=OnConstructionComplete; }
		
		/// <summary>
		/// A finished build, upgrade or element infusion may bring a new damage type into play.
		/// </summary>
		void OnConstructionComplete(UnitTower tower){
			GameControl.SetTypes(tower.type);
		}
		
		
		/// <summary>
		/// The prefabs are made on first use, after the scene has woken, since their stats take
		/// the tower sounds from the AudioManager.
		/// </summary>
		List<UnitTower> GetTowerDB(){
			if(towerDB==null) towerDB=TowerDB.Load();
			return towerDB;
		}
		
		public static UnitTower GetTowerPrefab(int index){ return instance.GetTowerDB()[index]; }
		
		/// <summary>
		/// The nine towers the player builds, in the order of their hotkeys A C L D W F N E P.
		/// </summary>
		public static List<UnitTower> GetTowerList(){ return instance._GetTowerList(); }
		public List<UnitTower> _GetTowerList(){
			if(buildableList==null){
				_TowerType[] order=new _TowerType[]{ _TowerType.Arrow, _TowerType.Cannon, _TowerType.Light, _TowerType.Darkness,
					_TowerType.Water, _TowerType.Fire, _TowerType.Nature, _TowerType.Earth, _TowerType.Periodic };
				buildableList=new List<UnitTower>();
				for(int i=0; i<order.Length; i++) buildableList.Add(GetTowerDB().First(x => x.type==order[i]));
			}
			return buildableList;
		}
		
		
		/// <summary>
		/// A live copy of buildable tower ID for preview and cost; it waits out of sight and is
		/// never registered as a tower.
		/// </summary>
		public static UnitTower GetSampleTower(int ID){ return instance._GetSampleTower(ID); }
		public UnitTower _GetSampleTower(int ID){
			if(sampleTowerList==null) sampleTowerList=new UnitTower[_GetTowerList().Count];
			
			if(sampleTowerList[ID]==null){
				UnitTower prefab=_GetTowerList()[ID];
				GameObject obj=(GameObject)Instantiate(prefab.gameObject, Vector3.zero, Quaternion.Euler(0, 45, 0));
				sampleTowerList[ID]=obj.GetComponent<UnitTower>();
				sampleTowerList[ID].SetAsSampleTower(prefab);
				sampleTowerList[ID].Hide();
			}
			return sampleTowerList[ID];
		}
		
		/// <summary>
		/// Shows the sample of tower ID standing on the first selected build point.
		/// </summary>
		public static void ShowSampleTower(int ID){ instance._ShowSampleTower(ID); }
		public void _ShowSampleTower(int ID){
			_ClearSampleTower();
			
			List<Vector3> pointList=SelectionControl.GetBuildPointList();
			if(pointList.Count==0) return;
			
			UnitTower tower=_GetSampleTower(ID);
			tower.thisT.position=pointList[0];
			tower.Show();
			sampleTowerID=ID;
		}
		
		public static void ClearSampleTower(){ instance._ClearSampleTower(); }
		public void _ClearSampleTower(){
			if(sampleTowerID<0) return;
			
			UnitTower tower=sampleTowerList[sampleTowerID];
			tower.Hide();
			tower.SetAsSampleTower(tower);
			sampleTowerID=-1;
		}
		
		
		/// <summary>
		/// Builds tower ID on every selected build point, paying its cost for each. Returns "" when
		/// built, or the reason it was not.
		/// </summary>
		public static string BuildTower(int ID){ return instance._BuildTower(ID); }
		public string _BuildTower(int ID){
			List<Vector3> pointList=SelectionControl.GetBuildPointList();
			if(pointList.Count==0) return "Select a build point first";
			
			UnitTower prefab=_GetTowerList()[ID];
			int cost=prefab.GetCost()[0]*pointList.Count;
			if(cost>ResourceManager.GetResourceValue(0)) return "Not enough gold";
			
			ResourceManager.GainResource(new List<int>{ -cost });
			
			for(int i=0; i<pointList.Count; i++){
				GameObject obj=(GameObject)Instantiate(prefab.gameObject, pointList[i], Quaternion.Euler(0, 45, 0));
				UnitTower tower=obj.GetComponent<UnitTower>();
				
				towerCount+=1;
				tower.InitTower(towerCount);
				EleTowerSetup.GetTowerStats(tower);
				tower.Build();
				
				if(onNewTowerE!=null) onNewTowerE(tower);
			}
			
			GameControl.SetTowerMaxCount();
			SelectionControl.ClearBuildPoint();
			
			return "";
		}
		
		
		/// <summary>
		/// A tower standing in the scene from the start joins as if built.
		/// </summary>
		public static void PreBuildTower(UnitTower tower){
			instance.towerCount+=1;
			tower.InitTower(instance.towerCount);
			EleTowerSetup.GetTowerStats(tower);
		}
		
		/// <summary>
		/// A tower from a saved game joins built, under its saved instance ID, so its clones can
		/// find it again.
		/// </summary>
		public static void PlaceTower_EleSave(UnitTower tower, int instanceID){
			tower.InitTower(instanceID);
			EleTowerSetup.GetTowerStats(tower);
			
			instance.towerCount=Mathf.Max(instance.towerCount, instanceID);
			GameControl.SetTowerMaxCount();
			GameControl.SetTypes(tower.type);
		}
		
		public static void AddTower(UnitTower tower){
			if(!instance.towerList.Contains(tower)) instance.towerList.Add(tower);
			instance.UpdateActiveTowerCount();
		}
		
		public static void RemoveTower(UnitTower tower){
			instance.towerList.Remove(tower);
			instance.UpdateActiveTowerCount();
		}
		
		/// <summary>
		/// Clones are the Trickery tower's, not the player's, so they are not counted.
		/// </summary>
		void UpdateActiveTowerCount(){
			GameControl.ActiveTowerCount=towerList.Count(x => !x.isClone);
		}
		
		public static List<UnitTower> GetAllTowerList(){ return instance.towerList; }
		
		/// <summary>
		/// Towers within range of pos. range and rangeMin are in design units, 64.5 to a world unit,
		/// as tower data gives them.
		/// </summary>
		public static List<UnitTower> GetTowerWithinRange(Vector3 pos, float range, float rangeMin){
			float rangeW=range/64.5f;
			float rangeMinW=rangeMin/64.5f;
			
			List<UnitTower> list=new List<UnitTower>();
			for(int i=0; i<instance.towerList.Count; i++){
				float dist=Vector3.Distance(pos, instance.towerList[i].thisT.position);
				if(dist<=rangeW && dist>=rangeMinW) list.Add(instance.towerList[i]);
			}
			return list;
		}
		
		
		// Build tiles. A build platform is a box of unit size, sized, placed and turned by its
		// transform. Its top face is cut into squares of gridSize along the platform's own axes,
		// starting from one corner; a point maps to the centre of the square it falls in, so one
		// square always gives the very same position.
		
		public static float GetGridSize(){ return instance.gridSize; }
		
		public static Vector3 GetTilePos(Transform platform, Vector3 hitPoint){ return instance._GetTilePos(platform, hitPoint); }
		public Vector3 _GetTilePos(Transform platform, Vector3 hitPoint){
			Vector3 origin, axisX, axisZ;	int countX, countZ;
			GetGrid(platform, out origin, out axisX, out axisZ, out countX, out countZ);
			
			Vector3 offset=hitPoint-origin;
			float u=offset.x*axisX.x+offset.y*axisX.y+offset.z*axisX.z;
			float v=offset.x*axisZ.x+offset.y*axisZ.y+offset.z*axisZ.z;
			
			int x=Mathf.Clamp((int)Mathf.Floor(u/gridSize), 0, countX-1);
			int z=Mathf.Clamp((int)Mathf.Floor(v/gridSize), 0, countZ-1);
			return GetTile(origin, axisX, axisZ, x, z);
		}
		
		/// <summary>
		/// The free tile nearest to pos on any build platform; a tile is taken when anything but a
		/// platform stands on it. With no free tile the answer lies far above the map (y above
		/// 100).
		/// </summary>
		public static Vector3 GetNearestBuildPoint(Vector3 pos){ return instance._GetNearestBuildPoint(pos); }
		public Vector3 _GetNearestBuildPoint(Vector3 pos){
			LayerMask maskPlatform=1<<LayerManager.LayerPlatform();
			
			Vector3 nearest=new Vector3(0, 9999, 0);
			float nearestDist=Mathf.Infinity;
			
			for(int i=0; i<buildPlatforms.Count; i++){
				Vector3 origin, axisX, axisZ;	int countX, countZ;
				GetGrid(buildPlatforms[i].transform, out origin, out axisX, out axisZ, out countX, out countZ);
				
				for(int x=0; x<countX; x++){
					for(int z=0; z<countZ; z++){
						Vector3 tile=GetTile(origin, axisX, axisZ, x, z);
						float dist=Vector3.Distance(pos, tile);
						if(dist>=nearestDist) continue;
						
						if(Physics.OverlapSphere(tile, gridSize/2f*0.9f, ~maskPlatform).Length>0) continue;
						
						nearest=tile;
						nearestDist=dist;
					}
				}
			}
			
			return nearest;
		}
		
		/// <summary>
		/// The corner the tiles start from, the platform's axes as unit vectors, and how many whole
		/// tiles fit along each (with a hair of slack for rounding).
		/// </summary>
		void GetGrid(Transform platform, out Vector3 origin, out Vector3 axisX, out Vector3 axisZ, out int countX, out int countZ){
			origin=platform.TransformPoint(new Vector3(-0.5f, 0.5f, -0.5f));
			Vector3 cornerX=platform.TransformPoint(new Vector3(0.5f, 0.5f, -0.5f));
			Vector3 cornerZ=platform.TransformPoint(new Vector3(-0.5f, 0.5f, 0.5f));
			
			float lengthX=Vector3.Distance(origin, cornerX);
			float lengthZ=Vector3.Distance(origin, cornerZ);
			axisX=(cornerX-origin)/lengthX;
			axisZ=(cornerZ-origin)/lengthZ;
			
			countX=Mathf.Max(1, (int)(lengthX/gridSize+0.01f));
			countZ=Mathf.Max(1, (int)(lengthZ/gridSize+0.01f));
		}
		
		Vector3 GetTile(Vector3 origin, Vector3 axisX, Vector3 axisZ, int x, int z){
			return origin+axisX*((x+0.5f)*gridSize)+axisZ*((z+0.5f)*gridSize);
		}
	}
}
