using UnityEngine;

namespace Assets.GameModes
{
    /// <summary>
    /// Express: 30 waves and no boss waves. A creep of wave index i has 100 * 1.25^i HP; a kill on
    /// wave w (1-based) pays 4 + 2w gold; every 2nd wave has an ability; every 3rd wave pays one
    /// mana; the long pause is 20 s; two start mana.
    /// </summary>
    public class ExpressModeTemplate : ModeTemplate
    {
        public ExpressModeTemplate() : base(30, 30, 100f, 1.25f, 2, 3, 20, 2) { }

        public override int CalculateBounty(float bountyMultiplier, int waveId)
        {
            return Mathf.RoundToInt((4 + 2 * waveId) * bountyMultiplier);
        }
    }
}
