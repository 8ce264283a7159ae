/*
 * Builds the catalogue of element tower definitions and copies a chosen definition onto a
 * TDTK.UnitTower. GetTowers returns a new list of 44 ElementTower objects on each call. Each one
 * carries fixed stats, a list of per-level LevelStat entries and, for some towers, lambdas that
 * reshape damage or splash radius when a hit happens. SetTowerProperties takes one definition and
 * a tower, picks the LevelStat whose Level equals the tower's level, and writes stats, name,
 * delegates and sounds onto the tower. The lambdas read fields such as abilityRange, abilityDamage
 * and abilityEffectMultiplier from the source tower at hit time, so they work only with values
 * SetTowerProperties has already copied there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TDTK;
using EleTD;

namespace Assets.TowerDefinitions
{
    /// <summary>
    /// Holds only static methods and no fields. The only mutable state it touches is the Level of
    /// the IElementTower passed in and the tower being configured.
    /// </summary>
    public class TowerDefinitions
    {
        /// <summary>
        /// Mutates the tower it receives and returns the reference that GetSounds hands back. The
        /// level lookup happens only here, so level-dependent values on the tower (name, damage,
        /// description, ability and buff values) change only when this is called again after
        /// tower.level changes. It also writes element.Level, so the definition object remembers
        /// the last level it was applied at.
        /// </summary>
        public static TDTK.UnitTower SetTowerProperties(TDTK.UnitTower tower, IElementTower element)
        {
            // Sets the level of the tower to the selected and selects that level stat to apply the generic tower properties
            element.Level = tower.level;
            // SingleOrDefault returns null when no entry has this level, for example level 5 on
            // Water, whose entries stop at 4, or level 3 on any three-element tower, whose entries
            // stop at 2. It throws InvalidOperationException if two entries share a Level, so each
            // LevelStats list must keep its levels unique. A null LevelStats list makes the call
            // throw ArgumentNullException.
            var level = element.LevelStats.SingleOrDefault(x => x.Level == element.Level);

            // A missing entry and an entry without a Name both take the fallback. Here the
            // LevelStat's Name matters only for this check, because unitName below is built from
            // element.Name. The fallback sets no Level, AbilityDamage, AbilityMultiplier,
            // BuffMultiplier or BuffPriority, so those keep their defaults. With a numeric Level
            // defaulting to zero, no level suffix is added to the name.
            if ((level == null) || (level.Name == null))
            {
                // removes old name and replaces it with the not found value
                level = new LevelStat { Name = "Was not found", Description = "No Match Found", Damage = 0 };
            }

            // Sets the damage method if it exists on the particular turret
            if (element.DamageMethod == null)
            {
                // Identity delegate, so the tower always holds a callable DamageMethod. A tower
                // reconfigured from a definition without a damage rule drops any delegate left by
                // an earlier definition instead of keeping it.
                tower.DamageMethod = (damage, attack) => damage;
            }
            else
            {
                // The lambdas defined in GetTowers capture no variables and read everything from
                // their arguments. One lambda can therefore serve every tower built from the same
                // definition, with each call seeing that call's attack and source tower.
                tower.DamageMethod = element.DamageMethod;
            }

            // Sets the aoeradius method if it exists on the specific turret
            if(element.AoeRadiusMethod == null)
            {
                // Same identity fallback as for damage: the incoming radius is returned unchanged,
                // and a delegate left from an earlier definition is replaced.
                tower.AoeRadiusMethod = (aoeRadius, hit) => aoeRadius;
            } else
            {
                // In GetTowers only Poison, Tidal and Obliteration supply this. Each receives the
                // current radius and a hit object and returns the radius to use.
                tower.AoeRadiusMethod = element.AoeRadiusMethod;
            }

            // Sets the text of the tower to display so that tower stats always show up even when upgrading.
            string levelString = level.Level > 1 ? level.Level.ToString() : string.Empty;

            // element.Name, not level.Name, forms the label. Water at level 2 becomes "Water 2",
            // not "Focused Water". At level 1 the empty suffix leaves a trailing space, "Water ".
            tower.unitName = element.Name + " " + levelString;
            // Arrow and Cannon supply an empty list, single-element towers one number, Periodic
            // six, and combination towers two or three.
            tower.eleList = element.ElementList;
            // Description comes from the level entry, so the tower shows the per-level text, such
            // as Fire's damage per second at that level. With the fallback it reads "No Match
            // Found".
            tower.description = level.Description;
            // aoeRadius comes from the definition, not the LevelStat, so it is the same at every
            // level. Splash that varies exists only through AoeRadiusMethod.
            tower.aoeRadius = element.AOERadius;
            // Cooldown is also fixed per definition and does not change on upgrade.
            tower.cooldown = element.CoolDown;
            // Damage is the attack value chosen per level; the fallback sets it to 0. For example,
            // Fire at level 3 copies 1078.
            tower.damage = level.Damage;
            // Range is per definition. MinRange below is set only on Magic (600), so every other
            // tower copies the property's default.
            tower.range = element.Range;
            tower.minRange = element.MinRange;
            // The Nature, Laser and Hail lambdas read abilityRange back at hit time as the search
            // radius for creeps.
            tower.abilityRange = element.AbilityRange;
            // Water, Nature, Earth and Electricity set this value, but among the lambdas only
            // Nature's reads it.
            tower.abilityEffectMultiplier = element.AbilityEffectMultiplier;
            // abilityDamage is per level. Light's lambda multiplies it by the light counter, so
            // moving from 6 to 42 at level 2 raises the bonus per stack.
            tower.abilityDamage = level.AbilityDamage;
            // Only the Polar and Jinx entries set AbilityMultiplier; other towers copy the
            // LevelStat default.
            tower.abilityMultiplier = level.AbilityMultiplier;
            // Only the Well, Blacksmith and Incantation entries set BuffMultiplier.
            tower.buffMultiplier = level.BuffMultiplier;
            // Vapor and Nova are the only entries that pass false here; all others pass true.
            tower.useStandardTurretRoutine = element.UserStandardTurrentRoutine;
            // DamageType is a plain number on the definitions: 0 for Arrow, Cannon and Periodic,
            // and 1 to 6 for the rest, matching each single-element tower's ElementList entry.
            tower.damageType = element.DamageType;
            // targetPriority comes from the definition: for example Toughest for Mushroom and
            // Atom, Weakest for Life and Disease, and Furthest for Impulse and Obliteration.
            tower.targetPriority = element.TargetPriority;
            // buffPriority is per level, so the tier rises as the tower upgrades. Water, for
            // example, goes from Tier1Single up to Tier4Special.
            tower.buffPriority = level.BuffPriority;
            // This writes back the same value read from tower.level at the start, because nothing
            // in between changes element.Level.
            tower.level = element.Level;
            // sets the sounds for the tower
            tower = AudioManager.GetSounds(tower);

            // This is required because the ability sound is null in Unity interface if they are the same sound as the Hit Sound.
            if (tower.AbilitySound == null) {
                // Must run after GetSounds, because GetSounds supplies the HitSound being copied.
                // The Hail and Obliteration lambdas play AbilitySound directly, so towers without
                // a separate ability sound use the hit sound there.
                tower.AbilitySound = tower.HitSound;
            }

            // Returns the reference reassigned from GetSounds, which is the object the caller
            // should keep using.
            return tower;
        }

        /// <summary>
        /// Gets a huge list of towers to be used for the current game.
        /// </summary>
        public static List<IElementTower> GetTowers()
        {
            // A new list of new ElementTower objects is built on each call, so a Level written by
            // SetTowerProperties onto one list's definitions does not appear in another list.
            // Entries are added in order, and each Number equals the entry's index in the list,
            // from 0 for Arrow to 43 for Laser. New entries must keep list position and Number in
            // step.
            var towerList = new List<IElementTower>();

            //Arrow
            // Level 1: Arrow
            towerList.Add(new ElementTower
            {
                Name = "Arrow",
                Number = 0,
                Type = _TowerType.Arrow,
                ElementList = new List<int>(),
                Tip = "Early game tower that’s good for finishing creeps off and taking out Elemental Bosses. Can be upgraded once with an Element, but it should be sold early as you transition to Elemental & Combination Towers.",
                LevelStats = new List<LevelStat>
                {
                    new LevelStat
                    {
                        // Arrow has only a level 1 entry, so any other tower level falls to the
                        // "Was not found" fallback. It has no splash and no delegates, so
                        // SetTowerProperties installs both identity methods.
                        Name = "Arrow",
                        Level = 1,
                        Description = string.Empty,
                        Damage = 60,
                        BuffPriority = _BuffPriority.None
                    }
                },
                AOERadius = 0,
                CoolDown = 0.66f,
                DamageType = 0,
                Level = 0,
                Range = 900,
                TargetPriority = _TargetPriority.Nearest,
                UserStandardTurrentRoutine = true
            });

           

            //Cannon
            //Level 2: Cannon
            towerList.Add(new ElementTower
            {
                Name = "Cannon",
                Number =  1,
                Type = _TowerType.Cannon,
                ElementList = new List<int>(),
                Tip = "Early game tower that’s good for weakening creeps and knocking out Undead & Temporal Creeps. Can be upgraded once with an Element, but it should be sold early as you transition to Elemental & Combination Towers.",
                LevelStats = new List<LevelStat>
                {
                    new LevelStat
                    {
                        // Cannon has a single level like Arrow, with a 200 splash radius and a 1.5
                        // second cooldown. Its empty element list matches Arrow's.
                        Name = "Cannon",
                        Level = 1,
                        Description = string.Empty,
                        Damage = 70,
                        BuffPriority = _BuffPriority.None
                    }
                },
                AOERadius = 200,
                CoolDown = 1.5f,
                DamageType = 0,
                Level = 0,
                Range = 700,
                TargetPriority = _TargetPriority.Nearest,
                UserStandardTurrentRoutine = true
            });
           


            
            // Water
            // Level 3: Water
            // Focused Water
            // Refined Water
            // Pure Water
            towerList.Add(new ElementTower
            {
                Name = "Water",
                Number = 2,
                Type = _TowerType.Water,
                ElementList = new List<int> { 1 },
                Tip = "A good splash tower that can focus down clumps of creeps. Great vs. Undead & Temporal Creeps, and pair it with slowing towers like Muck & Windstorm.",
                LevelStats = new List<LevelStat>
                {
                    new LevelStat
                    {
                        // Water has four levels, with damage multiplied by 7, 7 and then 4 (50,
                        // 350, 2450, 9800). No lambda here computes the bounce. The entry supplies
                        // AbilityRange 350 and AbilityEffectMultiplier 0.25, the 25% in the text,
                        // which reach the tower as abilityRange and abilityEffectMultiplier.
                        Name = "Water",
                        Level = 1,
                        Description = "Each attack will bounce once to a nearby target, dealing 25% damage.",
                        Damage = 50,
                        BuffPriority = _BuffPriority.Tier1Single
                    },
                    new LevelStat
                    {
                        Name = "Focused Water",
                        Level = 2,
                        Description = "Each attack will bounce once to a nearby target, dealing 25% damage.",
                        Damage = 350,
                        BuffPriority = _BuffPriority.Tier2Single
                    },
                    new LevelStat
                    {
                        Name = "Refined Water",
                        Level = 3,
                        Description = "Each attack will bounce once to a nearby target, dealing 25% damage.",
                        Damage = 2450,
                        BuffPriority = _BuffPriority.Tier3Single
                    },
                    new LevelStat
                    {
                        Name = "Pure Water",
                        Level = 4,
                        Description = "Each attack will bounce once to a nearby target, dealing 25% damage.",
                        Damage = 9800,
                        BuffPriority = _BuffPriority.Tier4Special
                    }
                },
                AOERadius = 200,
                CoolDown = 0.66f,
                DamageType = 1,
                Level = 0,
                Range = 900,
                TargetPriority = _TargetPriority.Nearest,
                UserStandardTurrentRoutine = true,
                AbilityRange = 350,
                AbilityEffectMultiplier = 0.25f
            });
            


            // Fire
            // Level 4: Fire
            //AOE can't change because it is a static value not in a method

            // Focused Fire
            // Refined Fire
            // Pure Fire
            towerList.Add(new ElementTower
            {
                Name = "Fire",
                Number = 3,
                Type = _TowerType.Fire,
                ElementList = new List<int> { 2 },
                Tip = "A splash tower that hits a lot of creeps and deals extra damage to the primary target. It weakens creeps well, letting your single-target towers finish creeps out. Pair it with slowing towers like Nova & Windstorm.",
                LevelStats = new List<LevelStat>
                {
                    new LevelStat
                    {
                        // Fire's AbilityDamage is half of Damage at every level (11 of 22, 539 of
                        // 1078) and matches the per-second figure in each Description. It is
                        // copied to abilityDamage; no delegate here applies the burn.
                        Name = "Fire",
                        Level = 1,
                        Description =
                            "Each attack causes a stacking effect to the target, dealing 11 damage per second for 3 seconds.",
                        Damage = 22,
                        AbilityDamage = 11,
                        BuffPriority = _BuffPriority.Tier1Single
                    },
                    new LevelStat
                    {
                        Name = "Focused Fire",
                        Level = 2,
                        Description =
                            "Each attack causes a stacking effect to the target, dealing 77 damage per second for 3 seconds.",
                        Damage = 154,
                        AbilityDamage = 77,
                        BuffPriority = _BuffPriority.Tier2Single
                    },
                    new LevelStat
                    {
                        Name = "Refined Fire",
                        Level = 3,
                        Description =
                            "Each attack causes a stacking effect to the target, dealing 539 damage per second for 3 seconds.",
                        Damage = 1078,
                        AbilityDamage = 539,
                        BuffPriority = _BuffPriority.Tier3Single
                    },
                    new LevelStat
                    {
                        Name = "Pure Fire",
                        Level = 4,
                        Description =
                            "Each attack causes a stacking effect to the target, dealing 2156 damage per second for 3 seconds.",
                        Damage = 4312,
                        AbilityDamage = 2156,
                        BuffPriority = _BuffPriority.Tier4Special
                    }
                },
                AOERadius = 300,
                CoolDown = 0.31f,
                DamageType = 2,
                Level = 0,
                Range = 700,
                TargetPriority = _TargetPriority.Nearest,
                UserStandardTurrentRoutine = true,
            });
            


            // Nature
            // Level 5: Nature
            // Focused Nature
            // Refined Nature
            // Pure Nature
            towerList.Add(new ElementTower
            {
                Name = "Nature",
                Number = 4,
                Type = _TowerType.Nature,
                ElementList = new List<int> { 3 },
                Tip = "A good finisher tower that deals more damage to creeps that are clumped together. Pair it with slowing towers like Nova & Root.",
                LevelStats = new List<LevelStat>
                {
                    new LevelStat
                    {
                        // Nature grows 7, 7, 4 like Water (75 up to 14700). Its AOERadius is 0, so
                        // the clumping bonus comes only from its DamageMethod, which reads the 150
                        // AbilityRange and the 0.12 multiplier from the configured tower.
                        Name = "Nature",
                        Level = 1,
                        Description =
                            "For each creep within a small area of the target, this tower deals 12% more damage.",
                        Damage = 75,
                        BuffPriority = _BuffPriority.Tier1Single
                    },
                    new LevelStat
                    {
                        Name = "Focused Nature",
                        Level = 2,
                        Description =
                            "For each creep within a small area of the target, this tower deals 12% more damage.",
                        Damage = 525,
                        BuffPriority = _BuffPriority.Tier2Single
                    },
                    new LevelStat
                    {
                        Name = "Refined Nature",
                        Level = 3,
                        Description =
                            "For each creep within a small area of the target, this tower deals 12% more damage.",
                        Damage = 3675,
                        BuffPriority = _BuffPriority.Tier3Single
                    },
                    new LevelStat
                    {
                        Name = "Pure Nature",
                        Level = 4,
                        Description =
                            "For each creep within a small area of the target, this tower deals 12% more damage.",
                        Damage = 14700,
                        BuffPriority = _BuffPriority.Tier4Special
                    }
                },
                AOERadius = 0,
                CoolDown = 0.31f,
                DamageType = 3,
                Level = 0,
                Range = 700,
                TargetPriority = _TargetPriority.First,
                UserStandardTurrentRoutine = true,
                AbilityRange = 150,
                AbilityEffectMultiplier = 0.12f,
                DamageMethod = (damage, attack) =>
                {
                    // With no target there is nothing to centre the search on, so the base damage
                    // passes through unchanged.
                    if (attack.TargetUnit != null)
                    {
                        // The search is centred on the target, not the tower. It uses the ability
                        // range copied from the definition (150 for Nature) and a minimum range of
                        // 0.
                        var creeps = GameControl.GetUnitWithinRange<UnitCreep>(attack.TargetUnit.thisT.position,
                            GameControl.CreepMask, attack.SourceTower.abilityRange, 0f, false);
                        // A null or empty result leaves damage as it is.
                        if ((creeps != null) && (creeps.Count > 0))
                        {
                            // The target itself is among the creeps returned, so it is not
                            // counted: with three returned and the 0.12 multiplier, the factor is
                            // 1 + 2 * 0.12 = 1.24, so 75 becomes 93. The range and multiplier are
                            // read from the source tower at hit time, so they come from what
                            // SetTowerProperties copied there.
                            damage *= (1 + (creeps.Count - 1) * attack.SourceTower.abilityEffectMultiplier);
                        }
                    }

                    // Returns either the scaled or the untouched damage; the lambda changes no
                    // state on the tower or the creeps.
                    return damage;
                }
            });
            

            // Earth
            // Level 6: Earth
            // AOE doesn't change because it is not a method
            // Focused Earth
            // Refined Earth
            // Pure Earth
            towerList.Add(new ElementTower
            {
                Name = "Earth",
                Number = 5,
                Type = _TowerType.Earth,
                ElementList = new List<int> { 4 },
                Tip = "A splash tower that hits a lot of creeps with its attack and its effect. It demolishes Undead & Temporal Creeps, and it should be paired with slowing towers like Muck & Root.",
                LevelStats = new List<LevelStat>
                {
                    new LevelStat
                    {
                        // Earth's text says the aftershock does half damage, and
                        // AbilityEffectMultiplier is 0.5 with AbilityRange 300. No delegate here
                        // applies them, so they reach the tower only as abilityEffectMultiplier
                        // and abilityRange.
                        Name = "Earth",
                        Level = 1,
                        Description = "After a half-second delay, an aftershock hits the same area for half damage.",
                        Damage = 50,
                        BuffPriority = _BuffPriority.Tier1Single
                    },
                    new LevelStat
                    {
                        Name = "Focused Earth",
                        Level = 2,
                        Description = "After a half-second delay, an aftershock hits the same area for half damage.",
                        Damage = 350,
                        BuffPriority = _BuffPriority.Tier2Single
                    },
                    new LevelStat
                    {
                        Name = "Refined Earth",
                        Level = 3,
                        Description = "After a half-second delay, an aftershock hits the same area for half damage.",
                        Damage = 2450,
                        BuffPriority = _BuffPriority.Tier3Single
                    },
                    new LevelStat
                    {
                        Name = "Pure Earth",
                        Level = 4,
                        Description = "After a half-second delay, an aftershock hits the same area for half damage.",
                        Damage = 9800,
                        BuffPriority = _BuffPriority.Tier4Special
                    }
                },
                AOERadius = 300,
                CoolDown = 1.0f,
                DamageType = 4,
                Level = 0,
                Range = 900,
                TargetPriority = _TargetPriority.Nearest,
                UserStandardTurrentRoutine = true,
                AbilityRange = 300,
                AbilityEffectMultiplier = 0.5f
            });
            

            // Light
            // Level 7: Light
            // Focused Light
            // Refined Light
            // Pure Light
            towerList.Add(new ElementTower
            {
                Name = "Light",
                Number = 6,
                Type = _TowerType.Light,
                ElementList = new List<int> { 5 },
                Tip = "Place it in the middle of the map where it can focus a creep down over time, allowing its effect to stack up. It also acts as a decent finisher tower.",
                LevelStats = new List<LevelStat>
                {
                    new LevelStat
                    {
                        Name = "Light",
                        Level = 1,
                        Description =
                            "Each consecutive attack against the same target gains\u00A06 damage. Damage resets when it switches targets.",
                        Damage = 120,
                        AbilityDamage = 6,
                        BuffPriority = _BuffPriority.Tier1Single
                    },
                    new LevelStat
                    {
                        Name = "Focused Light",
                        Level = 2,
                        Description =
                            "Each consecutive attack against the same target gains\u00A042 damage. Damage resets when it switches targets.",
                        Damage = 840,
                        AbilityDamage = 42,
                        BuffPriority = _BuffPriority.Tier2Single
                    },
                    new LevelStat
                    {
                        Name = "Refined Light",
                        Level = 3,
                        Description =
                            "Each consecutive attack against the same target gains\u00A0294 damage. Damage resets when it switches targets.",
                        Damage = 5880,
                        AbilityDamage = 294,
                        BuffPriority = _BuffPriority.Tier3Single
                    },
                    new LevelStat
                    {
                        Name = "Pure Light",
                        Level = 4,
                        Description =
                            "Each consecutive attack against the same target gains\u00A01176 damage. Damage resets when it switches targets.",
                        Damage = 23520,
                        AbilityDamage = 1176,
                        BuffPriority = _BuffPriority.Tier4Special
                    }
                },
                AOERadius = 0,
                CoolDown = 0.66f,
                DamageType = 5,
                Level = 0,
                Range = 1500,
                TargetPriority = _TargetPriority.Nearest,
                UserStandardTurrentRoutine = true,
                DamageMethod = (damage, attack) =>
                {
                    // The bonus is additive. With the level 1 values (base 120, abilityDamage 6)
                    // and a counter of 5, damage becomes 120 + 5 * 6 = 150. The counter is read
                    // from the source tower on every hit, so the tower, not this lambda, decides
                    // how it grows and resets.
                    damage += attack.SourceTower.GetLightCounter() * attack.SourceTower.abilityDamage;
                    return damage;
                }
            });
            
            // Darkness
            // Level 8: Darkness
            // Focused Darkness
            // Refined Darkness
            // Pure Darkness
            towerList.Add(new ElementTower
            {
                Name = "Darkness",
                Number = 7,
                Type = _TowerType.Darkness,
                ElementList = new List<int> { 6 },
                Tip = "Place it so the edge of its range can just barely reach a second path within its range, allowing it to focus down close-range creeps and finish off creeps at the edge.",
                LevelStats = new List<LevelStat>
                {
                    new LevelStat
                    {
                        // Darkness has the highest single-element damage, 330 rising by 7, 7 and 4
                        // to 64680, with a slow 1.5 second cooldown. No delegate here computes the
                        // excess-damage transfer; AbilityRange 300 is what the tower receives for
                        // it.
                        Name = "Darkness",
                        Level = 1,
                        Description =
                            "If this tower kills a creep, any excess damage transfers to a nearby creep.",
                        Damage = 330,
                        BuffPriority = _BuffPriority.Tier1Single
                    },
                    new LevelStat
                    {
                        Name = "Focused Darkness",
                        Level = 2,
                        Description =
                            "If this tower kills a creep, any excess damage transfers to a nearby creep.",
                        Damage = 2310,
                        BuffPriority = _BuffPriority.Tier2Single
                    },
                    new LevelStat
                    {
                        Name = "Refined Darkness",
                        Level = 3,
                        Description =
                            "If this tower kills a creep, any excess damage transfers to a nearby creep.",
                        Damage = 16170,
                        BuffPriority = _BuffPriority.Tier3Single
                    },
                    new LevelStat
                    {
                        Name = "Pure Darkness",
                        Level = 4,
                        Description =
                            "If this tower kills a creep, any excess damage transfers to a nearby creep.",
                        Damage = 64680,
                        BuffPriority = _BuffPriority.Tier4Special
                    }
                },
                AOERadius = 0,
                CoolDown = 1.5f,
                DamageType = 6,
                Level = 0,
                Range = 1150,
                TargetPriority = _TargetPriority.First,
                UserStandardTurrentRoutine = true,
                AbilityRange = 300
            });
            
            // Periodic
            // Level 9: Periodic
            towerList.Add(new ElementTower
            {
                Name = "Periodic",
                Number = 8,
                Type = _TowerType.Periodic,
                ElementList = new List<int>
                {
                    1,
                    2,
                    3,
                    4,
                    5,
                    6
                },
                Tip = "An all-around tower that has good range, decent damage, and some splash. Use it to help cover your Elemental Weaknesses and pair with single-target towers like Laser & Ephemeral.",
                LevelStats = new List<LevelStat>
                {
                    new LevelStat
                    {
                        // Periodic has a single level and lists all six element numbers. Its
                        // DamageType is 0, like the base towers, and its Tier4Special buff
                        // priority is the one used by the level 4 single-element entries.
                        Name = "Periodic",
                        Level = 1,
                        Description = string.Empty,
                        Damage = 18000,
                        BuffPriority = _BuffPriority.Tier4Special
                    }
                },
                AOERadius = 200,
                CoolDown = 1,
                DamageType = 0,
                Level = 0,
                Range = 1150,
                TargetPriority = _TargetPriority.Nearest,
                UserStandardTurrentRoutine = true
            });

            // Vapor
            // Level 10: Vapor
            // Mist
            // Steam
            towerList.Add(new ElementTower
            {
                Name = "Vapor",
                Number = 9,
                Type = _TowerType.Vapor,
                ElementList = new List<int>
                {
                    1,
                    2
                },
                Tip = "The more creeps around it and the more clumped they are, the more damage this will do exponentially. Pair it with Nova & Windstorm, slowing creeps down and clumping them up a lot, and then place this tower on peninsulas.",
                LevelStats = new List<LevelStat>
                {
                    new LevelStat
                    {
                        // Vapor's Damage and AbilityDamage are equal at each level and grow by 5
                        // (55, 275, 1375). It is one of the two entries that set
                        // UserStandardTurrentRoutine false, and its AOERadius of 700 equals its
                        // Range.
                        Name = "Vapor",
                        Level = 1,
                        Description =
                            "Hits all creeps around this tower, causing an aftershock from each creep hit that deals 55 damage in a medium area.",
                        Damage = 55,
                        AbilityDamage = 55,
                        BuffPriority = _BuffPriority.Tier1Dual
                    },
                    new LevelStat
                    {
                        Name = "Mist",
                        Level = 2,
                        Description =
                            "Hits all creeps around this tower, causing an aftershock from each creep hit that deals 275 damage in a medium area.",
                        Damage = 275,
                        AbilityDamage = 275,
                        BuffPriority = _BuffPriority.Tier2Dual
                    },
                    new LevelStat
                    {
                        Name = "Steam",
                        Level = 3,
                        Description =
                            "Hits all creeps around this tower, causing an aftershock from each creep hit that deals 1375 damage in a medium area.",
                        Damage = 1375,
                        AbilityDamage = 1375,
                        BuffPriority = _BuffPriority.Tier3Dual
                    }
                },
                AOERadius = 700,
                CoolDown = 1.5f,
                DamageType = 1,
                Level = 0,
                Range = 700,
                TargetPriority = _TargetPriority.Nearest,
                UserStandardTurrentRoutine = false,
                AbilityRange = 450
            });

            // Well
            // Level 11: Well
            // Spring
            // Waterfall
            towerList.Add(new ElementTower
            {
                Name = "Well",
                Number = 10,
                Type = _TowerType.Well,
                ElementList = new List<int>
                {
                    1,
                    3
                },
                Tip = "For every 4 other towers you have (except Blacksmith, Well, & Trickery), build a Well Tower in range of all 4 of them. Its actual damage isn’t high, but its effect can drastically increase the power of your defense.",
                LevelStats = new List<LevelStat>
                {
                    new LevelStat
                    {
                        // Well is a support entry whose BuffMultiplier values (0.13, 0.26, 0.5)
                        // are what reach buffMultiplier. The percentages in Description are copied
                        // only as text into tower.description. BuffPriority is NonBuffable at
                        // every level.
                        Name = "Well",
                        Level = 1,
                        Description =
                            "This is a Support Tower that increases a Non-Support Tower's attack rate by\u00A015%. Can have up to 4 towers buffed.",
                        Damage = 700,
                        BuffMultiplier = 0.13f,
                        BuffPriority = _BuffPriority.NonBuffable
                    },
                    new LevelStat
                    {
                        Name = "Spring",
                        Level = 2,
                        Description =
                            "This is a Support Tower that increases a Non-Support Tower's attack rate by\u00A030%. Can have up to 4 towers buffed.",
                        Damage = 3500,
                        BuffMultiplier = 0.26f,
                        BuffPriority = _BuffPriority.NonBuffable
                    },
                    new LevelStat
                    {
                        Name = "Waterfall",
                        Level = 3,
                        Description =
                            "This is a Support Tower that increases a Non-Support Tower's attack rate by\u00A0100%. Can have up to 4 towers buffed.",
                        Damage = 17500,
                        BuffMultiplier = 0.5f,
                        BuffPriority = _BuffPriority.NonBuffable
                    }
                },
                AOERadius = 0,
                CoolDown = 1f,
                DamageType = 1,
                Level = 0,
                Range = 900,
                TargetPriority = _TargetPriority.First,
                UserStandardTurrentRoutine = true,
                AbilityRange = 900
            });
            
            // Geyser
            // Level 12: Geyser
            // Spout
            // Oceanic
            towerList.Add(new ElementTower
            {
                Name = "Geyser",
                Number = 11,
                Type = _TowerType.Geyser,
                ElementList = new List<int>
                {
                    1,
                    4
                },
                Tip = "A good splash tower that pairs well with slowing towers like Root & Muck. Also serves as good elemental coverage for the Mushroom & Ephemeral combo.",
                LevelStats = new List<LevelStat>
                {
                    new LevelStat
                    {
                        // Geyser's AbilityDamage is two thirds of Damage (500 of 750) and grows by
                        // 5 along with it. The third entry repeats the name "Geyser".
                        // SetTowerProperties matches on Level and checks Name only for null, so
                        // the repeated name does not change which entry is chosen.
                        Name = "Geyser",
                        Level = 1,
                        Description =
                            "Every attack has a 50% chance to cause a delayed explosion, dealing 500 damage in a medium area.",
                        Damage = 750,
                        AbilityDamage = 500,
                        BuffPriority = _BuffPriority.Tier1Dual
                    },
                    new LevelStat
                    {
                        Name = "Spout",
                        Level = 2,
                        Description =
                            "Every attack has a 50% chance to cause a delayed explosion, dealing 2500 damage in a medium area.",
                        Damage = 3750,
                        AbilityDamage = 2500,
                        BuffPriority = _BuffPriority.Tier2Dual
                    },
                    new LevelStat
                    {
                        Name = "Geyser",
                        Level = 3,
                        Description =
                            "Every attack has a 50% chance to cause a delayed explosion, dealing 12500 damage in a medium area.",
                        Damage = 18750,
                        AbilityDamage = 12500,
                        BuffPriority = _BuffPriority.Tier3Dual
                    }
                },
                AOERadius = 0,
                CoolDown = 1,
                DamageType = 4,
                Level = 0,
                Range = 900,
                TargetPriority = _TargetPriority.Nearest,
                UserStandardTurrentRoutine = true,
                AbilityRange = 250
            });

            // Ice
            // Level 13: Ice
            // Freezing
            // Sub-Zero
            towerList.Add(new ElementTower
            {
                Name = "Ice",
                Number = 12,
                Type = _TowerType.Ice,
                ElementList = new List<int>
                {
                    1,
                    5
                },
                Tip = "Place it near the corner of a path, so that it can fire in a line down both ends of that path. Ideally, the path will wrap around and the tower can shoot the other direction for both ends of the path as well.",
                LevelStats = new List<LevelStat>
                {
                    new LevelStat
                    {
                        // Ice has three levels (220, 1100, 5500) with no ability values and no
                        // delegates. The frost wave in its text draws nothing from this entry
                        // beyond damage, range 900 and cooldown 1.5.
                        Name = "Ice",
                        Level = 1,
                        Description = "Fires a slow wave of frost, hitting a wider area towards the end.",
                        Damage = 220,
                        BuffPriority = _BuffPriority.Tier1Dual
                    },
                    new LevelStat
                    {
                        Name = "Freezing",
                        Level = 2,
                        Description = "Fires a slow wave of frost, hitting a wider area towards the end.",
                        Damage = 1100,
                        BuffPriority = _BuffPriority.Tier2Dual
                    },
                    new LevelStat
                    {
                        Name = "Sub-Zero",
                        Level = 3,
                        Description = "Fires a slow wave of frost, hitting a wider area towards the end.",
                        Damage = 5500,
                        BuffPriority = _BuffPriority.Tier3Dual
                    }
                },
                AOERadius = 0,
                CoolDown = 1.5f,
                DamageType = 5,
                Level = 0,
                Range = 900,
                TargetPriority = _TargetPriority.Nearest,
                UserStandardTurrentRoutine = true
            });

            // Poison
            // Level 14: Poison
            // Pollution
            // Pestilence
            towerList.Add(new ElementTower
            {
                Name = "Poison",
                Number = 13,
                Type = _TowerType.Poison,
                ElementList = new List<int>
                {
                    1,
                    6
                },
                Tip = "Group packs of these with Root & Muck, which slow creeps down and really help clump up the creeps.",
                LevelStats = new List<LevelStat>
                {
                    new LevelStat
                    {
                        // Poison has a 200 base splash and two delegates that act together every
                        // fourth attack: the DamageMethod triples damage and the AoeRadiusMethod
                        // widens the radius to 300.
                        Name = "Poison",
                        Level = 1,
                        Description = "Every fourth attack deals x3 damage in a medium area.",
                        Damage = 250,
                        BuffPriority = _BuffPriority.Tier1Dual
                    },
                    new LevelStat
                    {
                        Name = "Pollution",
                        Level = 2,
                        Description = "Every fourth attack deals x3 damage in a medium area.",
                        Damage = 1250,
                        BuffPriority = _BuffPriority.Tier2Dual
                    },
                    new LevelStat
                    {
                        Name = "Pestilence",
                        Level = 3,
                        Description = "Every fourth attack deals x3 damage in a medium area.",
                        Damage = 6250,
                        BuffPriority = _BuffPriority.Tier3Dual
                    }
                },
                AOERadius = 200,
                CoolDown = 1,
                DamageType = 6,
                Level = 0,
                Range = 900,
                TargetPriority = _TargetPriority.Nearest,
                UserStandardTurrentRoutine = true,
                DamageMethod = (damage, attack) =>
                {
                    // AttackCount 0 is excluded, so a zero count never triples; counts 4, 8, 12
                    // and so on do. For example, level 1 at count 8 deals 250 * 3 = 750.
                    if ((attack.AttackCount != 0) && (attack.AttackCount % 4 == 0))
                    {
                        damage *= 3;
                    }

                    return damage;
                },
                AoeRadiusMethod = (radius, hit) =>
                {
                    // The radius rule reads the count through hit.AttackInstance.GetAttackCount(),
                    // not AttackCount, and has no zero test, so a count of 0 also takes the wider
                    // radius because 0 % 4 is 0.
                    if (hit.AttackInstance.GetAttackCount() % 4 == 0)
                    {
                        // Replaces the incoming radius outright instead of scaling it, so the
                        // copied 200 becomes 300 at every level.
                        radius = 300;
                    }

                    // On other counts the radius passes through unchanged, normally the 200 copied
                    // from AOERadius.
                    return radius;
                }
            });
            

            // Flame
            // Level 15: Flame
            // Solar
            // Sun
            towerList.Add(new ElementTower
            {
                Name = "Flame",
                Number = 14,
                Type = _TowerType.Flame,
                ElementList = new List<int>
                {
                    2,
                    3
                },
                Tip = "As long as it can kill even one creep, its effect will deal insane damage to creeps coming in behind it. Pair with slowing towers like Nova & Windstorm as well as single-target towers like Impulse & Nature to help kill off the main target.",
                LevelStats = new List<LevelStat>
                {
                    new LevelStat
                    {
                        // Flame's Damage equals the per-second figure in each Description (70,
                        // 350, 1750). AbilityRange 200 is copied for the burn area, which no
                        // delegate here applies.
                        Name = "Flame",
                        Level = 1,
                        Description =
                            "Sets the target ablaze, dealing 70 damage per second in a small area. Stacks and lasts 5 seconds.",
                        Damage = 70,
                        BuffPriority = _BuffPriority.Tier1Dual
                    },
                    new LevelStat
                    {
                        Name = "Solar",
                        Level = 2,
                        Description =
                            "Sets the target ablaze, dealing 350 damage per second in a small area. Stacks and lasts 5 seconds.",
                        Damage = 350,
                        BuffPriority = _BuffPriority.Tier2Dual
                    },
                    new LevelStat
                    {
                        Name = "Sun",
                        Level = 3,
                        Description =
                            "Sets the target ablaze, dealing 1750 damage per second in a small area. Stacks and lasts 5 seconds.",
                        Damage = 1750,
                        BuffPriority = _BuffPriority.Tier3Dual
                    }
                },
                AOERadius = 0,
                CoolDown = 0.66f,
                DamageType = 2,
                Level = 0,
                Range = 700,
                TargetPriority = _TargetPriority.Nearest,
                UserStandardTurrentRoutine = true,
                AbilityRange = 200
            });

            // Blacksmith
            // Level 16: Blacksmith
            // The Forge
            // The Foundry
            towerList.Add(new ElementTower
            {
                Name = "Blacksmith",
                Number = 15,
                Type = _TowerType.Blacksmith,
                ElementList = new List<int>
                {
                    2,
                    4
                },
                Tip = "For every 4 other towers you have (except Blacksmith, Well, & Trickery), build a Blacksmith Tower in range of all 4 of them. Its actual damage isn’t high, but its effect can drastically increase the power of your defense.",
                LevelStats = new List<LevelStat>
                {
                    new LevelStat
                    {
                        // Blacksmith's BuffMultiplier values of 0.15, 0.3 and 1.0 match the 15%,
                        // 30% and 100% in its Description. Its later entries are named "Forge" and
                        // "Foundry", but the displayed name is built from element.Name.
                        // BuffPriority is None throughout.
                        Name = "Blacksmith",
                        Level = 1,
                        Description =
                            "This is a Support Tower that increases a Non-Support Tower's attack and ability damage by\u00A015%. Can have up to 4 towers buffed at once.",
                        Damage = 700,
                        BuffMultiplier = 0.15f,
                        BuffPriority = _BuffPriority.None
                    },
                    new LevelStat
                    {
                        Name = "Forge",
                        Level = 2,
                        Description =
                            "This is a Support Tower that increases a Non-Support Tower's attack and ability damage by\u00A030%. Can have up to 4 towers buffed at once.",
                        Damage = 3500,
                        BuffMultiplier = 0.3f,
                        BuffPriority = _BuffPriority.None
                    },
                    new LevelStat
                    {
                        Name = "Foundry",
                        Level = 3,
                        Description =
                            "This is a Support Tower that increases a Non-Support Tower's attack and ability damage by\u00A0100%. Can have up to 4 towers buffed at once.",
                        Damage = 17500,
                        BuffMultiplier = 1.0f,
                        BuffPriority = _BuffPriority.None
                    }
                },
                AOERadius = 0,
                CoolDown = 1f,
                DamageType = 2,
                Level = 0,
                Range = 900,
                TargetPriority = _TargetPriority.First,
                UserStandardTurrentRoutine = true,
                AbilityRange = 900
            });

            // Electricity
            // Level 17: Electricity
            // Lightning
            // Energy
            towerList.Add(new ElementTower
            {
                Name = "Electricity",
                Number = 16,
                Type = _TowerType.Electricity,
                ElementList = new List<int>
                {
                    2,
                    5
                },
                Tip = "While it’s technically not splash, its chain lightning hits more creeps the closer they’re clumped together, so pair with slowing towers like Nova and single-target towers like Money.",
                LevelStats = new List<LevelStat>
                {
                    new LevelStat
                    {
                        // For Electricity, the DamageMethod applies the per-bounce reduction as a
                        // fixed 0.15. That equals 1 minus the 0.85 AbilityEffectMultiplier set on
                        // this entry, but the lambda does not read that field.
                        Name = "Electricity",
                        Level = 1,
                        Description =
                            "Hurls a bolt of lightning that bounces to nearby targets, dealing 15% less damage with each bounce.",
                        Damage = 220,
                        BuffPriority = _BuffPriority.Tier1Dual
                    },
                    new LevelStat
                    {
                        Name = "Lightning",
                        Level = 2,
                        Description =
                            "Hurls a bolt of lightning that bounces to nearby targets, dealing 15% less damage with each bounce.",
                        Damage = 1100,
                        BuffPriority = _BuffPriority.Tier2Dual
                    },
                    new LevelStat
                    {
                        Name = "Energy",
                        Level = 3,
                        Description =
                            "Hurls a bolt of lightning that bounces to nearby targets, dealing 15% less damage with each bounce.",
                        Damage = 5500,
                        BuffPriority = _BuffPriority.Tier3Dual
                    }
                },
                AOERadius = 0,
                CoolDown = 1,
                DamageType = 2,
                Level = 0,
                Range = 1150,
                TargetPriority = _TargetPriority.Nearest,
                UserStandardTurrentRoutine = true,
                AbilityRange = 550,
                AbilityEffectMultiplier = 0.85f,
                DamageMethod = (damage, attack) =>
                {
                    // A hit without a shoot object counts as zero bounces and keeps full damage.
                    var chainCount = (attack.Shoot == null) ? 0 : attack.Shoot.chainShootCount;
                    // The reduction is linear, not compounding: each bounce removes 15% of the
                    // original damage. At level 1 that is 220 on the first target, 220 * 0.85 =
                    // 187 after one bounce and 220 * 0.7 = 154 after two.
                    damage *= (1 - 0.15f * chainCount);
                    return damage;
                }
            });
            

            // Magic
            // Level 18: Magic
            // Sorcery
            // Wizardry
            towerList.Add(new ElementTower
            {
                Name = "Magic",
                Number = 17,
                Type = _TowerType.Magic,
                ElementList = new List<int>
                {
                    2,
                    6
                },
                Tip = "Its ability lets you place it just about anywhere, and it works well as a finisher, especially when paired with Gunpowder & Flamethrower Towers.",
                LevelStats = new List<LevelStat>
                {
                    new LevelStat
                    {
                        // Magic is the only entry with a MinRange (600), the floor named in its
                        // Description. It starts at a Range of 1500; no delegate here shrinks the
                        // range.
                        Name = "Magic",
                        Level = 1,
                        Description =
                            "Each attack reduces its range, down to a minimum of 600. Resets after 2 seconds of not attacking.",
                        Damage = 600,
                        BuffPriority = _BuffPriority.Tier1Dual
                    },
                    new LevelStat
                    {
                        Name = "Sorcery",
                        Level = 2,
                        Description =
                            "Each attack reduces its range, down to a minimum of 600. Resets after 2 seconds of not attacking.",
                        Damage = 3000,
                        BuffPriority = _BuffPriority.Tier2Dual
                    },
                    new LevelStat
                    {
                        Name = "Wizardry",
                        Level = 3,
                        Description =
                            "Each attack reduces its range, down to a minimum of 600. Resets after 2 seconds of not attacking.",
                        Damage = 15000,
                        BuffPriority = _BuffPriority.Tier3Dual
                    }
                },
                AOERadius = 100,
                CoolDown = 0.66f,
                DamageType = 6,
                Level = 0,
                Range = 1500,
                MinRange = 600,
                TargetPriority = _TargetPriority.First,
                UserStandardTurrentRoutine = true
            });
            

            // Mushroom
            // Level 19: Mushroom
            // Toadstool
            // Fungus
            towerList.Add(new ElementTower
            {
                Name = "Mushroom",
                Number = 18,
                Type = _TowerType.Mushroom,
                ElementList = new List<int> { 3, 4 },
                Tip = "A good splash tower that does insane damage to high health creeps, doing a great job of softening them while you use something like Ephemeral or Disease to mop them up.",
                LevelStats = new List<LevelStat>
                {
                    new LevelStat
                    {
                        // Mushroom has three levels (200, 1000, 5000) with a 300 splash. Its bonus
                        // comes only from the DamageMethod below, which scales with the target's
                        // remaining health.
                        Name = "Mushroom",
                        Level = 1,
                        Description = "For every 1% HP the target has, this tower deals 1% more damage.",
                        Damage = 200,
                        BuffPriority = _BuffPriority.Tier1Dual
                    },
                    new LevelStat
                    {
                        Name = "Toadstool",
                        Level = 2,
                        Description = "For every 1% HP the target has, this tower deals 1% more damage.",
                        Damage = 1000,
                        BuffPriority = _BuffPriority.Tier2Dual
                    },
                    new LevelStat
                    {
                        Name = "Fungus",
                        Level = 3,
                        Description = "For every 1% HP the target has, this tower deals 1% more damage.",
                        Damage = 5000,
                        BuffPriority = _BuffPriority.Tier3Dual
                    }
                },
                AOERadius = 300,
                CoolDown = 0.66f,
                DamageType = 3,
                Level = 0,
                Range = 700,
                TargetPriority = _TargetPriority.Toughest,
                UserStandardTurrentRoutine = true,
                DamageMethod = (damage, attack) =>
                {
                    // With no target there is no health ratio to use, so the base damage passes
                    // through.
                    if (attack.TargetUnit != null)
                    {
                        // The multiplier is 1 plus the target's current share of full health. At
                        // level 1, a creep at full health doubles 200 to 400, and a creep at half
                        // health takes 200 * 1.5 = 300.
                        damage *= (1 + (attack.TargetUnit.HP / attack.TargetUnit.fullHP));
                    }

                    return damage;
                }
            });
            

            // Life
            // Level 20: Life
            // Eternal
            // Soul Catcher
            towerList.Add(new ElementTower
            {
                Name = "Life",
                Number = 19,
                Type = _TowerType.Life,
                ElementList = new List<int> { 3, 5 },
                Tip = "Serves as a good single-target tower to help cover Electricity or Ice, depending on your build, and if you’re down on lives, it targets the lowest HP creeps so it can maximize its effect to get you your lives back.",
                LevelStats = new List<LevelStat>
                {
                    new LevelStat
                    {
                        // Of the rules in Life's Description, its DamageMethod applies only the
                        // 40% bonus at 50 lives. No delegate here handles gaining lives.
                        Name = "Life",
                        Level = 1,
                        Description =
                            "Every 6 creeps this tower kills, you gain 1 life. If you're at 50 lives, this tower instead deals 40% more damage.",
                        Damage = 600,
                        BuffPriority = _BuffPriority.Tier1Dual
                    },
                    new LevelStat
                    {
                        Name = "Eternal",
                        Level = 2,
                        Description =
                            "Every 4 creeps this tower kills, you gain 1 life. If you're at 50 lives, this tower instead deals 40% more damage.",
                        Damage = 3000,
                        BuffPriority = _BuffPriority.Tier2Dual
                    },
                    new LevelStat
                    {
                        Name = "Soul Catcher",
                        Level = 3,
                        Description =
                            "Every 2 creeps this tower kills, you gain 1 life. If you're at 50 lives, this tower instead deals 40% more damage.",
                        Damage = 15000,
                        BuffPriority = _BuffPriority.Tier3Dual
                    }
                },
                AOERadius = 0,
                CoolDown = 0.66f,
                DamageType = 3,
                Level = 0,
                Range = 1150,
                TargetPriority = _TargetPriority.Weakest,
                UserStandardTurrentRoutine = true,
                DamageMethod = (damage, attack) =>
                {
                    // The life total is read from GameControl on every hit, so the bonus switches
                    // on and off as lives change without reconfiguring the tower. At 50 lives or
                    // more, level 1 deals 600 * 1.4 = 840.
                    if (GameControl.GetPlayerLife() >= 50)
                    {
                        damage *= 1.4f;
                    }

                    return damage;
                }
            });
            

            // Disease
            // Level 21: Disease
            // Decay
            // Death
            towerList.Add(new ElementTower
            {
                Name = "Disease",
                Number = 20,
                Type = _TowerType.Disease,
                ElementList = new List<int> { 3, 6 },
                Tip = "If creeps are down to a tenth of their health, this tower will deal ten times its damage, and it only scales higher from there. Pair with towers that deal lots of splash damage like Poison & Flooding, so it can finish creeps off.",
                LevelStats = new List<LevelStat>
                {
                    new LevelStat
                    {
                        // Disease targets Weakest and has a DamageMethod whose multiplier grows as
                        // the target's health falls (120, 600, 3000 base).
                        Name = "Disease",
                        Level = 1,
                        Description = "The lower the creep's HP, the more damage this tower deals exponentially.",
                        Damage = 120,
                        BuffPriority = _BuffPriority.Tier1Dual
                    },
                    new LevelStat
                    {
                        Name = "Decay",
                        Level = 2,
                        Description = "The lower the creep's HP, the more damage this tower deals exponentially.",
                        Damage = 600,
                        BuffPriority = _BuffPriority.Tier2Dual
                    },
                    new LevelStat
                    {
                        Name = "Death",
                        Level = 3,
                        Description = "The lower the creep's HP, the more damage this tower deals exponentially.",
                        Damage = 3000,
                        BuffPriority = _BuffPriority.Tier3Dual
                    }
                },
                AOERadius = 0,
                CoolDown = 0.31f,
                DamageType = 6,
                Level = 0,
                Range = 700,
                TargetPriority = _TargetPriority.Weakest,
                UserStandardTurrentRoutine = true,
                DamageMethod = (damage, attack) =>
                {
                    // The guard also protects the division below. HP is the divisor, so a missing
                    // target, a zero or negative HP, or a zero or negative full HP returns 0
                    // damage instead.
                    if ((attack.TargetUnit == null) || (attack.TargetUnit.fullHP <= 0) ||
                        (attack.TargetUnit.HP <= 0))
                    {
                        return 0;
                    }

                    if (attack.TargetUnit != null)
                    {
                        // The factor equals 1 + fullHP / HP. At level 1, full health gives 2, so
                        // 120 becomes 240. Half health gives 3, so 360. A tenth of full health
                        // gives 11, so 1320.
                        damage *= ((attack.TargetUnit.fullHP + attack.TargetUnit.HP) / attack.TargetUnit.HP);
                    }

                    return damage;
                }
            });
            

            // Atom
            // Level 22: Atom
            // Electron
            // Atom
            towerList.Add(new ElementTower
            {
                Name = "Atom",
                Number = 21,
                Type = _TowerType.Atom,
                ElementList = new List<int> { 4, 5 },
                Tip = "Place it on peninsulas, allowing it to gain lots of stacks as it kills creeps. It’s also a fantastic boss killer. Works great with Nova, which slows creeps down so it can stack its effect better.",
                LevelStats = new List<LevelStat>
                {
                    new LevelStat
                    {
                        // Atom's third entry repeats the name "Atom"; lookup matches on Level, so
                        // this does not change which entry is chosen. Its DamageMethod compounds
                        // 15% per counted hit.
                        Name = "Atom",
                        Level = 1,
                        Description =
                            "Each consecutive attack against the same target gains\u00A015% damage. Damage partially resets when it switches targets.",
                        Damage = 300,
                        BuffPriority = _BuffPriority.Tier1Dual
                    },
                    new LevelStat
                    {
                        Name = "Electron",
                        Level = 2,
                        Description =
                            "Each consecutive attack against the same target gains\u00A015% damage. Damage partially resets when it switches targets.",
                        Damage = 1500,
                        BuffPriority = _BuffPriority.Tier2Dual
                    },
                    new LevelStat
                    {
                        Name = "Atom",
                        Level = 3,
                        Description =
                            "Each consecutive attack against the same target gains\u00A015% damage. Damage partially resets when it switches targets.",
                        Damage = 7500,
                        BuffPriority = _BuffPriority.Tier3Dual
                    }
                },
                AOERadius = 200,
                CoolDown = 0.66f,
                DamageType = 5,
                Level = 0,
                Range = 900,
                TargetPriority = _TargetPriority.Toughest,
                UserStandardTurrentRoutine = true,
                DamageMethod = (damage, attack) =>
                {
                    // GetAtomCounter is read again on every loop check, and each pass multiplies
                    // by 1.15, giving 1.15 to the power of the counter. For example, base 300 with
                    // a counter of 3 becomes 300 * 1.520875 ≈ 456.3. With a counter of 0 the loop
                    // does not run.
                    for (var i = 0; i < attack.SourceTower.GetAtomCounter(); i++)
                    {
                        damage *= 1.15f;
                    }

                    return damage;
                }
            });
            

            // Gunpowder
            // Level 23: Gunpowder
            // Mortar
            // Vulcan
            towerList.Add(new ElementTower
            {
                Name = "Gunpowder",
                Number = 22,
                Type = _TowerType.Gunpowder,
                ElementList = new List<int> { 4, 6 },
                Tip = "Place a few of these in the middle of the map, and they have great coverage, weakening creeps so you can use good single-target towers like Magic and Laser to finish creeps off.",
                LevelStats = new List<LevelStat>
                {
                    new LevelStat
                    {
                        // Gunpowder's Damage equals the per-bomb figure in each Description. It
                        // supplies AbilityRange 200; no delegate here splits the shot into bombs.
                        Name = "Gunpowder",
                        Level = 1,
                        Description = "Each attack explodes into 4 more bombs, each dealing 40 damage in a small area.",
                        Damage = 40,
                        BuffPriority = _BuffPriority.Tier1Dual
                    },
                    new LevelStat
                    {
                        Name = "Mortar",
                        Level = 2,
                        Description =
                            "Each attack explodes into 4 more bombs, each dealing 200 damage in a small area.",
                        Damage = 200,
                        BuffPriority = _BuffPriority.Tier2Dual
                    },
                    new LevelStat
                    {
                        Name = "Vulcan",
                        Level = 3,
                        Description =
                            "Each attack explodes into 4 more bombs, each dealing 1000 damage in a small area.",
                        Damage = 1000,
                        BuffPriority = _BuffPriority.Tier3Dual
                    }
                },
                AOERadius = 200,
                CoolDown = 0.66f,
                DamageType = 4,
                Level = 0,
                Range = 1500,
                TargetPriority = _TargetPriority.Nearest,
                UserStandardTurrentRoutine = true,
                AbilityRange = 200
            });
            

            // Trickery
            // Level 24: Trickery
            // Mirage
            // Eidolon
            towerList.Add(new ElementTower
            {
                Name = "Trickery",
                Number = 23,
                Type = _TowerType.Trickery,
                ElementList = new List<int> { 5, 6 },
                Tip = "For every 4 other towers you have (except Blacksmith, Well, & Trickery), build a Trickery Tower in range of all 4 of them. Its actual damage isn’t high, but its effect can drastically increase the power of your defense.",
                LevelStats = new List<LevelStat>
                {
                    new LevelStat
                    {
                        // Trickery is a support entry with no multipliers. The clone durations in
                        // its Description appear here only as text.
                        Name = "Trickery",
                        Level = 1,
                        Description =
                            "This is a Support Tower, which clones a Non-Support Tower for 10 seconds. Clones sell for 0 gold and can't be upgraded.",
                        Damage = 700,
                        BuffPriority = _BuffPriority.None
                    },
                    new LevelStat
                    {
                        Name = "Mirage",
                        Level = 2,
                        Description =
                            "This is a Support Tower, which clones a Non-Support Tower for 20 seconds. Clones sell for 0 gold and can't be upgraded.",
                        Damage = 3500,
                        BuffPriority = _BuffPriority.None
                    },
                    new LevelStat
                    {
                        Name = "Eidolon",
                        Level = 3,
                        Description =
                            "This is a Support Tower, which clones a Non-Support Tower for 70 seconds. Clones sell for 0 gold and can't be upgraded.",
                        Damage = 17500,
                        BuffPriority = _BuffPriority.None
                    }
                },
                AOERadius = 0,
                CoolDown = 1f,
                DamageType = 5,
                Level = 0,
                Range = 900,
                TargetPriority = _TargetPriority.First,
                UserStandardTurrentRoutine = true,
                AbilityRange = 900
            });
            

            // Impulse
            // Level 25: Impulse
            // Velocity
            towerList.Add(new ElementTower
            {
                Name = "Impulse",
                Number = 24,
                Type = _TowerType.Impulse,
                ElementList = new List<int> { 1, 2, 3 },
                Tip = "Place it in the middle of the map, allowing it to deal high damage to creeps that come in and finish off creeps at the edge of its range. If you spread a few Jinx & Corrosion Towers at the edges of its range, it can deal insane damage.",
                LevelStats = new List<LevelStat>
                {
                    new LevelStat
                    {
                        // Impulse's Description quotes maxima of 1.5 times Damage (7500 of 5000).
                        // The DamageMethod scales damage by distance, and the tower targets
                        // Furthest.
                        Name = "Impulse",
                        Level = 1,
                        Description =
                            "The further the distance, the greater the damage, dealing up to 7500 damage at max range.",
                        Damage = 5000,
                        BuffPriority = _BuffPriority.Tier1Triple
                    },
                    new LevelStat
                    {
                        Name = "Velocity",
                        Level = 2,
                        Description =
                            "The further the distance, the greater the damage, dealing up to 37500 damage at max range.",
                        Damage = 25000,
                        BuffPriority = _BuffPriority.Tier2Triple
                    }
                },
                AOERadius = 0,
                CoolDown = 1.5f,
                DamageType = 3,
                Level = 0,
                Range = 1500,
                TargetPriority = _TargetPriority.Furthest,
                UserStandardTurrentRoutine = true,
                DamageMethod = (damage, attack) =>
                {
                    // With no target the damage is left unscaled.
                    if (attack.TargetUnit != null)
                    {
                        // Damage is multiplied by distance * 64.5 / 1000, so it rises linearly
                        // with the distance from the source unit to the target and drops below
                        // base damage at short range. A distance of 10 gives a factor of 0.645,
                        // turning 5000 into 3225; a distance of 20 gives 1.29, or 6450.
                        damage *= Vector3.Distance(attack.SourceUnit.thisT.position,
                            attack.TargetUnit.thisT.position) * 64.5f / 1000;
                    }

                    return damage;
                }
            });
            

            // Haste
            // Level 26: Haste
            // Blitz
            towerList.Add(new ElementTower
            {
                Name = "Haste",
                Number = 25,
                Type = _TowerType.Haste,
                ElementList = new List<int> { 1, 2, 4 },
                Tip = "Once it goes rapid-fire, its single-target damage is insane, but its slow projectile speed causes some shots to miss. You can use one as a finisher or several as your primary damage, just spread them out a bit.",
                LevelStats = new List<LevelStat>
                {
                    new LevelStat
                    {
                        // Haste has no ability values and no delegates; nothing in this entry
                        // computes the attack-speed ramp in its Description.
                        Name = "Haste",
                        Level = 1,
                        Description =
                            "Each attack increases its attack speed, capping out at 320% attack speed. Resets after 4 seconds of not attacking.",
                        Damage = 1800,
                        BuffPriority = _BuffPriority.Tier1Triple
                    },
                    new LevelStat
                    {
                        Name = "Blitz",
                        Level = 2,
                        Description =
                            "Each attack increases its attack speed, capping out at 320% attack speed. Resets after 4 seconds of not attacking.",
                        Damage = 9000,
                        BuffPriority = _BuffPriority.Tier2Triple
                    }
                },
                AOERadius = 0,
                CoolDown = 0.66f,
                DamageType = 2,
                Level = 0,
                Range = 900,
                TargetPriority = _TargetPriority.Nearest,
                UserStandardTurrentRoutine = true
            });
            

            // Windstorm
            // Level 27: Windstorm
            // Monsoon
            towerList.Add(new ElementTower
            {
                Name = "Windstorm",
                Number = 26,
                Type = _TowerType.Windstorm,
                ElementList = new List<int> { 1, 2, 5 },
                Tip = "A long-range slowing tower that deals mediocre damage but can slow creeps within a wide reach. Pair it with Vapor & Runic as well as Nova, if possible, to help slow creeps down as much as possible.",
                LevelStats = new List<LevelStat>
                {
                    new LevelStat
                    {
                        // Windstorm's Damage is 0 at both levels, so the copied attack damage is
                        // zero and its effect value lives in AbilityDamage (600, 3000). It has a 5
                        // second cooldown, and its AbilityRange equals its Range of 1150.
                        Name = "Windstorm",
                        Level = 1,
                        Description =
                            "Summons a fierce tornado that slows down creeps by 12% and deals 600 per second in a large area for 5 seconds.",
                        Damage = 0,
                        AbilityDamage = 600,
                        BuffPriority = _BuffPriority.Tier1Support
                    },
                    new LevelStat
                    {
                        Name = "Monsoon",
                        Level = 2,
                        Description =
                            "Summons a fierce tornado that slows down creeps by 28% and deals 3000 per second in a large area for 5 seconds.",
                        Damage = 0,
                        AbilityDamage = 3000,
                        BuffPriority = _BuffPriority.Tier2Support
                    }
                },
                AOERadius = 450f,
                CoolDown = 5f,
                DamageType = 1,
                Level = 0,
                Range = 1150,
                TargetPriority = _TargetPriority.Nearest,
                UserStandardTurrentRoutine = true,
                AbilityRange = 1150,
            });
            

            // Corrosion
            // Level 28: Corrosion
            // Erosion
            towerList.Add(new ElementTower
            {
                Name = "Corrosion",
                Number = 27,
                Type = _TowerType.Corrosion,
                ElementList = new List<int> { 1, 2, 6 },
                Tip = "Its damage is mediocre, and while it’s amped by its own effect, it should be used in conjunction with high damage towers, like Magic, Poison, or Haste. Using multiple will only refresh its amplification effect, not stack it, so spread them out.",
                LevelStats = new List<LevelStat>
                {
                    new LevelStat
                    {
                        // Like Windstorm and Root, Corrosion has Damage 0 and keeps its acid value
                        // in AbilityDamage (140, 700), with a 400 splash.
                        Name = "Corrosion",
                        Level = 1,
                        Description =
                            "Spews acid, dealing 140 per second, and causing damage taken to be increased by 15% for 7 seconds.",
                        Damage = 0,
                        AbilityDamage = 140,
                        BuffPriority = _BuffPriority.Tier1Support
                    },
                    new LevelStat
                    {
                        Name = "Erosion",
                        Level = 2,
                        Description =
                            "Spews acid, dealing 700 per second, and causing damage taken to be increased by 40% for 7 seconds.",
                        Damage = 0,
                        AbilityDamage = 700,
                        BuffPriority = _BuffPriority.Tier2Support
                    }
                },
                AOERadius = 400f,
                CoolDown = 1f,
                DamageType = 2,
                Level = 0,
                Range = 700,
                TargetPriority = _TargetPriority.Nearest,
                UserStandardTurrentRoutine = true,
                AbilityRange = 400
            });
            

            // Ephemeral
            // Level 29: Ephemeral
            // Temporal
            towerList.Add(new ElementTower
            {
                Name = "Ephemeral",
                Number = 28,
                Type = _TowerType.Ephemeral,
                ElementList = new List<int> { 1, 3, 4 },
                Tip = "Use it as a finisher and a boss killer. Its burst damage is almost as high as a maxed out Haste, but it only lasts for a few seconds. Pair it with Incantation & Disease to really demolish the outlier creeps.",
                LevelStats = new List<LevelStat>
                {
                    new LevelStat
                    {
                        // Ephemeral's DamageMethod multiplies by the source tower's
                        // ephemeralDmgMultiplier. The decay in its Description is tracked by the
                        // tower and only applied here.
                        Name = "Ephemeral",
                        Level = 1,
                        Description =
                            "Every second, this tower's damage decreases, down to a minimum of 30%. Then, after 2 seconds, the tower's damage resets to maximum.",
                        Damage = 2400,
                        BuffPriority = _BuffPriority.Tier1Triple
                    },
                    new LevelStat
                    {
                        Name = "Temporal",
                        Level = 2,
                        Description =
                            "Every second, this tower's damage decreases, down to a minimum of 30%. Then, after 2 seconds, the tower's damage resets to maximum.",
                        Damage = 12000,
                        BuffPriority = _BuffPriority.Tier2Triple
                    }
                },
                AOERadius = 0,
                CoolDown = 0.31f,
                DamageType = 3,
                Level = 0,
                Range = 900,
                TargetPriority = _TargetPriority.First,
                UserStandardTurrentRoutine = true,
                DamageMethod = (damage, attack) => damage = damage * attack.SourceTower.ephemeralDmgMultiplier
            });
            

            // Tidal
            // Level 30: Tidal
            // Tsunami
            towerList.Add(new ElementTower
            {
                Name = "Tidal",
                Number = 29,
                Type = _TowerType.Tidal,
                ElementList = new List<int>
                {
                    1,
                    3,
                    5
                },
                Tip = "Serves as a hybrid. Initially, it hits a wide area, softening creeps, but eventually, it becomes a finisher tower. Can be paired with just about anything, serving as the perfect all-around tower.",
                LevelStats = new List<LevelStat>
                {
                    new LevelStat
                    {
                        // Tidal's AbilityDamage is a tenth of Damage at each level. Its
                        // DamageMethod adds the tower's tidal damage bonus, and its
                        // AoeRadiusMethod subtracts the shot's tidal radius reduction from the 400
                        // base radius.
                        Name = "Tidal",
                        Level = 1,
                        Description =
                            "Each attack decreases its splash but increases its damage, up to a max of 3000 damage. Resets after 2 seconds of not attacking.",
                        Damage = 600,
                        AbilityDamage = 60,
                        BuffPriority = _BuffPriority.Tier1Triple
                    },
                    new LevelStat
                    {
                        Name = "Tsunami",
                        Level = 2,
                        Description =
                            "Each attack decreases its splash but increases its damage, up to a max of 15000 damage. Resets after 2 seconds of not attacking.",
                        Damage = 3000,
                        AbilityDamage = 300,
                        BuffPriority = _BuffPriority.Tier2Triple
                    }
                },
                AOERadius = 400,
                CoolDown = 0.66f,
                DamageType = 1,
                Level = 0,
                Range = 900,
                TargetPriority = _TargetPriority.Nearest,
                UserStandardTurrentRoutine = true,
                DamageMethod = (damage, attack) =>
                {
                    // The bonus is added, not multiplied, and is read from the source tower at hit
                    // time; a bonus of 0 leaves damage unchanged.
                    damage += attack.SourceTower.GetTidalDmgAddition();
                    return damage;
                },
                AoeRadiusMethod = (radius, hit) => radius - hit.Shoot.tidalAOEReduction
            });
            
            // Flooding
            // Level 31: Flooding
            // Drowning
            towerList.Add(new ElementTower
            {
                Name = "Flooding",
                Number = 30,
                Type = _TowerType.Flooding,
                ElementList = new List<int>
                {
                    1,
                    3,
                    6
                },
                Tip = "Hits a very wide area with its attacks, making it great as softening creeps up. Pair it with slowing towers like Root & Muck, and you can use Disease & Ephemeral Towers to finish off creeps.",
                LevelStats = new List<LevelStat>
                {
                    new LevelStat
                    {
                        // Flooding has Damage 0 and AOERadius 0, with the flood value in
                        // AbilityDamage (240, 1200). AbilityRange 400 is the area copied to the
                        // tower.
                        Name = "Flooding",
                        Level = 1,
                        Description =
                            "Each attack causes a stackable flood in a large area, dealing 240 damage per second for 4 seconds.",
                        Damage = 0,
                        AbilityDamage = 240,
                        BuffPriority = _BuffPriority.Tier1Triple
                    },
                    new LevelStat
                    {
                        Name = "Drowning",
                        Level = 2,
                        Description =
                            "Each attack causes a stackable flood in a large area, dealing 1200 damage per second for 4 seconds.",
                        Damage = 0,
                        AbilityDamage = 1200,
                        BuffPriority = _BuffPriority.Tier2Triple
                    }
                },
                AOERadius = 0,
                CoolDown = 1f,
                DamageType = 1,
                Level = 0,
                Range = 900,
                TargetPriority = _TargetPriority.Nearest,
                UserStandardTurrentRoutine = true,
                AbilityRange = 400
            });
            

            // Polar
            // Level 32: Polar
            // Ice Age
            towerList.Add(new ElementTower
            {
                Name = "Polar",
                Number = 31,
                Type = _TowerType.Polar,
                ElementList = new List<int>
                {
                    1,
                    4,
                    5
                },
                Tip = "Place a pair of two of these at the front of your defense to shave off as much HP as possible with its effect. Works best with bursty towers, designed to kill creeps as fast as possible before Polar’s effect wears off, like Runic & Ephemeral.",
                LevelStats = new List<LevelStat>
                {
                    new LevelStat
                    {
                        // Polar's AbilityMultiplier of 0.1 and 0.3 matches the 10% and 30% in its
                        // Description and is copied to abilityMultiplier.
                        Name = "Polar",
                        Level = 1,
                        Description =
                            "Bites creeps with frost, temporarily taking away\u00A010%\u00A0of current HP for 15 seconds.",
                        Damage = 1800,
                        AbilityMultiplier = 0.1f,
                        BuffPriority = _BuffPriority.Tier1Support
                    },
                    new LevelStat
                    {
                        Name = "Ice Age",
                        Level = 2,
                        Description =
                            "Bites creeps with frost, temporarily taking away\u00A030%\u00A0of current HP for 15 seconds.",
                        Damage = 9000,
                        AbilityMultiplier = 0.3f,
                        BuffPriority = _BuffPriority.Tier2Support
                    }
                },
                AOERadius = 200,
                CoolDown = 1f,
                DamageType = 1,
                Level = 0,
                Range = 900,
                TargetPriority = _TargetPriority.Nearest,
                UserStandardTurrentRoutine = true,
                AbilityRange = 900
            });
            

            // Muck
            // Level 33: Muck
            // Mire
            towerList.Add(new ElementTower
            {
                Name = "Muck",
                Number = 32,
                Type = _TowerType.Muck,
                ElementList = new List<int>
                {
                    1,
                    4,
                    6
                },
                Tip = "Spread one or two of these throughout your defense, and pair them with Root to really slow creeps down and maximize its own damage. Works good with splash damage towers like Flooding, Gunpowder, Geyser, & Poison.",
                LevelStats = new List<LevelStat>
                {
                    new LevelStat
                    {
                        // Muck is a plain 300 splash with no ability values; this entry does not
                        // compute the slow in its Description.
                        Name = "Muck",
                        Level = 1,
                        Description = "Flings a volatile liquid that slows creeps by 12% for 5 seconds.",
                        Damage = 1000,
                        BuffPriority = _BuffPriority.Tier1Support
                    },
                    new LevelStat
                    {
                        Name = "Mire",
                        Level = 2,
                        Description = "Flings a volatile liquid that slows creeps by 28% for 5 seconds.",
                        Damage = 5000,
                        BuffPriority = _BuffPriority.Tier2Support
                    }
                },
                AOERadius = 300,
                CoolDown = 1,
                DamageType = 4,
                Level = 0,
                Range = 700,
                TargetPriority = _TargetPriority.Nearest,
                UserStandardTurrentRoutine = true
            });
            

            // Hail
            // Level 34: Hail
            // Comet
            towerList.Add(new ElementTower
            {
                Name = "Hail",
                Number = 33,
                Type = _TowerType.Hail,
                ElementList = new List<int>
                {
                    1,
                    5,
                    6
                },
                Tip = "Place it in the middle of the map. Its effect actually hits a wider area than its range, allowing it to potentially hit every creep on the map at once multiple times. Use it with Trickery to get even more shockwaves.",
                LevelStats = new List<LevelStat>
                {
                    new LevelStat
                    {
                        // Hail's AbilityRange of 1750 is larger than its Range of 1500, and its
                        // DamageMethod uses it as the shockwave radius around the tower.
                        Name = "Hail",
                        Level = 1,
                        Description =
                            "Has a 15% chance to deal x5 damage. Additionally, every 14 attacks, it fires a shockwave that hits a massive area.",
                        Damage = 800,
                        BuffPriority = _BuffPriority.Tier1Triple
                    },
                    new LevelStat
                    {
                        Name = "Comet",
                        Level = 2,
                        Description =
                            "Has a 15% chance to deal x5 damage. Additionally, every 14 attacks, it fires a shockwave that hits a massive area.",
                        Damage = 4000,
                        BuffPriority = _BuffPriority.Tier2Triple
                    }
                },
                AOERadius = 0,
                CoolDown = 0.66f,
                DamageType = 5,
                Level = 0,
                Range = 1500,
                TargetPriority = _TargetPriority.First,
                UserStandardTurrentRoutine = true,
                AbilityRange = 1750,
                DamageMethod = (damage, attack) =>
                {
                    // An AttackCount of 0 skips both the shockwave and the critical roll and
                    // returns base damage.
                    if (attack.AttackCount != 0)
                    {
                        // Every 14th attack (14, 28 and so on) becomes a shockwave instead of a
                        // normal hit; the > 0 test keeps negative counts out.
                        if ((attack.AttackCount > 0) && (attack.AttackCount % 14 == 0))
                        {
                            // The search is centred on the tower, not the target, with radius
                            // abilityRange, 1750 for Hail.
                            var targets = GameControl.GetUnitWithinRange<UnitCreep>(attack.SourceTower.thisT.position,
                                GameControl.CreepMask, attack.SourceTower.abilityRange, 0f, false);
                            // Each creep found gets its own roll, so one shockwave can hit some
                            // creeps for five times damage and others for base damage.
                            for (var i = 0; i < targets.Count; i++)
                            {
                                // dmg restarts from the base for each creep, so one creep's
                                // critical hit does not carry over to the next.
                                var dmg = damage;
                                // Random.value lies between 0 and 1 inclusive, so this gives about
                                // a 15% chance per creep. At level 1 a creep takes 800 or 4000.
                                if (UnityEngine.Random.value <= 0.15f)
                                {
                                    dmg = damage * 5;
                                }

                                // Damage goes straight to each creep through ApplyDamage with the
                                // tower's damageType. It is labelled with the tower level, for
                                // example "Hail Effect (lvl2)" at level 2.
                                targets[i].ApplyDamage(dmg, attack.SourceTower.damageType,
                                    "Hail Effect (lvl" + attack.SourceTower.level + ")", attack.SourceTower);
                            }

                            // Plays AbilitySound, which SetTowerProperties sets to HitSound when
                            // the tower has no separate ability sound.
                            AudioManager.PlaySound(attack.SourceTower.AbilitySound);

                            // Returning 0 means the triggering attack deals no normal damage; the
                            // shockwave has already damaged every creep in range, which may
                            // include the target.
                            return 0;
                        }
                        
                        // Ordinary attacks get the same 15% chance, drawn with Random.Range(0f,
                        // 1f), to deal five times damage: 800 becomes 4000 at level 1.
                        if (UnityEngine.Random.Range(0f, 1f) <= 0.15f)
                        {
                            damage *= 5;
                        }
                    }

                    return damage;
                }
            });
            
            // Quake
            // Level 35: Quake
            // Seism
            towerList.Add(new ElementTower
            {
                Name = "Quake",
                Number = 34,
                Type = _TowerType.Quake,
                ElementList = new List<int>
                {
                    2,
                    3,
                    4
                },
                Tip = "Place some of these on peninsulas, maximizing the number of creeps they can hit per attack. Pair it with Nova to help slow creeps down, and use Money or Nature Towers to help finish any that leak through.",
                LevelStats = new List<LevelStat>
                {
                    new LevelStat
                    {
                        // Quake's AbilityDamage is half of Damage, matching its Description. Its
                        // AbilityRange equals its Range of 700, so the effect covers the tower's
                        // reach.
                        Name = "Quake",
                        Level = 1,
                        Description = "Every attack has a 50% chance to deal 750 damage\u00A0to all creeps in this tower's range.",
                        Damage = 1500,
                        AbilityDamage = 750,
                        BuffPriority = _BuffPriority.Tier1Triple
                    },
                    new LevelStat
                    {
                        Name = "Seism",
                        Level = 2,
                        Description =
                            "Every attack has a 50% chance to 3750 damage\u00A0to all creeps in this tower's range.",
                        Damage = 7500,
                        AbilityDamage = 3750,
                        BuffPriority = _BuffPriority.Tier2Triple
                    }
                },
                AOERadius = 0,
                CoolDown = 0.66f,
                DamageType = 4,
                Level = 0,
                Range = 700,
                TargetPriority = _TargetPriority.First,
                UserStandardTurrentRoutine = true,
                AbilityRange = 700
            });
            

            // Nova
            // Level 36: Nova
            // Supernova
            towerList.Add(new ElementTower
            {
                Name = "Nova",
                Number = 35,
                Type = _TowerType.Nova,
                ElementList = new List<int>
                {
                    2,
                    3,
                    5
                },
                Tip = "Place it on peninsulas to maximize its slowing effect. Its damage isn’t that high, but it can seriously amplify the damage of splash towers, like Electricity, Flame, Vapor, Atom, and Runic towers.",
                LevelStats = new List<LevelStat>
                {
                    new LevelStat
                    {
                        // Nova is the second entry with UserStandardTurrentRoutine set to false.
                        // Its AbilityRange equals its Range of 700.
                        Name = "Nova",
                        Level = 1,
                        Description = "All creeps within its range are slowed by 12% for 3 seconds.",
                        Damage = 300,
                        BuffPriority = _BuffPriority.Tier1Support
                    },
                    new LevelStat
                    {
                        Name = "Supernova",
                        Level = 2,
                        Description = "All creeps within its range are slowed by 28% for 3 seconds.",
                        Damage = 1500,
                        BuffPriority = _BuffPriority.Tier2Support
                    }
                },
                AOERadius = 0,
                CoolDown = 1.5f,
                DamageType = 5,
                Level = 0,
                Range = 700,
                TargetPriority = _TargetPriority.Nearest,
                UserStandardTurrentRoutine = false,
                AbilityRange = 700
            });
            

            // Jinx
            // Level 37: Jinx
            // Voodoo
            towerList.Add(new ElementTower
            {
                Name = "Jinx",
                Number = 36,
                Type = _TowerType.Jinx,
                ElementList = new List<int>
                {
                    2,
                    3,
                    6
                },
                Tip = "Pair this with as many damage towers as you can. Good placement is essential, and stacking them in one area is pointless, because the curses don’t stack or refresh themselves. Spread two or three out among your defense, and creeps will take lots more damage.",
                LevelStats = new List<LevelStat>
                {
                    new LevelStat
                    {
                        // Jinx's AbilityMultiplier of 0.06 and 0.18 matches the 6% and 18% in its
                        // Description, and AbilityRange 300 matches the 300 AoE.
                        Name = "Jinx",
                        Level = 1,
                        Description =
                            "Curses creeps in 300 AoE, causing them to take 6% of the HP they lost since being cursed. Lasts 7.5 seconds and applies every 2.5 seconds.",
                        Damage = 3500,
                        AbilityMultiplier = 0.06f,
                        BuffPriority = _BuffPriority.Tier1Support
                    },
                    new LevelStat
                    {
                        Name = "Voodoo",
                        Level = 2,
                        Description =
                            "Curses creeps in 300 AoE, causing them to take 18% of the HP they lost since being cursed. Lasts 7.5 seconds and applies every 2.5 seconds.",
                        Damage = 17500,
                        AbilityMultiplier = 0.18f,
                        BuffPriority = _BuffPriority.Tier2Support
                    }
                },
                AOERadius = 0,
                CoolDown = 1f,
                DamageType = 6,
                Level = 0,
                Range = 700,
                TargetPriority = _TargetPriority.Nearest,
                UserStandardTurrentRoutine = true,
                AbilityRange = 300
            });
            

            // Money
            // Level 38: Money
            // Wealth
            towerList.Add(new ElementTower
            {
                Name = "Money",
                Number = 37,
                Type = _TowerType.Money,
                ElementList = new List<int>
                {
                    2,
                    4,
                    5
                },
                Tip = "Once you have a decent set-up with Electricity, Atom, Quake, Incantation, and/or Nova, build one or two of these to serve as finishers. They always shoot the lowest HP creep and deal very high damage, but they attack slow, making them unreliable as a primary tower.",
                LevelStats = new List<LevelStat>
                {
                    new LevelStat
                    {
                        // Money has no ability values; the bounty bonus in its Description appears
                        // here only as text.
                        Name = "Money",
                        Level = 1,
                        Description = "Every kill caused by this tower gives\u00A020%\u00A0more bounty.",
                        Damage = 7000,
                        BuffPriority = _BuffPriority.Tier1Triple
                    },
                    new LevelStat
                    {
                        Name = "Wealth",
                        Level = 2,
                        Description = "Every kill caused by this tower gives\u00A030%\u00A0more bounty.",
                        Damage = 35000,
                        BuffPriority = _BuffPriority.Tier2Triple
                    }
                },
                AOERadius = 0,
                CoolDown = 1.5f,
                DamageType = 4,
                Level = 0,
                Range = 1150,
                TargetPriority = _TargetPriority.Nearest,
                UserStandardTurrentRoutine = true
            });
            

            // Flamethrower
            // Level 39: Flamethrower
            // Flamespewer
            towerList.Add(new ElementTower
            {
                Name = "Flamethrower",
                Number = 38,
                Type = _TowerType.FlameThrower,
                ElementList = new List<int>
                {
                    2,
                    4,
                    6
                },
                Tip = "Most of its damage is caused by its effect, requiring creeps to die. If you clump the creeps up with Root or Muck, and then pair it with single-target towers like Magic or Haste, the explosion from its effect will cause massive damage.",
                LevelStats = new List<LevelStat>
                {
                    new LevelStat
                    {
                        // Flamethrower's AbilityDamage is a third of Damage (150 of 450) and
                        // equals the explosion figure in its Description, with AbilityRange 400.
                        Name = "Flamethrower",
                        Level = 1,
                        Description =
                            "All targets hit receive a stack of napalm. When the target dies, all napalm stacks explode, dealing 150 damage in a medium area.",
                        Damage = 450,
                        AbilityDamage = 150,
                        BuffPriority = _BuffPriority.Tier1Triple
                    },
                    new LevelStat
                    {
                        Name = "Flamespewer",
                        Level = 2,
                        Description =
                            "All targets hit receive a stack of napalm. When the target dies, all napalm stacks explode, dealing 750 damage in a medium area.",
                        Damage = 2250,
                        AbilityDamage = 750,
                        BuffPriority = _BuffPriority.Tier2Triple
                    }
                },
                AOERadius = 300,
                CoolDown = 0.66f,
                DamageType = 2,
                Level = 0,
                Range = 700,
                TargetPriority = _TargetPriority.Nearest,
                UserStandardTurrentRoutine = true,
                AbilityRange = 400
            });
            

            // Runic
            // Level 40: Runic
            // Occult
            towerList.Add(new ElementTower
            {
                Name = "Runic",
                Number = 39,
                Type = _TowerType.Runic,
                ElementList = new List<int>
                {
                    2,
                    5,
                    6
                },
                Tip = "The more clumped creeps are, the more damage this tower deals exponentially. Pair with as many slowing towers as you can, like Nova, Windstorm, Root, & Muck Towers",
                LevelStats = new List<LevelStat>
                {
                    new LevelStat
                    {
                        // Runic's Damage and AbilityDamage are equal (1200, 6000), with
                        // AbilityRange 150.
                        Name = "Runic",
                        Level = 1,
                        Description =
                            "For 3 seconds, this tower's attacks hit all creeps within a small area around the target. Cooldown of 9 seconds.",
                        Damage = 1200,
                        AbilityDamage = 1200,
                        BuffPriority = _BuffPriority.Tier1Triple
                    },
                    new LevelStat
                    {
                        Name = "Occult",
                        Level = 2,
                        Description =
                            "For 3 seconds, this tower's attacks hit all creeps within a small area around the target. Cooldown of 9 seconds.",
                        Damage = 6000,
                        AbilityDamage = 6000,
                        BuffPriority = _BuffPriority.Tier2Triple
                    }
                },
                AOERadius = 200,
                CoolDown = 1f,
                DamageType = 6,
                Level = 0,
                Range = 1150,
                TargetPriority = _TargetPriority.Nearest,
                UserStandardTurrentRoutine = true,
                AbilityRange = 150
            });
            

            // Incantation
            // Level 41: Incantation
            // Invocation
            towerList.Add(new ElementTower
            {
                Name = "Incantation",
                Number = 40,
                Type = _TowerType.Incantation,
                ElementList = new List<int>
                {
                    3,
                    4,
                    5
                },
                Tip = "As creeps die and the remaining ones become isolated, its effect becomes incredibly powerful, especially when paired with single-target towers like Ephemeral & Laser. Spread two or three throughout your defense.",
                LevelStats = new List<LevelStat>
                {
                    new LevelStat
                    {
                        // Incantation's BuffMultiplier values of 0.10 and 0.3 reach
                        // buffMultiplier. Its Description quotes several percentages, but only
                        // these two values are copied.
                        Name = "Incantation",
                        Level = 1,
                        Description =
                            "Causes creeps to take 18% increased damage if there are a couple of creeps nearby, but only 10% if there's more. Lasts 15 seconds.",
                        Damage = 550,
                        BuffMultiplier = 0.10f,
                        BuffPriority = _BuffPriority.Tier1Support
                    },
                    new LevelStat
                    {
                        Name = "Invocation",
                        Level = 2,
                        Description =
                            "Causes creeps to take 48% increased damage if there are a couple of creeps nearby, but only 23% if there's more. Lasts 15 seconds.",
                        Damage = 2750,
                        BuffMultiplier = 0.3f,
                        BuffPriority = _BuffPriority.Tier2Support
                    }
                },
                AOERadius = 200,
                CoolDown = 0.31f,
                DamageType = 3,
                Level = 0,
                Range = 900,
                TargetPriority = _TargetPriority.Nearest,
                UserStandardTurrentRoutine = true,
                AbilityRange = 900
            });
            

            // Root
            // Level 42: Root
            // Thorn
            towerList.Add(new ElementTower
            {
                Name = "Root",
                Number = 41,
                Type = _TowerType.Roots,
                ElementList = new List<int>
                {
                    3,
                    4,
                    6
                },
                Tip = "Its damage-over-time doesn’t do much, but its slowing effect can hit a large amount of creeps if placed right. Set it up like Ice, capable of hitting long sections of the path with its line-drive attacks, and pair it with Muck for even greater slowing.",
                LevelStats = new List<LevelStat>
                {
                    new LevelStat
                    {
                        // Root has Damage 0 at both levels, with its per-second figure in
                        // AbilityDamage (120, 600) and AbilityRange 300.
                        Name = "Root",
                        Level = 1,
                        Description =
                            "Causes all creeps hit in a line to be slowed by 12% and take 120 damage per second for 5 seconds.",
                        Damage = 0,
                        AbilityDamage = 120,
                        BuffPriority = _BuffPriority.Tier1Support
                    },
                    new LevelStat
                    {
                        Name = "Thorn",
                        Level = 2,
                        Description =
                            "Causes all creeps hit in a line to be slowed by 28% and take 600 damage per second for 5 seconds.",
                        Damage = 0,
                        AbilityDamage = 600,
                        BuffPriority = _BuffPriority.Tier2Support
                    }
                },
                AOERadius = 0,
                CoolDown = 1f,
                DamageType = 3,
                Level = 0,
                Range = 900,
                TargetPriority = _TargetPriority.Nearest,
                UserStandardTurrentRoutine = true,
                AbilityRange = 300
            });
            

            // Obliteration
            // Level 43: Obliteration
            // Annihilation
            towerList.Add(new ElementTower
            {
                Name = "Obliteration",
                Number = 42,
                Type = _TowerType.Obliteration,
                ElementList = new List<int>
                {
                    3,
                    5,
                    6
                },
                Tip = "Place it so the edge of its range can just barely reach a second path within its range, allowing its attacks to reach the maximum splash possible. It works as a fantastic bruiser tower, softening creeps so your single-target towers like Life & Disease can finish them off.",
                LevelStats = new List<LevelStat>
                {
                    new LevelStat
                    {
                        // Obliteration's AoeRadiusMethod ignores the incoming radius and computes
                        // a new one from how far the shot has travelled. It starts at 150, the
                        // same as the AOERadius copied to the tower.
                        Name = "Obliteration",
                        Level = 1,
                        Description = "The further the attack travels, the greater splash area it hits.",
                        Damage = 1400,
                        BuffPriority = _BuffPriority.Tier1Triple
                    },
                    new LevelStat
                    {
                        Name = "Annihilation",
                        Level = 2,
                        Description = "The further the attack travels, the greater splash area it hits.",
                        Damage = 7000,
                        BuffPriority = _BuffPriority.Tier2Triple
                    }
                },
                AOERadius = 150,
                CoolDown = 1.5f,
                DamageType = 6,
                Level = 0,
                Range = 1150,
                TargetPriority = _TargetPriority.Furthest,
                UserStandardTurrentRoutine = true,
                AoeRadiusMethod = (radius, hit) =>
                {
                    // Measures from the shot's start position to its current position, then
                    // multiplies by 64.5 before the comparison with 1150 below.
                    var distance = Vector3.Distance(hit.Shoot.GetPosition(), hit.Shoot.GetStartPosition()) *
                                   64.5f;
                    // The radius grows linearly from 150 to 450 and stops growing once the scaled
                    // distance reaches 1150. A scaled distance of 575 gives 150 + 300 * 0.5 = 300;
                    // 1150 or more gives 450; 0 gives 150.
                    radius = 150 + (300 * Mathf.Min(1, distance / 1150));
                    // The ability sound plays every time the radius is computed, so every hit that
                    // goes through this method triggers it.
                    AudioManager.PlaySound(hit.AttackInstance.srcTower.AbilitySound);
                    return radius;
                }
            });
            

            // Laser
            // Level 44: Laser
            // Phasor
            towerList.Add(new ElementTower
            {
                Name = "Laser",
                Number = 43,
                Type = _TowerType.Laser,
                ElementList = new List<int>
                {
                    4,
                    5,
                    6
                },
                Tip = "If this tower is shooting a creep with no other creeps nearby, it does insane single-target damage. It’s on par with Disease as a finisher tower, and having both at once is glorious overkill.",
                LevelStats = new List<LevelStat>
                {
                    new LevelStat
                    {
                        // Laser's AbilityRange of 200 is the area its DamageMethod searches for
                        // creeps near the target.
                        Name = "Laser",
                        Level = 1,
                        Description =
                            "For each creep in a medium area around the primary target, its damage is reduced by 10%, down to a minimum of 50%.",
                        Damage = 6000,
                        BuffPriority = _BuffPriority.Tier1Triple
                    },
                    new LevelStat
                    {
                        Name = "Phasor",
                        Level = 2,
                        Description =
                            "For each creep in a medium area around the primary target, its damage is reduced by 10%, down to a minimum of 50%.",
                        Damage = 30000,
                        BuffPriority = _BuffPriority.Tier2Triple
                    }
                },
                AOERadius = 0,
                CoolDown = 1f,
                DamageType = 5,
                Level = 0,
                Range = 900,
                TargetPriority = _TargetPriority.First,
                UserStandardTurrentRoutine = true,
                AbilityRange = 200,
                DamageMethod = (damage, attack) =>
                {
                    // Starts at no reduction, which is also what applies when there is no target.
                    var dmgReducePercentage = 0f;
                    if (attack.TargetUnit != null)
                    {
                        // Same search as Nature's: centred on the target and sized by the tower's
                        // abilityRange.
                        var creeps = GameControl.GetUnitWithinRange<UnitCreep>(attack.TargetUnit.thisT.position,
                            GameControl.CreepMask,
                            attack.SourceTower.abilityRange, 0f, false);
                        // The target itself is in the result, so it is subtracted: 4 creeps found
                        // means 3 neighbours and a 0.3 reduction.
                        dmgReducePercentage = (creeps.Count - 1) * 0.1f;
                    }

                    // The cap keeps at least half the damage: 7 creeps give 0.6, capped to 0.5, so
                    // 6000 becomes 3000.
                    dmgReducePercentage = Mathf.Min(0.5f, dmgReducePercentage);
                    // Without the cap in play, 6000 with a 0.3 reduction returns 6000 - 1800 =
                    // 4200.
                    return damage - damage * dmgReducePercentage;
                }
            });

            // The list holds 44 definitions: Arrow, Cannon and Periodic with one level, six
            // single-element towers with four levels, fifteen two-element towers with three, and
            // twenty three-element towers with two.
            return towerList;
        }
    }
}
