using UnityEngine;
using System.Collections.Generic;

using TDTK;
using EleTD;

/// <summary>
/// Element bosses. Summoning one costs a mana; the boss walks the creep path and, when killed,
/// gives the player a level of its element. A boss of element e (0..5) has that element's armour
/// and the boss sprite of the element level it grants.
/// </summary>
public class EleBossManager {
	
	private static List<UnitCreep> bossList=new List<UnitCreep>();
	
	public static void SpawnBoss(int element){
		GameControl.GainMana(-1);
		LoadSpawnBoss(element);
	}
	
	/// <summary>
	/// Puts the boss in play at no cost, as a saved game brings it back. A boss has ten times the
	/// HP of the current wave's creeps for each element level it grants, and walks slower than
	/// they do.
	/// </summary>
	public static UnitCreep LoadSpawnBoss(int element){
		int level=EleLogic.GetPlayerElementProgress(element);
		int waveIndex=Mathf.Max(0, SpawnManager.GetCurrentWaveID());
		
		SubWave subWave=new SubWave();
		subWave.HP=EleSpawnInfo.GetCreepHP(waveIndex)*10*(level+1);
		subWave.spd=3;
		subWave.eleType=element+1;
		
		CreepSpritePair pair=_CreepSpriteManager.GetBossSprite(element+1, level);
		subWave.spriteF=pair.spriteF;
		subWave.spriteB=pair.spriteB;
		subWave.spriteScale=pair.scale;
		
		UnitCreep boss=SpawnManager.SpawnCreep(subWave, SpawnManager.GetCurrentWaveID());
		boss.isEleBoss=element;
		
		bossList.Add(boss);
		
		return boss;
	}
	
	public static UnitCreep GetActiveBoss(){
		bossList.RemoveAll(x => x==null);
		return bossList.Count>0 ? bossList[0] : null;
	}
	
	/// <summary>
	/// Called as a boss dies: the player gains its element. A boss gone off an open path gives
	/// nothing.
	/// </summary>
	public static void UnitDestroyed(){
		for(int i=bossList.Count-1; i>=0; i--){
			if(bossList[i]==null || !bossList[i].thisObj.activeInHierarchy) bossList.RemoveAt(i);
			else if(bossList[i].dead){
				EleLogic.GainElement(bossList[i].isEleBoss);
				bossList.RemoveAt(i);
			}
		}
	}
}
