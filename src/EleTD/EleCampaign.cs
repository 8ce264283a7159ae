/*
 * Sets up and runs a campaign level. SetupCampaign stores the level, sets starting resources and
 * mana, marks one random element with progress 1 from level 2 on, and chooses which tower kinds
 * are allowed. GetWave and GetSubWave then build each wave from fixed creep stats for that level,
 * and the wave-ID methods set where each level starts and ends. Every method reads the shared
 * static level, and GetWave uses mode, so SetupCampaign must run first.
 */
using UnityEngine;
using TDTK;


using System.Collections.Generic;
using Assets.GameModes;

namespace EleTD {
public class EleCampaign : MonoBehaviour
{
	//this class implements the logic for the Campaign mode
	
	//example of setting up manual wave
	//SubWave is created through function GetSubWave
	//adding subwave to wave requires creating new wave through function GetWave
    private static IModeTemplate mode;
	
	public EleCampaign(){
		
	}

    private static int level = 0;

    public static void SetupCampaign(int lvl)
    {
        level = lvl;
        // Each level withholds only some towers; the rest are allowed, whatever the level before allowed.
        EleMode.allowElementTower = true;
        EleMode.allowPeriodicTower = true;
        EleMode.allowCombineTower = true;
        if (level == 1)
        {
            List<int> resVal = new List<int> { 150, 0 };
            ResourceManager.SetResourceVal(resVal);
            TDTK.GameControl.SetStartMana(0);
            TDTK.GameControl.SetMana(0);
            EleMode.allowElementTower = false;
            EleMode.allowPeriodicTower = false;
            EleMode.allowCombineTower = false;
        }
        else if (level == 2)
        {
            List<int> resVal = new List<int> { 300, 0 };
            ResourceManager.SetResourceVal(resVal);
            TDTK.GameControl.SetStartMana(0);
            TDTK.GameControl.SetMana(0);
            // Random.Range with ints leaves out the upper bound, so the element index is 0 to 5.
            EleLogic.SetPlayerElementProgress(Random.Range(0, 6), 1);
            EleMode.allowPeriodicTower = false;
            EleMode.allowCombineTower = false;
        }
        else
        {
            List<int> resVal = new List<int> { 500, 0 };
            ResourceManager.SetResourceVal(resVal);
            TDTK.GameControl.SetStartMana(0);
            TDTK.GameControl.SetMana(0);
            int randomval = Random.Range(0, 6);
            EleLogic.SetPlayerElementProgress(randomval, 1);
            EleMode.allowPeriodicTower = false;
        }
        // GetWave relies on this template to set each wave's mana.
        mode = new ClassicModeTemplate();
    }

    public static Wave GetWave(int waveID)
    {
        // Wave numbers are one-based, so waveID 0 becomes wave 1.
        Wave wave = new Wave(waveID+1, GetSubWave(waveID));
        wave = mode.SetMana(wave);
        return wave;
    }
    public static SubWave GetSubWave(int waveID)
    {
        SubWave subWave = new SubWave();
        int prefabIdx = -1;
        if (level == 1)
        {
            // Creep sprites cycle through seven indices, so wave 9 uses index 2.
            prefabIdx = waveID % 7;
            subWave.count = 10;
            subWave.HP = 30;
            subWave.spd = 4.5f;
            subWave.interval = 0.5f;
            // Creep value grows with the wave, so waveID 4 gives 10.
            subWave.SetValue((waveID + 1) * 2);
        }
        else if (level == 2)
        {
            prefabIdx = waveID % 7;
            subWave.count = 15;
            subWave.HP = 40;
            subWave.spd = 4.5f;
            subWave.interval = 0.5f;
            subWave.SetValue((waveID + 1) * 2);
        }
        else if (level == 3)
        {
            prefabIdx = waveID % 7;
            subWave.count = 15;
            subWave.HP = 50;
            subWave.spd = 4.5f;
            subWave.interval = 0.5f;
            subWave.SetValue((waveID + 1) * 2);
        }
        // Levels other than 1 to 3 leave the index at -1 and use these defaults, with value
        // waveID*2 (waveID 0 gives 0).
        if (prefabIdx == -1)
        {
            prefabIdx = 0;
            subWave.count = 15;
            subWave.HP = 50;
            subWave.spd = 4.5f;
            subWave.interval = 0.5f;
            subWave.SetValue(waveID * 2);
        }

        _CreepSpriteManager.SetupSprite(prefabIdx, subWave);
        return subWave;
    }
    public static int GetStartingWaveID()
    {
        if (level == 1) return 0;
        if (level == 2) return 4;
        if (level == 3) return 9;
        return 0;
    }
    public static bool IsAllWaveCleared(int waveIdx = -1)
    {
        if (waveIdx < 0) waveIdx = SpawnManager.GetCurrentWaveID();
        // Adding 2 and then subtracting 1 means the test is index+1 against the limit. Level 1
        // ends at index 4, level 2 at index 9 and level 3 at index 14, so from the starting IDs
        // they run 5, 6 and 6 waves.
        waveIdx += 2;
        if (level == 1 && waveIdx - 1 >= 5) return true;
        if (level == 2 && waveIdx - 1 >= 10) return true;
        if (level == 3 && waveIdx - 1 >= 15) return true;
        return false;
    }
    public static void AllWaveCleared()
    {
        Debug.Log("AllWaveCleared");
        // On level 1, and on any level not listed, clearing all waves does not call GameWon.
        if (level == 1) { }
        else if (level == 2)
        {
            GameControl.GameWon();
        }
        else if (level == 3) { GameControl.GameWon(); }
        else if (level == 4) { GameControl.GameWon(); }
        else if (level == 5) { GameControl.GameWon(); }
    }
}
}
