namespace Assets.TowerDefinitions
{
    /// <summary>
    /// Stats of one level of a tower. Level is 1-based. BuffPriority starts at None, so a stat
    /// that sets none is never picked first for a buff.
    /// </summary>
    public class LevelStat
    {
        public string Name { get; set; }
        public int Level { get; set; }
        public string Description { get; set; }
        public float Damage { get; set; }
        public float AbilityDamage { get; set; }
        public float AbilityMultiplier { get; set; }
        public float BuffMultiplier { get; set; }
        public _BuffPriority BuffPriority { get; set; } = _BuffPriority.None;
    }
}
