using System.Collections.Generic;
using TDTK;
using UnityEngine;

namespace Assets.GameModes
{
    /// <summary>
    /// Express: 30 waves and no boss waves. Rule: a creep of wave index i (0-based) has
    /// 100 * 1.25^i HP, times 1 + 0.25 per difficulty level; a kill on wave w (1-based) pays
    /// (4 + 2w) gold, times 1 + 0.1 per difficulty level; elements run Composite, Water, Fire,
    /// Nature, Earth, Light, Darkness from wave 1 and round again; every 2nd wave has an ability,
    /// in the order Healing, Fast, Undead, Regen, Mechanical, Avenger, TimeLapse; chaos mode draws
    /// each wave's element and ability at random; every 3rd wave pays one mana; the pause before
    /// the first wave and after each mana wave is 20 s less 2 s per difficulty level, any other
    /// pause 8 s.
    /// </summary>
    public class ExpressModeTemplate : IModeTemplate
    {
        private const int waveCount = 30;

        private List<float> hpList = new List<float>();

        public GameConfiguration SetupMultiplier(GameConfiguration config)
        {
            config.hpMultiplier = 1f + 0.25f * config.difficulty;
            config.bountyMultiplier = 1f + 0.1f * config.difficulty;
            return config;
        }

        public GameConfiguration SetupHPList(GameConfiguration config)
        {
            hpList = new List<float>();
            for (int i = 0; i < waveCount; i++)
            {
                hpList.Add(Mathf.Round(100f * Mathf.Pow(1.25f, i)));
            }
            return config;
        }

        public GameConfiguration SetupUnitList(GameConfiguration config)
        {
            config.creepList = new List<int>();
            for (int i = 0; i < waveCount; i++)
            {
                config.creepList.Add(config.isInChaosMode ? UnityEngine.Random.Range(-1, 6) : i % 7 - 1);
            }
            return config;
        }

        /// <summary>
        /// _EleCreepSpecial values 1 to 7 are Healing to TimeLapse, and 0 is None.
        /// </summary>
        public GameConfiguration SetupAbility(GameConfiguration config)
        {
            config.creepAbilityList = new List<_EleCreepSpecial>();
            for (int i = 0; i < waveCount; i++)
            {
                if (config.isInChaosMode)
                    config.creepAbilityList.Add((_EleCreepSpecial)UnityEngine.Random.Range(0, 8));
                else
                    config.creepAbilityList.Add(i % 2 == 1 ? (_EleCreepSpecial)(i / 2 % 7 + 1) : _EleCreepSpecial.None);
            }
            return config;
        }

        public GameConfiguration SetupRemainingValues(GameConfiguration config)
        {
            config.upperBound = waveCount;
            return config;
        }

        /// <summary>
        /// waveId is the number of waves cleared so far, 0 before the first wave.
        /// </summary>
        public int GetDelay(int waveId, int difficulty)
        {
            if (waveId % 3 == 0)
                return 20 - 2 * difficulty;
            return 8;
        }

        public float GetWaveHp(int waveId)
        {
            return hpList[waveId];
        }

        public int GetStartMana()
        {
            return 2;
        }

        public Wave SetMana(Wave currentWave)
        {
            currentWave.mana = (currentWave.waveID % 3 == 0) ? 1 : 0;
            return currentWave;
        }

        public int CalculateBounty(float bountyMultiplier, int waveId)
        {
            return Mathf.RoundToInt((4 + 2 * waveId) * bountyMultiplier);
        }
    }
}
