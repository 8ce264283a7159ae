using System.Collections.Generic;

namespace Assets.GameModes
{
    /// <summary>
    /// Settings of one game. The caller fills difficulty (0 Easy .. 4 Insane) and isInChaosMode;
    /// the mode template fills the rest. creepList holds one element per wave (-1 Composite,
    /// 0..5 Water..Darkness), creepAbilityList one ability per wave, and waves after upperBound
    /// pay no bounty.
    /// </summary>
    public class GameConfiguration
    {
        public int difficulty;
        public bool isInChaosMode;

        public float hpMultiplier;
        public float bountyMultiplier;

        public List<int> creepList;
        public List<_EleCreepSpecial> creepAbilityList;

        public int upperBound;
    }
}
