/*
 * Describes an element tower's definition: its identity, the elements it is made from, its stats
 * per level, its combat settings, and two functions that adjust damage and area radius. Level is
 * the only member that can be set, and TowerUtility.GetElementTower sets it from a placed tower.
 */
using System;
using System.Collections.Generic;
using TDTK;

namespace Assets.TowerDefinitions
{
    public interface IElementTower
    {
        string Name { get; }
        int Number { get; }
        EleTD._TowerType Type { get; }
        List<int> ElementList { get; }
        string Tip { get; }

        List<LevelStat> LevelStats { get; }

        float AOERadius { get; }
        float CoolDown { get; }
        int DamageType { get; }
        int Level { get; set; }
        float Range { get; }
        float MinRange { get; }
        TDTK._TargetPriority TargetPriority { get; }
        bool UserStandardTurrentRoutine { get; }
        float AbilityRange { get; }
        float AbilityEffectMultiplier { get; }
        
        LevelStat GetLevelStats();

        Func<float, Attack, float> DamageMethod { get; }
        Func<float, HitShoot, float> AoeRadiusMethod { get; }
    }
}
