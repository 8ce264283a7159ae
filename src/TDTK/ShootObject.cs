using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EleTD;

namespace TDTK {
	/// <summary>
	/// A tower's shot. It flies from the tower to its target at speed; on arrival it shows its hit
	/// effect, calls the tower back, puts on the debuffs of the tower's type and deals the
	/// tower's damage through its DamageMethod: to the target, or with splash to every creep in
	/// the radius from AoeRadiusMethod. Ice and Root shots sweep a line instead, a WindStorm shot
	/// becomes a tornado, and Water and Electricity shots bounce on to nearby creeps. Earth,
	/// Gunpowder, Flooding and Quake hits set off their tower's area damage.
	/// </summary>
	public class ShootObject : MonoBehaviour {
		
		public _ShootObjectType type=_ShootObjectType.Projectile;
		
		//world units per second
		public float speed=46.5f;
		
		public GameObject hitEffect;
		
		[HideInInspector] public float tidalAOEReduction=0;
		
		//how many times the shot has bounced on to another creep, 0 for the first hit
		[HideInInspector] public int chainShootCount=0;
		
		private AttackInstance attInstance;
		private UnitTower srcTower;
		private Unit target;
		private Vector3 targetPos;
		private Vector3 startPos;
		private System.Action callback;
		
		private bool shot=false;
		//creeps this shot has already hit, which it neither hits again nor bounces back to
		private List<UnitCreep> hitList=new List<UnitCreep>();
		
		Transform thisT;
		GameObject thisObj;
		
		void Awake(){
			thisT=transform;
			thisObj=gameObject;
			thisObj.layer=LayerManager.LayerShootObject();
		}
		
		public void SetTidalAOEReduction(float value){ tidalAOEReduction=value; }
		
		public Vector3 GetPosition(){ return thisT.position; }
		public Vector3 GetStartPosition(){ return startPos; }
		
		
		/// <summary>
		/// Sets off from where the shot was spawned. A line shot heads for the end of the tower's
		/// range in the target's direction.
		/// </summary>
		public void Shoot(AttackInstance attInst, Transform srcT, System.Action callBack){
			attInstance=attInst;
			srcTower=attInst.srcTower;
			target=attInst.tgtUnit;
			callback=callBack;
			
			startPos=thisT.position;
			targetPos=target.GetTargetT().position;
			chainShootCount=0;
			hitList=new List<UnitCreep>();
			
			if(IsLine()){
				Vector3 dir=(targetPos-srcT.position).normalized;
				targetPos=srcT.position+dir*srcTower.GetRange();
			}
			
			shot=true;
		}
		
		bool IsLine(){ return type==_ShootObjectType.Ice || type==_ShootObjectType.Root; }
		
		void Update(){
			if(!shot) return;
			
			// Follows the target while it lives; once it is gone the shot goes on to where it
			// last was.
			if(!IsLine() && IsAlive(target)) targetPos=target.GetTargetT().position;
			
			float step=speed*Time.deltaTime;
			bool arrived=Vector3.Distance(thisT.position, targetPos)<=step;
			if(arrived) thisT.position=targetPos;
			else thisT.position+=(targetPos-thisT.position).normalized*step;
			
			if(IsLine()) LineHit(arrived);
			else if(arrived) Hit();
		}
		
		static bool IsAlive(Unit unit){
			return unit!=null && !unit.dead && unit.thisObj.activeInHierarchy;
		}
		
		
		void Hit(){
			if(hitEffect!=null) ObjectPoolManager.Spawn(hitEffect, thisT.position, Quaternion.identity, 1.5f);
			
			callback();
			
			if(type==_ShootObjectType.WindStorm){
				shot=false;
				StartCoroutine(WindStormRoutine());
				return;
			}
			
			UnitCreep primary=IsAlive(target) ? target.GetUnitCreep() : null;
			
			float radius=0;
			if(srcTower.aoeRadius>0) radius=srcTower.AoeRadiusMethod(srcTower.aoeRadius, new HitShoot{ AttackInstance=attInstance, Shoot=this });
			
			List<UnitCreep> tgtList=new List<UnitCreep>();
			if(radius>0) tgtList=GameControl.GetUnitWithinRange<UnitCreep>(thisT.position, GameControl.CreepMask, radius);
			else if(primary!=null) tgtList.Add(primary);
			
			// Effects that the tower's text puts on the target alone.
			if(primary!=null){
				if(srcTower.type==_TowerType.Fire) primary.FireTowerHit(srcTower);
				else if(srcTower.type==_TowerType.Flame) primary.FlameTowerDebuff(srcTower);
				else if(srcTower.type==_TowerType.Geyser) primary.ApplyGeyserBuff(srcTower);
			}
			
			// Jinx curses every creep within its ability range of the hit.
			if(srcTower.type==_TowerType.Jinx){
				List<UnitCreep> cursedList=GameControl.GetUnitWithinRange<UnitCreep>(thisT.position, GameControl.CreepMask, srcTower.abilityRange);
				for(int i=0; i<cursedList.Count; i++) cursedList[i].ApplyJinxDebuff(srcTower);
			}
			
			for(int i=0; i<tgtList.Count; i++){
				if(tgtList[i].dead || hitList.Contains(tgtList[i])) continue;
				HitCreep(tgtList[i]);
			}
			
			// While its ability is up, Runic's attacks also hit every creep in a small area
			// around the target for its ability damage.
			if(srcTower.type==_TowerType.Runic && !srcTower.IsRunicOnCD()){
				List<UnitCreep> runicList=GameControl.GetUnitWithinRange<UnitCreep>(thisT.position, GameControl.CreepMask, srcTower.abilityRange);
				for(int i=0; i<runicList.Count; i++) runicList[i].ApplyDamage(srcTower.abilityDamage, srcTower.damageType, srcTower.unitName, srcTower);
			}
			
			// Earth's aftershock hits the same area half a second later for its ability share (half)
			// of the damage. Gunpowder's shot bursts into four bombs, one to each diagonal of the hit
			// at its ability range, each dealing the damage around it. Flooding leaves a flood that
			// deals its ability damage each second for 4 seconds. Half of Quake's attacks deal its
			// ability damage to every creep in the tower's range.
			if(srcTower.type==_TowerType.Earth) srcTower.StartCoroutine(AreaDamageRoutine(srcTower, thisT.position, EleShootObjectManager.GetEarthSplashEffect(), 0.5f, 1, GetDamage(null)*srcTower.abilityEffectMultiplier));
			else if(srcTower.type==_TowerType.Gunpowder){
				for(int n=0; n<4; n++){
					Vector3 bombPos=thisT.position+new Vector3(n<2 ? 1 : -1, 0, n%2==0 ? 1 : -1).normalized*srcTower.abilityRange/64.5f;
					srcTower.StartCoroutine(AreaDamageRoutine(srcTower, bombPos, EleShootObjectManager.GetEarthSplashEffect(), 0, 1, GetDamage(null)));
				}
			}
			else if(srcTower.type==_TowerType.Flooding) srcTower.StartCoroutine(AreaDamageRoutine(srcTower, thisT.position, EleTowerEffect.GetEffFlooding(), 1, 4, srcTower.abilityDamage));
			else if(srcTower.type==_TowerType.Quake && Random.Range(0f, 1f)<=0.5f) srcTower.StartCoroutine(AreaDamageRoutine(srcTower, srcTower.thisT.position, EleTowerEffect.GetEffQuake(), 0, 1, srcTower.abilityDamage));
			else if(srcTower.type==_TowerType.Obliteration) ObjectPoolManager.Spawn(EleTowerEffect.GetEffObliteration(), thisT.position, Quaternion.identity, 1.5f);
			
			if(Bounce()) return;
			
			Finish();
		}
		
		/// <summary>
		/// Puts on the debuff of the tower's type that lands on every creep hit, then deals the
		/// damage.
		/// </summary>
		void HitCreep(UnitCreep creep){
			hitList.Add(creep);
			
			if(srcTower.type==_TowerType.FlameThrower) creep.ApplyFlameThrowerBuff(srcTower);
			else if(srcTower.type==_TowerType.Muck) creep.ApplyMuckBuff(srcTower);
			else if(srcTower.type==_TowerType.Corrosion) creep.ApplyCorrosionBuff(srcTower);
			else if(srcTower.type==_TowerType.Roots) creep.ApplyRootBuff(srcTower);
			
			creep.ApplyDamage(GetDamage(creep), srcTower.damageType, srcTower.unitName, srcTower);
		}
		
		float GetDamage(Unit tgtUnit){
			float damage=EleTowerMechanicManager.GetDamage(new Attack{ SourceTower=srcTower, SourceUnit=attInstance.srcUnit, 
				TargetUnit=tgtUnit, Shoot=this, AttackCount=attInstance.GetAttackCount() });
			
			// Water's bounce deals the tower's ability share (25%) of its damage.
			if(chainShootCount>0 && srcTower.type==_TowerType.Water) damage*=srcTower.abilityEffectMultiplier;
			
			return damage;
		}
		
		/// <summary>
		/// Water bounces once, Electricity for as long as its weakening bolt still deals damage;
		/// each bounce goes to the nearest creep within the tower's ability range that this shot
		/// has not hit yet.
		/// </summary>
		bool Bounce(){
			if(srcTower.type==_TowerType.Water){ if(chainShootCount>=1) return false; }
			else if(srcTower.type!=_TowerType.Electricity) return false;
			
			List<UnitCreep> creepList=GameControl.GetUnitWithinRange<UnitCreep>(thisT.position, GameControl.CreepMask, srcTower.abilityRange);
			UnitCreep next=null;
			float nearest=0;
			for(int i=0; i<creepList.Count; i++){
				if(hitList.Contains(creepList[i])) continue;
				float dist=Vector3.Distance(thisT.position, creepList[i].thisT.position);
				if(next==null || dist<nearest){ next=creepList[i]; nearest=dist; }
			}
			if(next==null) return false;
			
			chainShootCount+=1;
			if(GetDamage(next)<=0) return false;
			
			target=next;
			targetPos=next.GetTargetT().position;
			return true;
		}
		
		/// <summary>
		/// A line shot hits each creep once as it passes within reach. Root reaches its tower's
		/// ability range; the Ice wave widens as it goes, from 300 to 900 like its frost (EleIceSO).
		/// </summary>
		void LineHit(bool end){
			float radius=srcTower.abilityRange;
			if(type==_ShootObjectType.Ice){
				float progress=Vector3.Distance(startPos, thisT.position)/Vector3.Distance(startPos, targetPos);
				radius=Mathf.Lerp(300, 900, progress);
			}
			
			List<UnitCreep> creepList=GameControl.GetUnitWithinRange<UnitCreep>(thisT.position, GameControl.CreepMask, radius);
			for(int i=0; i<creepList.Count; i++){
				if(creepList[i].dead || hitList.Contains(creepList[i])) continue;
				HitCreep(creepList[i]);
			}
			
			if(end){
				if(hitEffect!=null) ObjectPoolManager.Spawn(hitEffect, thisT.position, Quaternion.identity, 1.5f);
				callback();
				Finish();
			}
		}
		
		/// <summary>
		/// The tornado stays 5 seconds; each second it slows every creep in its splash radius for
		/// the next second and deals them the tower's ability damage.
		/// </summary>
		IEnumerator WindStormRoutine(){
			for(int n=0; n<5; n++){
				float radius=srcTower.AoeRadiusMethod(srcTower.aoeRadius, new HitShoot{ AttackInstance=attInstance, Shoot=this });
				List<UnitCreep> creepList=GameControl.GetUnitWithinRange<UnitCreep>(thisT.position, GameControl.CreepMask, radius);
				for(int i=0; i<creepList.Count; i++){
					creepList[i].ApplyWindStormBuff(srcTower);
					creepList[i].ApplyDamage(srcTower.abilityDamage, srcTower.damageType, srcTower.unitName, srcTower);
				}
				yield return new WaitForSeconds(1);
			}
			Finish();
		}
		
		/// <summary>
		/// count times, after each interval: shows the effect at pos and deals the damage to every
		/// creep within the tower's ability range of it. It runs on the tower, as the shot is gone
		/// by then.
		/// </summary>
		static IEnumerator AreaDamageRoutine(UnitTower tower, Vector3 pos, GameObject effect, float interval, int count, float damage){
			for(int n=0; n<count; n++){
				yield return new WaitForSeconds(interval);
				ObjectPoolManager.Spawn(effect, pos, Quaternion.identity, 1.5f);
				AudioManager.PlaySound(tower.AbilitySound);
				List<UnitCreep> creepList=GameControl.GetUnitWithinRange<UnitCreep>(pos, GameControl.CreepMask, tower.abilityRange);
				for(int i=0; i<creepList.Count; i++) creepList[i].ApplyDamage(damage, tower.damageType, tower.unitName, tower);
			}
		}
		
		void Finish(){
			shot=false;
			ObjectPoolManager.Unspawn(thisObj);
		}
		
	}
}
