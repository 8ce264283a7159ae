using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Pools of reusable copies of prefabs (creeps, shots, effects). Spawn takes an unused copy,
/// making a pool or a copy when none is there; Unspawn deactivates it for the next Spawn. The
/// static API needs no instance in the scene: one is made on first use to run the timed
/// unspawns.
/// </summary>
public class ObjectPoolManager : MonoBehaviour {
	
	/// <summary>
	/// The copies of one prefab, split into those free to spawn and those in use.
	/// </summary>
	class Pool{
		public GameObject prefab;
		public List<GameObject> freeList=new List<GameObject>();
		public List<GameObject> usedList=new List<GameObject>();
	}
	
	private static ObjectPoolManager instance;
	
	private static List<Pool> poolList=new List<Pool>();
	
	//counts the spawns of each copy, so a timed unspawn only takes back the spawn it was set for
	private static Dictionary<GameObject, int> spawnCount=new Dictionary<GameObject, int>();
	
	
	/// <summary>
	/// Called as a scene starts. Pools made earlier in the same scene stay; pools and copies
	/// that an earlier scene's unloading destroyed are dropped.
	/// </summary>
	public static void Init(){
		for(int i=poolList.Count-1; i>=0; i--){
			Pool pool=poolList[i];
			if(pool.prefab==null){ poolList.RemoveAt(i); continue; }
			pool.freeList.RemoveAll(obj => obj==null);
			pool.usedList.RemoveAll(obj => obj==null);
		}
		
		List<GameObject> gone=new List<GameObject>();
		foreach(GameObject obj in spawnCount.Keys){ if(obj==null) gone.Add(obj); }
		for(int i=0; i<gone.Count; i++) spawnCount.Remove(gone[i]);
	}
	
	/// <summary>
	/// Makes sure the prefab's pool holds at least count copies, all inactive.
	/// </summary>
	public static void New(GameObject prefab, int count){
		Pool pool=GetPool(prefab);
		while(pool.freeList.Count+pool.usedList.Count<count){
			GameObject obj=(GameObject)Instantiate(prefab);
			obj.SetActive(false);
			pool.freeList.Add(obj);
		}
	}
	
	public static Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot){
		return Spawn(prefab.gameObject, pos, rot).transform;
	}
	
	/// <summary>
	/// Places an unused copy of the prefab at pos and activates it, even when the prefab itself
	/// is inactive. A duration above 0 unspawns it after that many seconds; -1 keeps it until
	/// Unspawn.
	/// </summary>
	public static GameObject Spawn(GameObject prefab, Vector3 pos, Quaternion rot, float duration=-1){
		Pool pool=GetPool(prefab);
		
		pool.freeList.RemoveAll(obj => obj==null);
		
		GameObject spawned;
		if(pool.freeList.Count>0){
			spawned=pool.freeList[0];
			pool.freeList.RemoveAt(0);
		}
		else spawned=(GameObject)Instantiate(prefab, pos, rot);
		pool.usedList.Add(spawned);
		
		Transform objT=spawned.transform;
		objT.parent=null;
		objT.position=pos;
		objT.rotation=rot;
		spawned.SetActive(true);
		
		int count=0;
		spawnCount.TryGetValue(spawned, out count);
		spawnCount[spawned]=count+1;
		
		if(duration>0) GetInstance().StartCoroutine(UnspawnRoutine(spawned, count+1, duration));
		
		return spawned;
	}
	
	static IEnumerator UnspawnRoutine(GameObject obj, int count, float duration){
		yield return new WaitForSeconds(duration);
		if(obj!=null && spawnCount[obj]==count) Unspawn(obj);
	}
	
	public static void Unspawn(Transform objT){ Unspawn(objT.gameObject); }
	/// <summary>
	/// Deactivates the copy (and with it anything parented to it) and frees it for the next
	/// Spawn.
	/// </summary>
	public static void Unspawn(GameObject obj){
		for(int i=0; i<poolList.Count; i++){
			if(poolList[i].usedList.Remove(obj)){
				poolList[i].freeList.Add(obj);
				break;
			}
		}
		obj.SetActive(false);
	}
	
	
	static Pool GetPool(GameObject prefab){
		for(int i=0; i<poolList.Count; i++){
			if(poolList[i].prefab==prefab) return poolList[i];
		}
		Pool pool=new Pool();
		pool.prefab=prefab;
		poolList.Add(pool);
		return pool;
	}
	
	static ObjectPoolManager GetInstance(){
		if(instance==null){
			GameObject obj=new GameObject();
			obj.name="ObjectPoolManager";
			instance=obj.AddComponent<ObjectPoolManager>();
		}
		return instance;
	}
	
}
