/*
 * Writes the current run (mode flags, economy, element progress, wave, every standing tower, chaos
 * spawn lists and any active boss) to PlayerPrefs, and rebuilds it from there. LoadMode restores
 * the mode flags separately and must run before Load, because Load checks the chaos flag to decide
 * whether to read the chaos lists. Load also expects EleLogic's element slots to exist. Load only
 * raises onLoadE and starts the game once everything has been restored.
 */
using UnityEngine;
using System.Collections.Generic;

using TDTK;

namespace EleTD{
	public class EleSave : MonoBehaviour {

		public delegate void LoadHandler();
		public static event LoadHandler onLoadE;

		/// <summary>
		/// Skipped in campaign mode or when save/load is disabled. SaveExist is written last, so a
		/// save counts as present only after all its other keys are written.
		/// </summary>
		public static void Save(){
			if(EleMode.InCampaign()) return;
			if(!GameControl.enableSaveLoad) return;

			//store map selected
			PlayerPrefs.SetInt("EleMap", ELETD_UI.UIM_Play1.currentMapIndex);
			
			PlayerPrefs.SetInt("EleMode", (int)EleMode.GetMode());
			PlayerPrefs.SetInt("Difficulty", EleMode.GetDifficulty());
			PlayerPrefs.SetInt("EleRush", (EleMode.InRushMode() ? 1 : 0));
			
			PlayerPrefs.SetInt("EleChaos", (EleMode.InChaosMode() ? 1 : 0));
			PlayerPrefs.SetInt("EleRandom", (EleMode.InRandomMode() ? 1 : 0));
			PlayerPrefs.SetInt("EleGod", (EleMode.InDevMode() ? 1 : 0));

			PlayerPrefs.SetFloat("EleGameDuration", GameControl.GetGameDuration());
			
			PlayerPrefs.SetInt("EleLife", GameControl.GetPlayerLife());
			PlayerPrefs.SetInt("EleMana", GameControl.GetMana());
			PlayerPrefs.SetInt("EleStartMana", GameControl.GetStartMana());
			PlayerPrefs.SetFloat("EleInterest", GameControl.GetInterestTimer());
			
			PlayerPrefs.SetInt("EleGold", ResourceManager.GetResourceValue(0));
			PlayerPrefs.SetInt("EleScore", EleScoreManager.GetScore());
			
			for(int i=0; i<6; i++) PlayerPrefs.SetInt("EleE"+i, EleLogic.GetPlayerElementProgress(i));
			
			PlayerPrefs.SetInt("waveIdx", SpawnManager.GetCurrentWaveID());
			
			string tower="EleTower_";
			List<UnitTower> towerList=BuildManager.GetAllTowerList().FindAll(t => t!=null);
			PlayerPrefs.SetInt(tower+"Count", towerList.Count);
			// Per-tower keys use the position among the standing towers. InstanceID and CloneParentID let Load relink
			// each clone to its parent.
			for(int i=0; i<towerList.Count; i++){
				if(towerList[i]==null) continue;
				PlayerPrefs.SetInt(tower+i+"_Index", towerList[i].index);
				PlayerPrefs.SetInt(tower+i+"_InstanceID", towerList[i].instanceID);
				PlayerPrefs.SetFloat(tower+i+"_PosX", towerList[i].thisT.position.x);
				PlayerPrefs.SetFloat(tower+i+"_PosY", towerList[i].thisT.position.y);
				PlayerPrefs.SetFloat(tower+i+"_PosZ", towerList[i].thisT.position.z);
				PlayerPrefs.SetInt(tower+i+"_IsClone", (towerList[i].isClone ? 1 : 0));
				PlayerPrefs.SetInt(tower+i+"_CloneParentID", towerList[i].cloneParentID);
				PlayerPrefs.SetFloat(tower+i+"_CloneTimer", towerList[i].cloneTimer);
				PlayerPrefs.SetFloat(tower+i+"_ClonedCD", towerList[i].GetClonedCD());
			}

			// The creep type and ability lists are stored only in chaos mode. Load reads them back
			// only when the restored mode is chaos again.
			if(EleMode.InChaosMode()){
				List<int> typeList=EleSpawnInfo.GetTypeList();
				PlayerPrefs.SetInt("EleTypeList_Count", typeList.Count);
				for(int i=0; i<typeList.Count; i++){
					PlayerPrefs.SetInt("EleTypeList_"+i, typeList[i]);
				}
				
				List<_EleCreepSpecial> listAB=EleSpawnInfo.GetCreepABList();
				PlayerPrefs.SetInt("EleABList_Count", listAB.Count);
				for(int i=0; i<listAB.Count; i++){
					PlayerPrefs.SetInt("EleABList_"+i, (int)listAB[i]);
				}
			}

			// At most one active boss is stored. The EleBoss flag tells Load whether the other
			// boss keys belong to this save.
			UnitCreep boss=EleBossManager.GetActiveBoss();
			PlayerPrefs.SetInt("EleBoss", (boss!=null ? 1 : 0));
			if(boss!=null){
				PlayerPrefs.SetInt("EleBoss_Type", boss.isEleBoss);
				PlayerPrefs.SetFloat("EleBoss_HP", boss.HP);
				PlayerPrefs.SetInt("EleBoss_wpID", boss.waypointID);
				PlayerPrefs.SetFloat("EleBoss_PosX", boss.thisT.position.x);
				PlayerPrefs.SetFloat("EleBoss_PosY", boss.thisT.position.y);
				PlayerPrefs.SetFloat("EleBoss_PosZ", boss.thisT.position.z);
			}
			
			PlayerPrefs.SetInt("SaveExist", 1);
		}
		
		public static int LoadGameMode(){	return PlayerPrefs.GetInt("EleMode");		}
		public static int LoadGold(){		return PlayerPrefs.GetInt("EleGold");		}
		public static int LoadLife(){		return PlayerPrefs.GetInt("EleLife");		}
		public static int LoadDifficulty(){	return PlayerPrefs.GetInt("Difficulty");	}
		public static int LoadWave(){		return PlayerPrefs.GetInt("waveIdx");		}

		/// <summary>
		/// Does nothing without the SaveExist flag. Restores in this order: game values and
		/// resources, element progress and wave, then towers, chaos lists and boss. Only then does
		/// it raise onLoadE and start the game and the countdown to the next wave, so listeners see
		/// the fully restored state.
		/// </summary>
		public static void Load(){
			if(!IsSaveExist()) return;
			
			GameControl.SetGameDuration(PlayerPrefs.GetFloat("EleGameDuration"));
			
			GameControl.SetPlayerLife(LoadLife());
			GameControl.SetMana(PlayerPrefs.GetInt("EleMana"));
			GameControl.SetStartMana(PlayerPrefs.GetInt("EleStartMana"));
			GameControl.SetInterestTimer(PlayerPrefs.GetFloat("EleInterest", 15));
			
			int gold=LoadGold();
			// Resource slot 1 is set from the saved mana, the same value just given to
			// GameControl.
			int res2=PlayerPrefs.GetInt("EleMana");
			List<int> r=new List<int>(){ gold, res2 };
			ResourceManager.SetResourceVal(r);
			
			EleScoreManager.SetScore(PlayerPrefs.GetInt("EleScore"));
			// EleLogic.Init must already have created the six element slots, or these indexed
			// writes fail.
			for(int i=0; i<6; i++) EleLogic.SetPlayerElementProgress(i, PlayerPrefs.GetInt("EleE"+i));
			
			SpawnManager.SetCurrentWaveID(LoadWave());
			
			//towers
			List<UnitTower> cloneList=new List<UnitTower>();
			string tower="EleTower_";
			int towerCount=PlayerPrefs.GetInt(tower+"Count");
			for(int i=0; i<towerCount; i++){
				int index=PlayerPrefs.GetInt(tower+i+"_Index");
				float posX=PlayerPrefs.GetFloat(tower+i+"_PosX");
				float posY=PlayerPrefs.GetFloat(tower+i+"_PosY");
				float posZ=PlayerPrefs.GetFloat(tower+i+"_PosZ");
				
				Vector3 pos=new Vector3(posX, posY, posZ);
				
				UnitTower prefab=BuildManager.GetTowerPrefab(index);
				// Every tower is recreated from its prefab index at a fixed 45 degree yaw, since
				// Save stores no rotation.
				GameObject clone=(GameObject)Instantiate(prefab.gameObject, pos, Quaternion.Euler(0, 45, 0));
				UnitTower tClone=clone.GetComponent<UnitTower>();
				
				tClone.SetClonedCD(PlayerPrefs.GetFloat(tower+i+"_ClonedCD", 0));
				
				// Clones are held back rather than placed, because their parent may come later in
				// the saved order. The second pass links them after every non-clone has been
				// registered under its saved instance ID.
				if(PlayerPrefs.GetInt(tower+i+"_IsClone")==1){
					tClone.isClone=true;
					tClone.cloneParentID=PlayerPrefs.GetInt(tower+i+"_CloneParentID");
					tClone.cloneTimer=PlayerPrefs.GetFloat(tower+i+"_CloneTimer");
					cloneList.Add(tClone);
				}
				else{
					BuildManager.PlaceTower_EleSave(tClone, PlayerPrefs.GetInt(tower+i+"_InstanceID"));
				}
			}
			// Each clone is matched to the registered tower whose instanceID equals its saved
			// parent ID. If none matches, it gets a null parent but keeps its saved timer.
			if(cloneList.Count>0){
				List<UnitTower> regList=BuildManager.GetAllTowerList();
				for(int i=0; i<cloneList.Count; i++){
					bool found=false;
					for(int n=0; n<regList.Count; n++){
						if(regList[n].instanceID==cloneList[i].cloneParentID){
							cloneList[i].SetClone(regList[n], cloneList[i].cloneTimer);
							regList[n].AddTowerToCloneList(cloneList[i]);
							found=true;
							break;
						}
					}
					if(!found)	cloneList[i].SetClone(null, cloneList[i].cloneTimer);
				}
			}

			//chaos mode creep type and ability list
			
			if(EleMode.InChaosMode()){
				List<int> typeList=new List<int>();
				int count=PlayerPrefs.GetInt("EleTypeList_Count", 0);
				for(int i=0; i<count; i++){
					typeList.Add(PlayerPrefs.GetInt("EleTypeList_"+i));
				}
				// Empty lists are not applied, so the EleSpawnInfo lists from before the load
				// remain in use.
				if(typeList.Count>0) EleSpawnInfo.SetTypeList(typeList);
				
				List<_EleCreepSpecial> listAB=new List<_EleCreepSpecial>();
				count=PlayerPrefs.GetInt("EleABList_Count", 0);
				for(int i=0; i<count; i++){
					listAB.Add((_EleCreepSpecial)PlayerPrefs.GetInt("EleABList_"+i));
				}
				if(listAB.Count>0) EleSpawnInfo.SetCreepABList(listAB);
			}
			
			//boss
			if(PlayerPrefs.GetInt("EleBoss")==1){
				int type=PlayerPrefs.GetInt("EleBoss_Type");
				float posX=PlayerPrefs.GetFloat("EleBoss_PosX");
				float posY=PlayerPrefs.GetFloat("EleBoss_PosY");
				float posZ=PlayerPrefs.GetFloat("EleBoss_PosZ");
				
				Vector3 bossPos=new Vector3(posX, posY, posZ);
				
				// The boss is spawned by type, then moved to its saved position, given its saved
				// HP and sent toward its saved waypoint.
				UnitCreep boss=EleBossManager.LoadSpawnBoss(type);
				boss.transform.position=bossPos;
				boss.HP=PlayerPrefs.GetFloat("EleBoss_HP");
				boss.NewWaypointID(PlayerPrefs.GetInt("EleBoss_wpID"));
			}
			
			if(EleSave.onLoadE!=null) EleSave.onLoadE();
			
			GameControl.StartGame();
			SpawnManager.StartCountDownToNextWave();
		}
		
		/// <summary>
		/// Restores only the mode settings, so they can be in place before Load runs its own mode
		/// checks.
		/// </summary>
		public static void LoadMode(){
			if(!IsSaveExist()) return;
			
			EleMode.SetMode(LoadGameMode());
			EleMode.SetDifficulty(LoadDifficulty());
			EleMode.SetRushMode(PlayerPrefs.GetInt("EleRush")==1 ? true : false);
			
			EleMode.SetChaosMode(PlayerPrefs.GetInt("EleChaos")==1 ? true : false);
			EleMode.SetRandomMode(PlayerPrefs.GetInt("EleRandom")==1 ? true : false);
			EleMode.SetDevMode(PlayerPrefs.GetInt("EleGod")==1 ? true : false);
		}
		
		/// <summary>
		/// Returns map 0 when no map index was saved.
		/// </summary>
		public static int LoadMap(){
			return PlayerPrefs.GetInt("EleMap", 0);
		}
		
		public static bool IsSaveExist(){	return (PlayerPrefs.GetInt("SaveExist", 0)==0 ? false : true);	}
		/// <summary>
		/// Only the SaveExist flag is removed. The other keys remain, but IsSaveExist, Load and
		/// LoadMode then treat the save as absent.
		/// </summary>
		public static void ClearSave(){	PlayerPrefs.DeleteKey("SaveExist");	}
	}
}
