using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace TDTK {
	/// <summary>
	/// Build state of a tower: being built, being sold, or neither.
	/// </summary>
	public enum _Construction{ None, Constructing, Deconstructing }
	
	/// <summary>
	/// Base of towers and creeps: hit points, damage taken with the element modifier, death and
	/// removal, and the target scan that towers run.
	/// </summary>
	public class Unit : MonoBehaviour {
		
		[HideInInspector] public Transform thisT;
		[HideInInspector] public GameObject thisObj;
		
		[HideInInspector] public bool isTower = false;
		[HideInInspector] public bool isCreep = false;
		
		[HideInInspector] public int instanceID;
		
		public string unitName = "";
		public Sprite iconSprite;
		
		//element id 0..6 (Composite, Water, Fire, Nature, Earth, Light, Darkness) of the damage dealt and of the armour
		public int damageType = 0;
		public int armorType = 0;
		
		public float defaultHP = 10;
		[HideInInspector] public float fullHP = 10;
		[HideInInspector] public float HP = 10;
		
		[HideInInspector] public bool dead = false;
		public bool isDead { get { return dead; } }
		
		public _TargetPriority targetPriority = _TargetPriority.Nearest;
		[HideInInspector] public Unit target;
		
		[HideInInspector] public _Construction construction = _Construction.None;
		[HideInInspector] public bool stunned = false;
		[HideInInspector] public bool turretOnCooldown = false;
		
		public Vector3 shootPointOffset = Vector3.zero;
		
		
		public virtual void Awake(){
			thisT = transform;
			thisObj = gameObject;
		}
		
		public virtual void Start(){ }
		
		public virtual void OnEnable(){ }
		public virtual void OnDisable(){ }
		
		public virtual void Update(){ }
		public virtual void FixedUpdate(){ }
		
		/// <summary>
		/// Readies a new or pooled unit: alive, full HP from defaultHP, no target.
		/// </summary>
		public void Init(){
			dead = false;
			fullHP = defaultHP;
			HP = fullHP;
			target = null;
			stunned = false;
			turretOnCooldown = false;
		}
		
		
		public virtual UnitTower GetUnitTower(){ return null; }
		public virtual UnitCreep GetUnitCreep(){ return null; }
		
		public virtual float GetDamage(){ return 0; }
		public virtual float GetCooldown(){ return 0; }
		public virtual float GetRange(){ return 0; }
		public virtual float GetAOERadius(){ return 0; }
		public virtual Transform GetShootObject(){ return null; }
		public virtual int GetLevel(){ return 1; }
		
		public virtual float GetDistFromDestination(){ return 0; }
		public virtual bool IsInvincible(){ return false; }
		
		public bool IsTower(){ return isTower; }
		
		public bool IsInConstruction(){ return construction != _Construction.None; }
		
		public Transform GetTargetT(){ return thisT; }
		
		
		/// <summary>
		/// Keeps a live creep in range as the target, choosing a new one by targetPriority whenever
		/// the current one is gone, dead or out of range. Ranges go to SpawnManager in design
		/// units (64.5 to a world unit); a tower's minRange keeps close creeps out.
		/// </summary>
		public IEnumerator ScanForTargetRoutine(){
			while(!dead){
				if(IsInConstruction() || stunned) target = null;
				else ScanForTarget();
				yield return null;
			}
		}
		
		void ScanForTarget(){
			float rangeMin = GetUnitTower().minRange;
			
			if(target != null && !target.dead && target.thisObj.activeInHierarchy){
				float dist = Vector3.Distance(thisT.position, target.thisT.position);
				if(dist <= GetRange() && dist >= rangeMin / 64.5f) return;
			}
			target = null;
			
			List<UnitCreep> creepList = SpawnManager.GetCreepWithinRange(thisT.position, GetRange() * 64.5f, rangeMin, false);
			
			Unit newTarget = null;
			float best = 0;
			for(int i = 0; i < creepList.Count; i++){
				UnitCreep creep = creepList[i];
				
				float value = 0;
				if(targetPriority == _TargetPriority.Nearest) value = -Vector3.Distance(thisT.position, creep.thisT.position);
				else if(targetPriority == _TargetPriority.Furthest) value = Vector3.Distance(thisT.position, creep.thisT.position);
				else if(targetPriority == _TargetPriority.Weakest) value = -creep.HP;
				else if(targetPriority == _TargetPriority.Toughest) value = creep.HP;
				else if(targetPriority == _TargetPriority.First) value = -creep.GetDistFromDestination();
				else if(targetPriority == _TargetPriority.Last) value = creep.GetDistFromDestination();
				else if(targetPriority == _TargetPriority.Random) value = Random.Range(0f, 1f);
				
				if(newTarget == null || value > best){ newTarget = creep; best = value; }
			}
			
			target = newTarget;
		}
		
		
		/// <summary>
		/// Takes damage scaled by the damage table (damage element against armour element), plus
		/// the incantation bonus on a creep. Nothing happens to a dead or invincible unit. A
		/// time-lapse creep rewinds once on going below a third of its HP; at zero HP a swarm creep
		/// splits into its two children, any other unit dies with the source tower as killer.
		/// </summary>
		public void ApplyDamage(float damage, int dmgType, string label, UnitTower srcTower){
			if(dead || IsInvincible()) return;
			
			UnitCreep creep = GetUnitCreep();
			
			damage *= DamageTable.GetModifier(dmgType, armorType);
			if(creep != null) damage += creep.GetIncantationDamageAddition(damage);
			
			HP -= damage;
			
			if(creep != null){
				creep.Hit();
				if(creep.timeLapse && HP < fullHP / 3f) creep.TimeLapse();
				
				if(HP <= 0 && creep.swarm && !creep.swarmChild){
					creep.Swarm();
					return;
				}
			}
			
			if(HP <= 0) Dead(srcTower);
		}
		
		public void RestoreHP(float value){
			HP = Mathf.Min(fullHP, HP + value);
		}
		
		/// <summary>
		/// Marks the unit dead. Returns false when it already was, so the callers' death handling
		/// runs only once.
		/// </summary>
		public virtual bool Dead(Unit killerUnit = null){
			if(dead) return false;
			dead = true;
			return true;
		}
		
		/// <summary>
		/// Removes the unit after the delay: a tower is destroyed, a creep goes back to the pool.
		/// </summary>
		public IEnumerator _Dead(float delay){
			yield return new WaitForSeconds(delay);
			
			if(isCreep) ObjectPoolManager.Unspawn(thisObj);
			else Destroy(thisObj);
		}
		
	}
}
