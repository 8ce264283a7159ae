/*
 * A flame effect attached to one creep. Each AddTower call starts a five-tick routine that, once
 * per second, damages every creep within 300 units using the tower damage captured at that moment.
 * towerCount tracks the active routines and drives the emission rate; when it reaches zero, the
 * creep's buff is removed and the object returns to the pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TDTK;

public class EleFlameDebuffEffect : MonoBehaviour{
	
	public ParticleSystem pSystem;
	
	[Space(10)]
	
	public UnitCreep tgtCreep;
	public int dmgType=2;
	
	public float range;
	
	Transform thisT;
	GameObject thisObj;
	
	public int towerCount;
	
	public void Awake(){
		thisT=transform;
		thisObj=gameObject;
		pSystem.emissionRate=70;
	}
	
	
	public void Init(UnitCreep creep){
		if(creep==null || creep.dead) return;
		tgtCreep=creep;
		transform.parent=creep.thisT;
		transform.localPosition=Vector3.zero;
	}
	public void AddTower(UnitTower tower){
		towerCount+=1;
		UpdateParticle();
		StartCoroutine(UpdateRoutine(tower));
	}
	public void UpdateParticle(){
		// Emission is 60 plus 15 per tower, capped at 350; e.g. three towers give 105.
		pSystem.emissionRate=Mathf.Min(350, 60+towerCount*15);
	}
	
	public void OnDisable(){
		tgtCreep=null;
		pSystem.emissionRate=70;
		pSystem.Clear();
	}
	
	IEnumerator UpdateRoutine(UnitTower tower){
		int count=0;
		float damage=tower.damage;
		while(count<5){
			yield return new WaitForSeconds(1);
			List<UnitCreep> tgtList=GameControl.GetUnitWithinRange<UnitCreep>(thisT.position, GameControl.CreepMask, 300, 0, false);
			for(int i=0; i<tgtList.Count; i++) tgtList[i].ApplyDamage(damage, dmgType, "Flame-effect (lvl ?)", tower);
			count+=1;
		}
		
		towerCount-=1;
		if(towerCount<=0){
			if(tgtCreep!=null) tgtCreep.RemoveFlameBuff();
			ObjectPoolManager.Unspawn(thisObj);
		}
		else UpdateParticle();
	}
	
	public void TargetKilled(){
		thisT.parent=null;
		tgtCreep=null;
	}

}
