/*
 * Contract for a game mode. Each Setup method takes a GameConfiguration and returns one, so the
 * calls can be chained, and the other methods answer per-wave questions about delay, creep HP,
 * starting mana and bounty.
 */
using TDTK;

namespace Assets.GameModes
{
    public interface IModeTemplate
    {
        GameConfiguration SetupMultiplier(GameConfiguration config);
        GameConfiguration SetupHPList(GameConfiguration config);
        GameConfiguration SetupUnitList(GameConfiguration config);
        GameConfiguration SetupAbility(GameConfiguration config);
        GameConfiguration SetupRemainingValues(GameConfiguration config);

        int GetDelay(int waveId, int difficulty);
        float GetWaveHp(int waveId);
        int GetStartMana();
        Wave SetMana(Wave currentWave);
        int CalculateBounty(float bountyMultiplier, int waveId);
    }
}
