using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using TDTK;
using Assets.TowerDefinitions;

namespace EleTD
{
	/// <summary>
	/// The pulses of the support and area towers. A tower's AbilitySupportRoutine calls its
	/// Process method every few seconds with the tower, its position and its ability range in
	/// design units (64.5 to a world unit). ProcessKill runs as a tower kills a creep.
	/// </summary>
	public static class EleTowerMechanicManager
	{
		/// <summary>
		/// Buffs one more buffable tower in range that has no blacksmith buff yet, the one
		/// GetBuffTarget ranks first. Every 15 s with 60 s buffs, that is up to 4 at once.
		/// </summary>
		public static void ProcessBlackSmithTarget(UnitTower tower, Vector3 pos, float range)
		{
			UnitTower target = TowerUtility.GetBuffTarget(GetBuffableTowers(tower, pos, range).Where(x => x.blacksmithBuff <= 0).ToList());
			if (target != null) target.ApplyBlackSmithBuff(tower);
		}
		
		/// <summary>
		/// As the blacksmith, with the attack-rate buff of the well.
		/// </summary>
		public static void ProcessWellTarget(UnitTower tower, Vector3 pos, float range)
		{
			UnitTower target = TowerUtility.GetBuffTarget(GetBuffableTowers(tower, pos, range).Where(x => x.wellBuff <= 0).ToList());
			if (target != null) target.ApplyWellBuff(tower);
		}
		
		static List<UnitTower> GetBuffableTowers(UnitTower tower, Vector3 pos, float range)
		{
			return GameControl.GetUnitWithinRange<UnitTower>(pos, GameControl.TowerMask, range)
				.Where(x => x != tower && TowerUtility.IsBuffAble(x)).ToList();
		}
		
		/// <summary>
		/// Bites each creep in range that is not already bitten, taking away part of its HP for
		/// 15 s.
		/// </summary>
		public static void ProcessPolarTarget(UnitTower tower, Vector3 pos, float range)
		{
			List<UnitCreep> creeps = GameControl.GetUnitWithinRange<UnitCreep>(pos, GameControl.CreepMask, range);
			for (int i = 0; i < creeps.Count; i++)
			{
				if (creeps[i].polarBuff <= 0) creeps[i].ApplyPolarBuff(tower);
			}
		}
		
		/// <summary>
		/// Every creep in range takes increased damage for the next 15 s.
		/// </summary>
		public static void ProcessIncantationTarget(UnitTower tower, Vector3 pos, float range)
		{
			List<UnitCreep> creeps = GameControl.GetUnitWithinRange<UnitCreep>(pos, GameControl.CreepMask, range);
			for (int i = 0; i < creeps.Count; i++) creeps[i].ApplyIncantationBuff(tower);
		}
		
		/// <summary>
		/// Nova has no turret: each pulse deals its damage to every creep in range and slows them
		/// for 3 s.
		/// </summary>
		public static void ProcessNovaTarget(UnitTower tower, Vector3 pos, float range)
		{
			ObjectPoolManager.Spawn(EleTowerEffect.GetEffNova(), pos, Quaternion.identity, 1.5f);
			
			List<UnitCreep> creeps = GameControl.GetUnitWithinRange<UnitCreep>(pos, GameControl.CreepMask, range);
			for (int i = 0; i < creeps.Count; i++)
			{
				creeps[i].ApplyNovaBuff(tower);
				creeps[i].ApplyDamage(GetDamage(tower, creeps[i]), tower.damageType, tower.unitName, tower);
			}
			AudioManager.PlaySound(tower.AbilitySound);
		}
		
		/// <summary>
		/// Vapor has no turret: each pulse deals its damage to every creep within its range, and
		/// from each creep hit an aftershock deals its ability damage to the creeps within the
		/// ability range around that creep.
		/// </summary>
		public static void ProcessVaporTarget(UnitTower tower, Vector3 pos, float range)
		{
			ObjectPoolManager.Spawn(EleTowerEffect.GetEffVapor(), pos, Quaternion.identity, 1.5f);
			
			List<UnitCreep> creeps = GameControl.GetUnitWithinRange<UnitCreep>(pos, GameControl.CreepMask, tower.range);
			List<Vector3> hitPosList = creeps.Select(x => x.thisT.position).ToList();
			
			for (int i = 0; i < creeps.Count; i++)
			{
				creeps[i].ApplyDamage(GetDamage(tower, creeps[i]), tower.damageType, tower.unitName, tower);
			}
			
			for (int i = 0; i < hitPosList.Count; i++)
			{
				List<UnitCreep> shocked = GameControl.GetUnitWithinRange<UnitCreep>(hitPosList[i], GameControl.CreepMask, range);
				for (int n = 0; n < shocked.Count; n++)
				{
					shocked[n].ApplyDamage(tower.abilityDamage, tower.damageType, tower.unitName, tower);
				}
			}
			AudioManager.PlaySound(tower.AbilitySound);
		}
		
		/// <summary>
		/// A creep the tower killed. Money pays 20% more of its bounty, 30% from level 2. Life
		/// gives a life every 6 kills, 4 at level 2 and 2 at level 3, while the player has fewer
		/// than 50. Darkness passes the damage left over past the creep's HP, taken back to the
		/// tower's damage before the creep's armour, to the nearest creep within its ability range.
		/// </summary>
		public static void ProcessKill(UnitTower tower, UnitCreep creep)
		{
			if (tower.type == _TowerType.Money)
			{
				ObjectPoolManager.Spawn(EleTowerEffect.GetEffMoney(), creep.thisT.position, Quaternion.identity, 1.5f);
				AudioManager.PlaySound(tower.AbilitySound);
				ResourceManager.GainResource(creep.valueRsc.Select(x => Mathf.RoundToInt(x * (tower.level == 1 ? 0.2f : 0.3f))).ToList());
			}
			else if (tower.type == _TowerType.Life)
			{
				tower.killCounter += 1;
				if (tower.killCounter % (8 - 2 * tower.level) == 0 && GameControl.GetPlayerLife() < 50)
				{
					ObjectPoolManager.Spawn(EleTowerEffect.GetEffLife(), creep.thisT.position, Quaternion.identity, 1.5f);
					AudioManager.PlaySound(tower.AbilitySound);
					GameControl.GainLife(1);
				}
			}
			else if (tower.type == _TowerType.Darkness && creep.HP < 0)
			{
				UnitCreep next = GameControl.GetUnitWithinRange<UnitCreep>(creep.thisT.position, GameControl.CreepMask, tower.abilityRange)
					.OrderBy(x => Vector3.Distance(x.thisT.position, creep.thisT.position)).FirstOrDefault();
				if (next == null) return;
				AudioManager.PlaySound(tower.AbilitySound);
				next.ApplyDamage(-creep.HP / DamageTable.GetModifier(tower.damageType, creep.armorType), tower.damageType, tower.unitName, tower);
			}
		}
		
		static float GetDamage(UnitTower tower, Unit creep)
		{
			return GetDamage(new Attack { SourceTower = tower, SourceUnit = tower, TargetUnit = creep, Shoot = null, AttackCount = tower.GetAttackCounter() });
		}
		
		/// <summary>
		/// The attack's damage through its tower's DamageMethod, with the blacksmith's buff on top,
		/// as the tower panel shows it.
		/// </summary>
		public static float GetDamage(Attack attack)
		{
			float damage = attack.SourceTower.DamageMethod(attack.SourceTower.GetDamage(), attack);
			if (attack.SourceTower.blacksmithBuff > 0) damage += damage * attack.SourceTower.blacksmithBuffMultiplier;
			return damage;
		}
	}
}
