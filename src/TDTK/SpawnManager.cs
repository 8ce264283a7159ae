using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using EleTD;

namespace TDTK {
	/// <summary>
	/// Runs the waves. The current wave ID starts at -1 and counts from 0; it still names the wave
	/// just beaten while that wave's clear is handled. A wave is cleared once every creep of it is
	/// destroyed; then the countdown to the next wave runs, during which InBetweenWave is true.
	/// </summary>
	public class SpawnManager : MonoBehaviour {
		public delegate void NewWaveHandler(int waveID);
		public static event NewWaveHandler onNewWaveE;
		
		public delegate void WaveClearedHandler();
		public static event WaveClearedHandler onWaveClearedE;
		
		public delegate void BeatWaveHandler(float playTime);
		public static event BeatWaveHandler onBeatWaveE;
		
		public PathTD defaultPath;
		
		private int currentWaveID=-1;
		private Wave currentWave;
		
		/// <summary>
		/// Creeps of the current wave still to be destroyed; a swarm split adds one for its second
		/// child.
		/// </summary>
		private int unitRemaining=0;
		
		private bool cleanWave=true;
		private int missed=0;
		private float waveStartTime=0;
		
		private bool inBetweenWave=true;
		private bool countingDown=false;
		private float timeToNextWave=0;
		
		private int spawnCount=0;
		
		private List<UnitCreep> activeUnitList=new List<UnitCreep>();
		
		private static SpawnManager instance;
		
		void Awake(){
			instance=this;
		}
		
		void OnEnable(){ UnitCreep.onNewCreepE+=OnNewCreep; }
		void OnDisable(){ UnitCreep.onNewCreepE-=OnNewCreep; }
		
		/// <summary>
		/// A campaign level starts from its own first wave. The countdown to the first wave starts
		/// here; a loaded save starts the same countdown again, from its own wave.
		/// </summary>
		void Start(){
			if(EleMode.InCampaign()) currentWaveID=EleCampaign.GetStartingWaveID()-1;
			_StartCountDownToNextWave();
		}
		
		void Update(){
			if(!countingDown) return;
			
			timeToNextWave-=Time.deltaTime;
			if(timeToNextWave<=0){
				countingDown=false;
				SpawnNextWave();
			}
		}
		
		
		public static int GetCurrentWaveID(){ return instance.currentWaveID; }
		public static void SetCurrentWaveID(int ID){ instance.currentWaveID=ID; }
		
		public static bool InBetweenWave(){ return instance.inBetweenWave; }
		
		public static bool HasCleanWave(){ return instance.cleanWave; }
		public static void UncheckCleanWave(){
			instance.cleanWave=false;
			instance.missed+=1;
		}
		
		/// <summary>
		/// The wait is the one for the number of waves cleared so far, so a game that has cleared
		/// none waits the opening delay.
		/// </summary>
		public static void StartCountDownToNextWave(){ instance._StartCountDownToNextWave(); }
		public void _StartCountDownToNextWave(){
			inBetweenWave=true;
			timeToNextWave=EleSpawnInfo.GetDurationToNextWave(currentWaveID+1);
			countingDown=true;
		}
		
		
		void SpawnNextWave(){
			currentWaveID+=1;
			currentWave=EleSpawnInfo.GetWave(currentWaveID);
			
			unitRemaining=currentWave.subWave.count;
			cleanWave=true;
			missed=0;
			waveStartTime=Time.time;
			inBetweenWave=false;
			
			if(!GameControl.IsGameStarted()) GameControl.StartGame();
			
			if(onNewWaveE!=null) onNewWaveE(currentWaveID);
			
			StartCoroutine(SpawnSubWave(currentWave.subWave, currentWaveID));
		}
		
		IEnumerator SpawnSubWave(SubWave subWave, int waveID){
			for(int i=0; i<subWave.count; i++){
				SpawnCreep(subWave, waveID);
				yield return new WaitForSeconds(subWave.interval);
			}
		}
		
		/// <summary>
		/// Takes a creep from the pool at the start of the path and gives it the sub-wave's stats,
		/// ability, indicator and sprites.
		/// </summary>
		public static UnitCreep SpawnCreep(SubWave subWave, int waveID){ return instance._SpawnCreep(subWave, waveID); }
		public UnitCreep _SpawnCreep(SubWave subWave, int waveID){
			GameObject obj=ObjectPoolManager.Spawn(EleSpawnInfo.GetCreepPrefab(), defaultPath.GetWPPos(0), Quaternion.identity, -1);
			UnitCreep creep=obj.GetComponent<UnitCreep>();
			
			creep.ClearCreepAbilityFlag();
			
			creep.defaultHP=subWave.HP;
			creep.moveSpeed=subWave.spd;
			creep.lifeCost=subWave.life;
			creep.valueRsc=subWave.value;
			creep.armorType=subWave.eleType;
			
			// The flags go before the indicator, which a mechanical creep turns into its shield
			// effect, and both before Init, which starts the ability routines.
			GameObject indicator=null;
			_EleCreepSpecial ability=subWave.specialAB;
			if(ability==_EleCreepSpecial.Healing){ creep.healing=true; indicator=EleSpawnInfo.GetHealingIndicator(); }
			else if(ability==_EleCreepSpecial.Fast){ creep.fast=true; indicator=EleSpawnInfo.GetFastIndicator(); }
			else if(ability==_EleCreepSpecial.Undead){ creep.undead=true; indicator=EleSpawnInfo.GetUndeadIndicator(); }
			else if(ability==_EleCreepSpecial.Regen){ creep.regen=true; indicator=EleSpawnInfo.GetRegenIndicator(); }
			else if(ability==_EleCreepSpecial.Mechanical){ creep.mechanical=true; indicator=EleSpawnInfo.GetMechanicalIndicator(); }
			else if(ability==_EleCreepSpecial.Avenger){ creep.avenger=true; indicator=EleSpawnInfo.GetAvengerIndicator(); }
			else if(ability==_EleCreepSpecial.TimeLapse){ creep.timeLapse=true; indicator=EleSpawnInfo.GetTimelapseIndicator(); }
			else if(ability==_EleCreepSpecial.Swarm){ creep.swarm=true; indicator=EleSpawnInfo.GetSwarmIndicator(); }
			else if(ability==_EleCreepSpecial.Image){ indicator=EleSpawnInfo.GetImageIndicator(); }
			else if(ability==_EleCreepSpecial.Bulky){ creep.bulky=true; indicator=EleSpawnInfo.GetBulkyIndicator(); }
			
			if(indicator!=null){
				Transform indT=ObjectPoolManager.Spawn(indicator, creep.thisT.position, Quaternion.identity, -1).transform;
				// Parented, so it follows the creep and goes back to the pool with it.
				indT.parent=creep.thisT;
				creep.SetAbilityIndicator(indT);
			}
			
			creep.spAnim.SetSprite(subWave.spriteB, subWave.spriteF, subWave.spriteScale);
			
			spawnCount+=1;
			creep.Init(defaultPath, spawnCount, waveID);
			
			return creep;
		}
		
		/// <summary>
		/// Every creep that is spawned, split off or revived comes through here.
		/// </summary>
		void OnNewCreep(UnitCreep unit){
			if(!activeUnitList.Contains(unit)) activeUnitList.Add(unit);
		}
		
		
		/// <summary>
		/// A wave creep killed: it scores by its wave number, and the last one clears the wave. One
		/// that leaked off an open path, not killed, scores nothing.
		/// </summary>
		public static void OnUnitDestroyed(UnitCreep unit, bool killed=true){ instance._OnUnitDestroyed(unit, killed); }
		public void _OnUnitDestroyed(UnitCreep unit, bool killed=true){
			activeUnitList.Remove(unit);
			
			if(killed) EleScoreManager.CreepKillGainScore(unit.waveID+1);
			
			unitRemaining-=1;
			if(unitRemaining<=0 && !inBetweenWave) WaveCleared();
		}
		
		/// <summary>
		/// An element boss leaves play; it is no part of any wave.
		/// </summary>
		public static void RemoveUnit(UnitCreep unit){
			instance.activeUnitList.Remove(unit);
		}
		
		/// <summary>
		/// The first of a swarm pair to die; the pair then counts as the one unit its parent was.
		/// </summary>
		public static void SwarmChildKilled(){
			instance.unitRemaining-=1;
		}
		
		/// <summary>
		/// A swarm split puts a second creep into play, one more to destroy before the wave clears.
		/// Returns the new creep's instance ID.
		/// </summary>
		public static int AddDestroyedSpawn(UnitCreep unit){
			instance.unitRemaining+=1;
			instance.spawnCount+=1;
			return instance.spawnCount;
		}
		
		
		void WaveCleared(){
			if(GameControl.IsGameOver()) return;
			
			inBetweenWave=true;
			
			EleScoreManager.WaveCleared(cleanWave, missed, Time.time-waveStartTime);
			
			if(onWaveClearedE!=null) onWaveClearedE();
			
			if(currentWave.mana>0) GameControl.GainMana(currentWave.mana);
			
			EleSave.Save();
			
			if(EleMode.InCampaign()){
				// A campaign level ends with its last wave; no further wave follows.
				if(EleCampaign.IsAllWaveCleared()){
					EleCampaign.AllWaveCleared();
					return;
				}
			}
			// The last regular wave and every boss wave after it are beaten waves: the fifth boss
			// wave of classic (wave 60) earns its achievement.
			else if(currentWaveID+1>=(EleMode.InExpressMode() ? 30 : 55)){
				if(onBeatWaveE!=null) onBeatWaveE(GameControl.GetGameDuration());
				GameControl.PlayerHasWon();
				
				// Express ends here; classic goes on into its endless boss waves.
				if(EleMode.InExpressMode()){
					GameControl.GameWon();
					return;
				}
			}
			
			_StartCountDownToNextWave();
		}
		
		
		/// <summary>
		/// Live creeps within range of pos. range and rangeMin are in design units, 64.5 to a world
		/// unit, as tower data gives them.
		/// </summary>
		public static List<UnitCreep> GetCreepWithinRange(Vector3 pos, float range, float rangeMin, bool debug){
			float rangeW=range/64.5f;
			float rangeMinW=rangeMin/64.5f;
			
			List<UnitCreep> list=new List<UnitCreep>();
			for(int i=0; i<instance.activeUnitList.Count; i++){
				UnitCreep creep=instance.activeUnitList[i];
				if(creep.dead) continue;
				
				float dist=Vector3.Distance(pos, creep.thisT.position);
				if(dist<=rangeW && dist>=rangeMinW) list.Add(creep);
			}
			
			if(debug) UnitTower.AddPoint(pos, rangeW);
			
			return list;
		}
	}
}
