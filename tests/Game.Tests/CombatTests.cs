/*
 * Builds towers and spawns single motionless creeps by hand in a classic game, then steps the
 * engine and checks HP, targets, bounty and buffs. Tower builds the level-1 base tower and, for
 * any other type, upgrades it straight into the matching prefab. Creep spawns one creep with speed
 * 0 and a bounty of 5. Tile(c, r) is (2c - 10, 0, 2r - 4), so Tile(5, 0) sits at (0, 0, -4), 4
 * units from the creeps' row.
 */
using System.Linq;
using Assets.TowerDefinitions;
using EleTD;
using TDTK;
using UnityEngine;
using Xunit;

namespace Game.Tests {

	// Towers against creeps in the game scene, before its first wave. The creeps are spawned by SpawnManager on the
	// first leg of the path (z = -8, going to +x) and stand still; the towers stand on the row of tiles next to it.
	public class CombatTests : GameTest {

		public CombatTests() {
			StartGame(_GameMode.Classic);
			SetGold(100000);
		}

		// The tower as the game makes it: the base tower built on the tile and, for any other, raised into it as the tower
		// panel combines and upgrades.
		static UnitTower Tower(_TowerType type, int level, Vector3 tile) {
			UnitTower tower = Build(0, tile);
			if (type != _TowerType.Arrow || level != 1) {
				// count is the total number of levels across all tower definitions and serves as
				// the range of BuildManager's prefab indexes. The first prefab with the asked type
				// and level becomes the upgrade target, and First throws if none matches.
				int count = TowerDefinitions.GetTowers().Sum(x => x.LevelStats.Count);
				tower.nextLevelTower = Enumerable.Range(0, count).Select(BuildManager.GetTowerPrefab).First(x => x.type == type && x.level == level);
				tower = tower.Upgrade();
			}
			RunUntil(() => !tower.IsInConstruction());
			return tower;
		}

		static UnitCreep Creep(float x, float hp, int armor = 0, _EleCreepSpecial ability = _EleCreepSpecial.None) {
			SubWave subWave = new SubWave { count = 1, HP = hp, spd = 0, eleType = armor, specialAB = ability, spriteScale = 1 };
			subWave.SetValue(5);
			UnitCreep creep = SpawnManager.SpawnCreep(subWave, 0);
			creep.thisT.position = new Vector3(x, 0, -8);
			return creep;
		}

		[Fact]
		public void AFireTowerInRangeKillsANatureCreepAtHalfDamageForItsBounty() {
			UnitCreep creep = Creep(3, 40, armor: 3);
			Tower(_TowerType.Fire, 1, Tile(5, 0));
			int gold = Gold();

			RunUntil(() => creep.HP < 40);
			// The level-1 fire tower hits for 22, halved against armor type 3, so HP goes from 40
			// to 29.
			Assert.Equal(40 - 22 * 0.5f, creep.HP);
			RunUntil(() => !creep.thisObj.activeInHierarchy);
			// The bounty is the 5 that Creep passes to SetValue.
			Assert.Equal(gold + 5, Gold());
			NoErrors();
		}

		[Fact]
		public void SplashHitsEveryCreepInItsRadiusAndNoOther() {
			// The creep at x = 6 is 3 units from the one at x = 3, and the one at x = -8 is 11
			// units away.
			UnitCreep target = Creep(3, 1000);
			UnitCreep near = Creep(6, 1000);
			UnitCreep outside = Creep(-8, 1000);
			Tower(_TowerType.Fire, 1, Tile(5, 0));

			RunUntil(() => target.HP < 1000);
			Assert.Equal(1000 - 22, target.HP);
			Assert.Equal(1000 - 22, near.HP);
			Assert.Equal(1000, outside.HP);
		}

		[Theory]
		[InlineData(_TargetPriority.Nearest, 0)]
		[InlineData(_TargetPriority.Weakest, 1)]
		[InlineData(_TargetPriority.First, 2)]
		public void TargetingPicksTheCreepItsPriorityAsks(_TargetPriority priority, int expected) {
			// Seen from the tower at (0, -4), the creep at x = 0 is nearest at 4 units, the 100-HP
			// one at x = -5 is weakest, and the one at x = 6 is furthest along the +x leg, so it
			// is first.
			UnitCreep[] creeps = { Creep(0, 500), Creep(-5, 100), Creep(6, 500) };
			UnitTower tower = Tower(_TowerType.Arrow, 1, Tile(5, 0));
			tower.targetPriority = priority;

			EngineHost.Step(2);
			Assert.Same(creeps[expected], tower.target);
		}

		[Fact]
		public void CreepsInsideATowersMinimumRangeAreNotTargeted() {
			// The creep at x = 3 is 5 units from the tower, inside the magic tower's minimum
			// range. The one at x = 15 is about 15.5 units away.
			Creep(3, 5000);
			UnitCreep far = Creep(15, 5000);
			UnitTower tower = Tower(_TowerType.Magic, 1, Tile(5, 0));

			EngineHost.Step(2);
			Assert.Same(far, tower.target);
		}

		[Fact]
		public void AMechanicalCreepTakesNoDamageWhileInvincible() {
			UnitCreep creep = Creep(3, 1000, ability: _EleCreepSpecial.Mechanical);

			RunUntil(() => creep.invincible);
			creep.ApplyDamage(100, 0, "", null);
			Assert.Equal(1000, creep.HP);
			RunUntil(() => !creep.invincible);
			creep.ApplyDamage(100, 0, "", null);
			Assert.Equal(900, creep.HP);
		}

		[Fact]
		public void AnUndeadCreepRisesOnceAtHalfHPThenDiesForGood() {
			UnitCreep creep = Creep(3, 200, ability: _EleCreepSpecial.Undead);
			int gold = Gold();

			// The first lethal hit lets the creep rise after 3 s at 100 HP, half of its 200, and
			// pays no bounty yet. The second kill pays the 5.
			Kill(creep);
			EngineHost.Run(3.1f);
			Assert.False(creep.dead);
			Assert.Equal(100, creep.HP);
			Assert.Equal(gold, Gold());

			Kill(creep);
			EngineHost.Run(1f);
			Assert.False(creep.thisObj.activeInHierarchy);
			Assert.Equal(gold + 5, Gold());
		}

		[Fact]
		public void APooledRegenCreepHealsAfreshInItsNextLife() {
			UnitCreep creep = Creep(3, 1000, ability: _EleCreepSpecial.Regen);
			creep.ApplyDamage(500, 0, "", null);
			EngineHost.Run(5f);
			Kill(creep);
			RunUntil(() => !creep.thisObj.activeInHierarchy);

			// The dead creep returns to a pool, and the next spawn reuses the same object. 52.5 is
			// 100 - 50 plus 2.5 healed in half a second, so neither the earlier life's damage nor
			// its regen carries over.
			Assert.Same(creep, Creep(3, 100, ability: _EleCreepSpecial.Regen));
			creep.ApplyDamage(50, 0, "", null);
			EngineHost.Run(0.5f);
			Assert.Equal(52.5f, creep.HP);
		}

		[Fact]
		public void ATimeLapseCreepRewindsOnceOnDroppingBelowAThirdOfItsHP() {
			UnitCreep creep = Creep(3, 300, ability: _EleCreepSpecial.TimeLapse);
			EngineHost.Run(1f);

			// Taking 250 of 300 would leave 50, below the third (100), so the creep rewinds to
			// 300. The second hit leaves 50 because the rewind is spent.
			creep.ApplyDamage(250, 0, "", null);
			Assert.Equal(300, creep.HP);
			creep.ApplyDamage(250, 0, "", null);
			Assert.Equal(50, creep.HP);
		}

		[Fact]
		public void ABlacksmithBuffsTheNeighbourGetBuffTargetPicksThenTheNextButNeverAnUnbuffableOne() {
			UnitTower arrow = Tower(_TowerType.Arrow, 1, Tile(6, 2));
			UnitTower fire = Tower(_TowerType.Fire, 2, Tile(4, 2));
			UnitTower water = Tower(_TowerType.Water, 3, Tile(5, 3));
			UnitTower blacksmith = Tower(_TowerType.Blacksmith, 1, Tile(5, 2));

			// After one second the level-3 water tower holds the buff and the level-2 fire tower
			// does not. Fifteen seconds later the buff has reached the fire tower, while the base
			// arrow tower never gets it.
			EngineHost.Run(1f);
			Assert.True(water.blacksmithBuff > 0);
			Assert.Equal(0, fire.blacksmithBuff);
			Assert.Equal(blacksmith.buffMultiplier, water.blacksmithBuffMultiplier);

			EngineHost.Run(15f);
			Assert.True(fire.blacksmithBuff > 0);
			Assert.Equal(0, arrow.blacksmithBuff);
		}

		[Fact]
		public void AnElectricityBoltBouncesDealingFifteenPercentLessEachTime() {
			// The creeps stand two units apart at x = -10, -8 … 6, and the tower stands at Tile(0,
			// 0) = (-10, 0, -4).
			UnitCreep[] creeps = Enumerable.Range(0, 9).Select(i => Creep(2 * i - 10, 100000)).ToArray();
			UnitTower tower = Tower(_TowerType.Electricity, 1, Tile(0, 0));

			RunUntil(() => creeps[0].HP < 100000);
			EngineHost.Run(0.5f);

			// Each bounce deals 15% less of the first hit's damage, down to 10% on the sixth.
			for (int i = 0; i <= 6; i++) Assert.Equal(100000 - tower.damage * (1 - 0.15f * i), creeps[i].HP, 2);
			// The eighth creep is untouched, because one hit and six bounces reach only seven
			// creeps.
			Assert.Equal(100000, creeps[7].HP);
		}
	}
}
