/*
 * Builds each wave's creep definition for the spawner, and holds the ability indicator and effect
 * prefabs that other code reads through static getters on one instance. Awake stores that
 * instance, has the game mode fill a configuration with HP and bounty multipliers, per-wave
 * element and ability lists and a bounty cutoff, then pre-pools the assigned indicators. _GetWave
 * turns a zero-based wave id into a SubWave whose count, interval and speed depend on the current
 * map, with HP, element, ability and bounty drawn from the mode and those lists. In classic mode,
 * waves past 55 become escalating composite boss waves whose ability is also kept statically for
 * GetWaveAbility. Every static call needs Awake to have run first.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.GameModes;
using System.Linq;

public class EleSpawnInfo : MonoBehaviour
{

    public GameObject creepPrefab;


    /// <summary>
    /// Per-wave element values indexed by zero-based wave; _GetWaveTypeIndex adds one to a stored
    /// value to get the creep type it returns.
    /// </summary>
    private List<int> typeList = new List<int>();
    /// <summary>
    /// Per-wave special abilities indexed by zero-based wave, filled from the mode configuration in
    /// Awake or replaced through SetCreepABList.
    /// </summary>
    private List<_EleCreepSpecial> creepABList = new List<_EleCreepSpecial>();

    [Header("Abilities Effect")]
    public GameObject healingIndicator;
    public GameObject fastIndicator;
    public GameObject undeadIndicator;
    public GameObject swarmIndicator;
    public GameObject imageIndicator;
    public GameObject mechanicalIndicator;
    public GameObject avengerIndicator;
    public GameObject timelapseIndicator;
    public GameObject bulkyIndicator;
    public GameObject avengerHitEffect;
    public GameObject healingEffect;
	public GameObject undeadEffect;
	public GameObject timelapseEffect;
    /// <summary>
    /// Holds the ability of the most recently built classic boss wave, so GetWaveAbility can answer
    /// for indices past the end of creepABList.
    /// </summary>
    private static _EleCreepSpecial bossAbility;
    private float HPMultiplier;
    private float bountyMultiplier;
    private int upperBound;
    private IModeTemplate mode;

    /// <summary>
    /// Assigned in Awake; each static accessor below reads through it.
    /// </summary>
    private static EleSpawnInfo instance = null;

    public static GameObject GetCreepPrefab()
    {
        return instance.creepPrefab;
    }

    public static GameObject GetHealingIndicator()
    {
        return instance.healingIndicator;
    }

    public static GameObject GetFastIndicator()
    {
        return instance.fastIndicator;
    }

    public static GameObject GetUndeadIndicator()
    {
        return instance.undeadIndicator;
    }

    public static GameObject GetSwarmIndicator()
    {
        return instance.swarmIndicator;
    }

    public static GameObject GetImageIndicator()
    {
        return instance.imageIndicator;
    }

    public static GameObject GetMechanicalIndicator()
    {
        return instance.mechanicalIndicator;
    }

    public static GameObject GetRegenIndicator()
    {
        return instance.swarmIndicator;
    }

    public static GameObject GetAvengerIndicator()
    {
        return instance.avengerIndicator;
    }

    public static GameObject GetBulkyIndicator()
    {
        return instance.bulkyIndicator;
    }

    public static GameObject GetTimelapseIndicator()
    {
        return instance.timelapseIndicator;
    }

    public static GameObject GetAvengerHitEffect()
    {
        return instance.avengerHitEffect;
    }

    public static GameObject GetHealingEffect()
    {
        return instance.healingEffect;
    }

    public static GameObject GetUndeadEffect()
    {
        return instance.undeadEffect;
    }

    public static GameObject GetTimelapseEffect()
    {
        return instance.timelapseEffect;
    }


    void Awake()
    {
        instance = this;

        // Difficulty and chaos flag go in, and SetupGame returns the same config with multipliers,
        // lists and the bounty cutoff filled for the chosen mode.
        Assets.GameModes.GameConfiguration config = new Assets.GameModes.GameConfiguration()
        {
            difficulty = EleTD.EleMode.GetDifficulty(),
            isInChaosMode = EleTD.EleMode.InChaosMode()
        };
        mode = GetMode();
        config = GameMode.SetupGame(config, mode);

        this.HPMultiplier = config.hpMultiplier;
        this.bountyMultiplier = config.bountyMultiplier;
        this.typeList = config.creepList;
        this.creepABList = config.creepAbilityList;
        this.upperBound = config.upperBound;

        // Each indicator that is assigned in the inspector gets a pool of 30 copies; unassigned
        // ones are skipped.
        if (healingIndicator != null)
        {
            ObjectPoolManager.New(healingIndicator, 30);
        }
        if (fastIndicator != null)
        {
            ObjectPoolManager.New(fastIndicator, 30);
        }
        if (undeadIndicator != null)
        {
            ObjectPoolManager.New(undeadIndicator, 30);
        }
        if (swarmIndicator != null)
        {
            ObjectPoolManager.New(swarmIndicator, 30);
        }
        if (imageIndicator != null)
        {
            ObjectPoolManager.New(imageIndicator, 30);
        }
        if (mechanicalIndicator != null)
        {
            ObjectPoolManager.New(mechanicalIndicator, 30);
        }
        if (timelapseIndicator != null)
        {
            ObjectPoolManager.New(timelapseIndicator, 30);
        }
        if (avengerIndicator != null)
        {
            ObjectPoolManager.New(avengerIndicator, 30);
        }
        if (bulkyIndicator != null)
        {
            ObjectPoolManager.New(bulkyIndicator, 30);
        }
        if (timelapseEffect != null)
        {
            ObjectPoolManager.New(timelapseEffect, 30);
        }
    }

    /// <summary>
    /// Classic mode gets the classic template, and any other mode falls back to the express one.
    /// </summary>
    public IModeTemplate GetMode()
    {
        IModeTemplate result = null;
        if (EleTD.EleMode.InClassicMode())
        {
            result = new ClassicModeTemplate();
        }
        else
        {
            result = new ExpressModeTemplate();
        }
        return result;
    }

    public static TDTK.Wave GetWave(int waveID)
    {
        return instance._GetWave(waveID);
    }

    public TDTK.Wave _GetWave(int waveID)
    {
        if (EleTD.EleMode.InCampaign())
        {
            return EleTD.EleCampaign.GetWave(waveID);
        }

        // Callers pass a zero-based id; from here on waveID is the one-based wave number shown to
        // the player.
        waveID++; //actual wave

        int maxBossWaveId = EleTD.EleMode.InExpressMode() ? 29 : 54;
        //index minus 1
        int indexMinusOne = Mathf.Min(waveID - 1, maxBossWaveId);
        float hp = mode.GetWaveHp(indexMinusOne);
        TDTK.SubWave sw1 = new TDTK.SubWave();
        // Maps 0 to 3 have their own count, interval and speed; any other map index uses the same
        // values as map 0.
        int mapIndex = ELETD_UI.UIM_Play1.currentMapIndex;
        if (mapIndex == 0)
        {
            sw1.count = 30; sw1.interval = 0.5f;
            sw1.spd = 4.6f;
        }
        else if (mapIndex == 1)
        {
            sw1.count = 30; sw1.interval = 0.55f;
            sw1.spd = 4.4f;
        }
        else if (mapIndex == 2)
        {
            sw1.count = 33; sw1.interval = 0.45f;
            sw1.spd = 5.0f;
        }
        else if (mapIndex == 3)
        {
            sw1.count = 30; sw1.interval = 0.4f;
            sw1.spd = 5.2f;
        }
        else
        {
            sw1.count = 30; sw1.interval = 0.5f;
            sw1.spd = 4.6f;
        }
        // Base HP from the mode is scaled by the configured HP multiplier.
        sw1.HP = hp * HPMultiplier;
        sw1.life = 1;
        sw1.specialAB = creepABList[indexMinusOne];
        sw1.eleType = GetWaveTypeIndex(indexMinusOne);
        //bounty
        sw1.SetValue(waveID <= upperBound ? mode.CalculateBounty(this.bountyMultiplier, waveID) : 0);
        TDTK.Wave wave = new TDTK.Wave(waveID, sw1);

        //add addtional mana
        wave = mode.SetMana(wave);


        //boss creeps
        if (EleTD.EleMode.InClassicMode() && wave.waveID > 55)
        {
            // Classic waves above 55 are boss waves; e.g. waveID 58 is boss 3, HP times 1.2^3 =
            // 1.728, three lives, zero bounty, and ability index (58 - 56) % 7 = 2, Mechanical.
            Debug.Log("boss wave " + (wave.waveID - 55));
            _CreepSpriteManager.SetupInfiniteBossSprite(sw1);
            sw1.HP = sw1.HP * (float)System.Math.Pow(1.2, wave.waveID - 55);
            sw1.life = 3;
            sw1.eleType = TDTK.CreepType.Composite;
            sw1.value = new List<int> { 0, 0 };
            sw1.specialAB = GetBossWaveAbility(wave.waveID);
            bossAbility = sw1.specialAB;
        }
        else
        {
            _CreepSpriteManager.SetupSprite(GetWaveTypeIndex(indexMinusOne), sw1);
        }
        return wave;
    }

    /// <summary>
    /// Boss Wave Ability
    /// </summary>
    private _EleCreepSpecial GetBossWaveAbility(int waveID)
    {
        // Cycles seven abilities starting at wave 56; it is only called with waveID above 55, so
        // the remainder stays in 0 to 6.
        int cycleIndex = (waveID - 56) % 7;
        if (cycleIndex == 0)
        {
            return _EleCreepSpecial.TimeLapse;
        }
        else if (cycleIndex == 1)
        {
            return _EleCreepSpecial.Avenger;
        }
        else if (cycleIndex == 2)
        {
            return _EleCreepSpecial.Mechanical;
        }
        else if (cycleIndex == 3)
        {
            return _EleCreepSpecial.Undead;
        }
        else if (cycleIndex == 4)
        {
            return _EleCreepSpecial.Fast;
        }
        else if (cycleIndex == 5)
        {
            return _EleCreepSpecial.Healing;
        }
        else if (cycleIndex == 6)
        {
            return _EleCreepSpecial.Regen;
        }
        return _EleCreepSpecial.None;
    }

    static public _EleCreepSpecial GetWaveAbility(int index)
    {
        // Indices outside the list, such as boss waves, fall back to the last boss ability built,
        // which stays at its default until a boss wave has been built.
        if (index < 0 || index >= instance.creepABList.Count)
        {
            return bossAbility;
        }
        return instance.creepABList[index];
    }

    static public string GetWaveType(int index)
    {
        return instance._GetWaveType(index);
    }

    public string _GetWaveType(int index)
    {
        // Indices past the type list are reported as Composite without a lookup.
        if (index >= typeList.Count)
        {
            return "Composite";
        }
        int typeInd = GetWaveTypeIndex(index);
        if (typeInd == TDTK.CreepType.Composite)
        {
            return "Composite";
        }
        else
        {
            // Undoes the one added in _GetWaveTypeIndex so the stored value can be cast to the
            // element enum for its name.
            return ((EleTD._BaseElement)(typeInd - 1)).ToString();
        }
    }

    public static int GetWaveTypeIndex(int index)
    {
        return instance._GetWaveTypeIndex(index);
    }

    public int _GetWaveTypeIndex(int index)
    {
        // Out-of-range indices clamp to the first or last entry, so later waves repeat the final
        // element.
        index = Mathf.Clamp(index, 0, typeList.Count - 1);
        return typeList[index] + 1;
    }

    public static int GetDurationToNextWave(int waveId)
    {
        int result = 8;
        int Difficulty = EleTD.EleMode.GetDifficulty();

        // In rush mode there is no delay, except classic waves below 60 that are multiples of 5,
        // which get 30.
        if (EleTD.EleMode.InRushMode())
        {
            if (EleTD.EleMode.InClassicMode() && waveId < 60 && waveId % 5 == 0)
                return 30;
            return 0;
        }

        // Static, so it builds its own template instead of reading the instance's mode; the delay
        // comes from that template for this wave and difficulty.
        IModeTemplate mode = null;
        if (EleTD.EleMode.InClassicMode())
        {
            mode = new ClassicModeTemplate();
        }
        else
        {
            mode = new ExpressModeTemplate();
        }
        result = mode.GetDelay(waveId, Difficulty);
        return result;
    }



    public static List<int> GetTypeList()
    {
        return instance.typeList;
    }

    /// <summary>
    /// Replaces the list reference itself, so waves built after this call read the new list.
    /// </summary>
    public static void SetTypeList(List<int> list)
    {
        instance.typeList = list;
    }


    public static List<_EleCreepSpecial> GetCreepABList()
    {
        return instance.creepABList;
    }

    public static void SetCreepABList(List<_EleCreepSpecial> list)
    {
        instance.creepABList = list;
    }


    /// <summary>
    /// Unlike _GetWave, the HP index clamps at 55 regardless of mode, and indices above 55 grow by
    /// 1.2 per step, e.g. waveIndex 57 gives HP(55) times the multiplier times 1.44.
    /// </summary>
    public static float GetCreepHP(int waveIndex)
    {
        float result = instance.mode.GetWaveHp(Mathf.Clamp(waveIndex, 0, 55));
        result *= instance.HPMultiplier;
        if (waveIndex > 55)
        {
            result *= (float)System.Math.Pow(1.2, waveIndex - 55);
        }
        return result;
    }
}
