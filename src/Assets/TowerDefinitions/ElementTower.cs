using System;
using System.Collections.Generic;
using System.Linq;
using TDTK;

namespace Assets.TowerDefinitions
{
    /// <summary>
    /// One tower definition with the stats of each of its levels.
    /// </summary>
    public class ElementTower : IElementTower
    {
        public string Name { get; set; }
        public int Number { get; set; }
        public EleTD._TowerType Type { get; set; }
        public List<int> ElementList { get; set; }
        public string Tip { get; set; }

        public List<LevelStat> LevelStats { get; set; }

        public float AOERadius { get; set; }
        public float CoolDown { get; set; }
        public int DamageType { get; set; }
        public int Level { get; set; }
        public float Range { get; set; }
        public float MinRange { get; set; }
        public TDTK._TargetPriority TargetPriority { get; set; }
        public bool UserStandardTurrentRoutine { get; set; }
        public float AbilityRange { get; set; }
        public float AbilityEffectMultiplier { get; set; }

        /// <summary>
        /// The stat whose Level equals the current Level, or a default stat when there is none.
        /// </summary>
        public LevelStat GetLevelStats()
        {
            return LevelStats.FirstOrDefault(x => x.Level == Level) ?? new LevelStat();
        }

        public Func<float, Attack, float> DamageMethod { get; set; }
        public Func<float, HitShoot, float> AoeRadiusMethod { get; set; }
    }
}
