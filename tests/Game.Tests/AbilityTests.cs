/*
 * Tests the tower abilities that fire on a hit or a kill, in a classic game. Each test places a
 * built tower at a fixed tile and still creeps at chosen points, then runs the engine until
 * attacks land. It reads each creep's lost HP back through Taken, which undoes the armour
 * modifier, so the assertions compare against the tower's own damage figures.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EleTD;
using TDTK;
using UnityEngine;
using Xunit;

namespace Game.Tests {

	// The tower abilities that act on a hit or a kill, in the game scene: towers stand on the platform as if built, the
	// creeps stand still where they are put.
	public class AbilityTests : GameTest {

		/// <summary>
		/// Each test gets a fresh classic game before it places its tower and creeps.
		/// </summary>
		public AbilityTests() { StartGame(_GameMode.Classic); }

		// A built tower of the type on the tile in row 2 (column 0 is at -10, 0, 0), aiming at the nearest creep.
		internal static UnitTower Tower(_TowerType type, int column = 0) {
			// Walks the prefab list from index 0 until it reaches a prefab of the requested type.
			int i = 0;
			while (BuildManager.GetTowerPrefab(i).type != type) i++;
			GameObject obj = (GameObject)UnityEngine.Object.Instantiate(BuildManager.GetTowerPrefab(i).gameObject, Tile(column, 2), Quaternion.Euler(0, 45, 0));
			UnitTower tower = obj.GetComponent<UnitTower>();
			BuildManager.PreBuildTower(tower);
			tower.targetPriority = _TargetPriority.Nearest;
			return tower;
		}

		internal static UnitCreep Creep(float x, float z, float hp, int gold = 0, int armor = 0) {
			// spd 0 keeps the creep from moving, the armor argument becomes the subwave's eleType,
			// and the first entry of value is its gold.
			UnitCreep creep = SpawnManager.SpawnCreep(new SubWave { HP = hp, spd = 0, eleType = armor, value = new List<int> { gold, 0 } }, 0);
			creep.thisT.position = new Vector3(x, 0, z);
			return creep;
		}

		// Damage taken as the tower deals it, before the creep's armour.
		internal static float Taken(UnitCreep creep, UnitTower tower) {
			// Dividing lost HP by the damage-type-against-armour modifier gives the tower's raw
			// damage: 150 HP lost at a modifier of 1.5 reads as 100.
			return (creep.fullHP - creep.HP) / DamageTable.GetModifier(tower.damageType, creep.armorType);
		}

		// Lets the tower fire once, then keeps it from firing again.
		internal static void OneShot(UnitTower tower) {
			RunUntil(() => tower.GetAttackCounter() == 1, 5);
			// Stunning the tower stops any further attacks, so later damage comes only from the
			// first shot's effects.
			tower.stunned = true;
		}

		static void FirstHit(UnitTower tower, UnitCreep target) {
			OneShot(tower);
			// The attack counter can reach 1 before the shot lands, so this waits until the target
			// has actually lost HP.
			RunUntil(() => target.HP < target.fullHP, 1);
		}

		[Fact]
		public void MoneyPaysAFifthMoreBountyForItsKill() {
			Tower(_TowerType.Money);
			UnitCreep creep = Creep(0, 0, 100, 10);
			int gold = Gold();

			RunUntil(() => creep.dead, 5);

			// A fifth of the 10 gold bounty is 2, so the kill pays 12.
			Assert.Equal(gold + 10 + 2, Gold());
			NoErrors();
		}

		[Fact]
		public void LifeGivesALifeEverySixKillsOnlyBelowFiftyLives() {
			Tower(_TowerType.Life);
			// Twelve 1 HP creeps are placed in a row from x = -6 to 5.
			List<UnitCreep> creeps = Enumerable.Range(0, 12).Select(i => Creep(-6 + i, 0, 1)).ToList();
			int life = GameControl.GetPlayerLife();

			RunUntil(() => creeps.Count(c => c.dead) == 6, 10);
			Assert.Equal(life + 1, GameControl.GetPlayerLife());

			// At 50 lives the next six kills must add nothing.
			GameControl.SetPlayerLife(50);
			RunUntil(() => creeps.All(c => c.dead), 10);
			Assert.Equal(50, GameControl.GetPlayerLife());
		}

		[Fact]
		public void DarknessPassesTheDamageLeftOverFromItsKillToTheNearestCreep() {
			UnitTower darkness = Tower(_TowerType.Darkness);
			UnitCreep target = Creep(5, 0, 100, 0, 5);
			UnitCreep near = Creep(9, 0, 10000, 0, 0);
			UnitCreep far = Creep(9, 4, 10000, 0, 0);

			RunUntil(() => target.dead, 5);

			// Killing the 100 HP, armour 5 target uses up 100 divided by the
			// damage-type-6-against-armour-5 modifier of the shot's 330. The rest goes to near,
			// which is 4 away, and not to far, which is about 5.7 away.
			Assert.Equal(330 - 100 / DamageTable.GetModifier(6, 5), Taken(near, darkness), 2);
			Assert.Equal(far.fullHP, far.HP);
		}

		[Fact]
		public void FireBurnsItsTargetForTheAbilityDamageEachSecondForThreeSeconds() {
			UnitTower fire = Tower(_TowerType.Fire);
			UnitCreep creep = Creep(-4, 0, 10000);

			FirstHit(fire, creep);
			// The hit itself counts 22, then 11 more lands each second; 3.1 seconds later that is
			// 22 + 33 = 55, and the red tint has worn off.
			Assert.Equal(22, Taken(creep, fire), 2);
			Assert.Equal(Color.red, creep.spAnim.spRenderer.color);

			EngineHost.Run(3.1f);
			Assert.Equal(22 + 3 * 11, Taken(creep, fire), 2);
			Assert.Equal(Color.white, creep.spAnim.spRenderer.color);
		}

		[Fact]
		public void EarthsAftershockHitsTheSameAreaHalfASecondLaterForHalfTheDamage() {
			UnitTower earth = Tower(_TowerType.Earth);
			UnitCreep creep = Creep(-4, 0, 10000);

			FirstHit(earth, creep);
			Assert.Equal(50, Taken(creep, earth), 2);
			EngineHost.Run(0.45f);
			// At 0.45 seconds the aftershock has not landed yet; by 0.55 seconds it has added half
			// of 50.
			Assert.Equal(50, Taken(creep, earth), 2);
			EngineHost.Run(0.1f);
			Assert.Equal(75, Taken(creep, earth), 2);
		}

		[Fact]
		public void GunpowdersFourBombsEachHitAroundTheirOwnPoint() {
			UnitTower gunpowder = Tower(_TowerType.Gunpowder);
			UnitCreep target = Creep(-4, 0, 10000);
			// 4.7 from the hit, past its splash of 200 (3.1); 1.6 from the bomb that lands 200 north-east of the hit.
			UnitCreep outside = Creep(-4 + 3.3f, 3.3f, 10000);

			FirstHit(gunpowder, target);
			Assert.Equal(0, Taken(outside, gunpowder));
			EngineHost.Run(0.1f);
			Assert.Equal(40, Taken(outside, gunpowder), 2);
		}

		[Fact]
		public void FloodingLeavesAFloodThatDealsItsAbilityDamageEachSecondForFourSeconds() {
			UnitTower flooding = Tower(_TowerType.Flooding);
			UnitCreep creep = Creep(-4, 0, 10000);
			UnitCreep nearby = Creep(-4, 6, 10000);

			OneShot(flooding);
			EngineHost.Run(4.5f);

			// The creep placed 6 away gets the same 4 × 240 = 960, so the flood covers it too; 4.5
			// seconds leaves room for all four ticks.
			Assert.Equal(4 * 240, Taken(creep, flooding), 2);
			Assert.Equal(4 * 240, Taken(nearby, flooding), 2);
		}

		[Fact]
		public void QuakeShakesEveryCreepInItsRangeOnAboutHalfItsAttacks() {
			UnitTower quake = Tower(_TowerType.Quake);
			UnitCreep target = Creep(-6, 0, 1e7f);
			UnitCreep other = Creep(-10, 10, 1e7f);

			EngineHost.Run(12f);
			quake.stunned = true;
			// Once the tower is stunned, the half second lets attacks already under way land
			// before the counts are read.
			EngineHost.Run(0.5f);

			int shots = quake.GetAttackCounter();
			// other stands 10 from the tower and never becomes its target, so only the quake's 750
			// per shake reaches it, and its damage divided by 750 must be a whole count.
			float quakes = Taken(other, quake) / 750;
			Assert.Equal(Math.Round(quakes), quakes, 3);
			Assert.InRange(quakes, shots * 0.25, shots * 0.75);
			// The target takes 1500 from every shot plus 750 from every shake.
			Assert.Equal(1500 * shots + 750 * quakes, Taken(target, quake), 0);
			NoErrors();
		}
	}
}
