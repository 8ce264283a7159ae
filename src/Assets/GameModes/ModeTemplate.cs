using System.Collections.Generic;
using TDTK;
using UnityEngine;

namespace Assets.GameModes
{
    /// <summary>
    /// The steps both modes share, set by each mode's numbers. Elements run Composite, Water, Fire,
    /// Nature, Earth, Light, Darkness from wave 1 and round again; every abilityEvery-th wave has an
    /// ability, in the order Healing, Fast, Undead, Regen, Mechanical, Avenger, TimeLapse; chaos mode
    /// draws each wave's element and ability at random; every manaEvery-th wave pays one mana; the
    /// pause before the first wave and after each mana wave is longDelay s less 2 s per difficulty
    /// level, any other pause 8 s. HP rises by 1 + 0.25 and bounty by 1 + 0.1 per difficulty level.
    /// </summary>
    public abstract class ModeTemplate : IModeTemplate
    {
        private readonly int waveCount, hpCount, abilityEvery, manaEvery, longDelay, startMana;
        private readonly float hpBase, hpGrowth;

        private List<float> hpList = new List<float>();

        protected ModeTemplate(int waveCount, int hpCount, float hpBase, float hpGrowth, int abilityEvery, int manaEvery, int longDelay, int startMana)
        {
            this.waveCount = waveCount;
            this.hpCount = hpCount;
            this.hpBase = hpBase;
            this.hpGrowth = hpGrowth;
            this.abilityEvery = abilityEvery;
            this.manaEvery = manaEvery;
            this.longDelay = longDelay;
            this.startMana = startMana;
        }

        public GameConfiguration SetupMultiplier(GameConfiguration config)
        {
            config.hpMultiplier = 1f + 0.25f * config.difficulty;
            config.bountyMultiplier = 1f + 0.1f * config.difficulty;
            return config;
        }

        /// <summary>
        /// A creep of wave index i (0-based) has hpBase * hpGrowth^i HP.
        /// </summary>
        public GameConfiguration SetupHPList(GameConfiguration config)
        {
            hpList = new List<float>();
            for (int i = 0; i < hpCount; i++)
            {
                hpList.Add(Mathf.Round(hpBase * Mathf.Pow(hpGrowth, i)));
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
                    config.creepAbilityList.Add(i % abilityEvery == abilityEvery - 1 ? (_EleCreepSpecial)(i / abilityEvery % 7 + 1) : _EleCreepSpecial.None);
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
            if (waveId % manaEvery == 0)
                return longDelay - 2 * difficulty;
            return 8;
        }

        public float GetWaveHp(int waveId)
        {
            return hpList[waveId];
        }

        public int GetStartMana()
        {
            return startMana;
        }

        public Wave SetMana(Wave currentWave)
        {
            currentWave.mana = (currentWave.waveID % manaEvery == 0) ? 1 : 0;
            return currentWave;
        }

        public abstract int CalculateBounty(float bountyMultiplier, int waveId);
    }
}
