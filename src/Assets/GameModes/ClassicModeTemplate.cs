using UnityEngine;

namespace Assets.GameModes
{
    /// <summary>
    /// Classic: 55 waves, then the endless boss waves that EleSpawnInfo builds. A creep of wave
    /// index i has 70 * 1.13^i HP, with one entry more than the waves, as the wave preview reads
    /// index 55 for the boss waves; a kill on wave w (1-based) pays 2 + w gold; every 3rd wave has
    /// an ability; every 5th wave pays one mana; the long pause is 30 s; one start mana.
    /// </summary>
    public class ClassicModeTemplate : ModeTemplate
    {
        public ClassicModeTemplate() : base(55, 56, 70f, 1.13f, 3, 5, 30, 1) { }

        public override int CalculateBounty(float bountyMultiplier, int waveId)
        {
            return Mathf.RoundToInt((2 + waveId) * bountyMultiplier);
        }
    }
}
