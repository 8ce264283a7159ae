/*
 * Buff order starting at 1. GetBuffTarget prefers lower values, and IsBuffAble rejects the last
 * two.
 */
namespace Assets.TowerDefinitions
{
    public enum _BuffPriority
    {
        Tier4Special = 1,
        Tier3Dual,
        Tier2Triple,
        Tier2Support,
        Tier3Single,
        Tier2Dual,
        Tier1Triple,
        Tier1Support,
        Tier2Single,
        Tier1Dual,
        Tier1Single,
        None,
        NonBuffable
    }
}
