/*
 * Holds the player's six element levels (0 to 3) and an essence counter as static state, and
 * answers questions about them: which element a random essence may grant, which tower type an
 * element set builds, whether a tower can be upgraded, and which elements can still be added. Init
 * must run first, because the list is empty until Init fills its six slots.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

using Assets.Extensions;
using Assets.TowerDefinitions;

namespace EleTD
{
	public class EleLogic
	{
		public static bool HasLeveledUp;

		/// <summary>
		/// Indexed 0 to 5. Tower element lists passed to IsUpgradable and GetElementOption use
		/// 1-based ids, so element id n is read at index n-1.
		/// </summary>
		public static List<int> playerElementList = new List<int>();
		public static	int essence = 2;

		public delegate void GainElementHandler(int ele);
		public static event GainElementHandler onGainElementE;

		public static int GetPlayerElementProgress(int index){
			return playerElementList[index];
		}
		public static void SetPlayerElementProgress(int index, int value){
			playerElementList[index]=value;
		}

		public static void Init(int overrideMode){
			
			playerElementList = new List<int>();
			for(int i=0; i<6; i++) playerElementList.Add(0);

			EleMode.Init(overrideMode);
		
			essence=2;
			HasLeveledUp=false;

			if(EleMode.InDevMode()){
				for(int i=0; i<playerElementList.Count; i++) playerElementList[i]=3;
			}
		}
		
		
		/// <summary>
		/// A negative type does nothing, such as the -1 that GetRandomElementEssence returns when
		/// no element is left. Levels stop at 3, and listeners are notified only when a level
		/// actually rose.
		/// </summary>
		public static void GainElement(int type){
			Debug.Log("GainElement");
			if(type>=0){
				if( playerElementList[type]>=3) return;
				playerElementList[type]+=1;
				if(onGainElementE!=null) onGainElementE(type);
			}
		}
		
		/// <summary>
		/// Once essence reaches 4, further calls are ignored. Otherwise the gain also goes to
		/// resource slot 1, and GameControl mana drops by one.
		/// </summary>
		public static void GainEssence(int value=1){
			if(essence>=4) return;
			
			essence+=value;
			
			List<int> value2 = new List<int>(){0, value};
			TDTK.ResourceManager.GainResource(value2);
			
			TDTK.GameControl.GainMana(-1);
		}
		
		public static void UnlockElement(int type){
			GainElement(type);
		}
		
		
		/// <summary>
		/// The level cap grows with the wave. In classic mode waves 1-14 cap at 1 and waves 15-29
		/// at 2; in express mode the same caps apply to waves 1-5 and 6-14; otherwise the cap is 3.
		/// At classic wave 20, elements already at level 2 are dropped, and one of the rest is
		/// picked at random.
		/// </summary>
		public static int GetRandomElementEssence(){
			
			List<int> listEle=new List<int>(){0, 1, 2, 3, 4, 5};
			
			int curWave=TDTK.SpawnManager.GetCurrentWaveID()+1;
			int max=3;
			
			if(EleMode.InClassicMode()){
				if(curWave<15) max=1;
				else if(curWave<30) max=2;
			}
			else if(EleMode.InExpressMode()){
				if(curWave<6) max=1;
				else if(curWave<15) max=2;
			}
			
			for(int i=0; i<6; i++){
				if(playerElementList[i]>=max) listEle.Remove(i);
			}
			
			return (listEle.Count>0 ? listEle[UnityEngine.Random.Range(0, listEle.Count)] : -1);
		}

		/// <summary>
		/// Sorts the caller's list in place, so [3,1] and [1,3] give the same text key. Falls back
		/// to Arrow when no definition's element text matches.
		/// </summary>
		public static _TowerType GetTowerType(List<int> eleList){
			eleList.Sort();
			string typeText=eleList.ReturnString();

			_TowerType type=_TowerType.Arrow;

			IElementTower tower=TowerDefinitions.GetTowers().FirstOrDefault(x => x.ElementList.ReturnString()==typeText);
			
			if(tower!=null) type=tower.Type;

			return type;
		}

		/// <summary>
		/// Towers with 1, 2 or 3 elements can be upgraded only below level 4, 3 or 2. Within that
		/// limit, every element must be maxed at 3 or every element level must exceed lvl. For
		/// example, a one-element tower at lvl 2 needs that element at 3.
		/// </summary>
		public static bool IsUpgradable(int lvl, List<int> eleList){
			int count=eleList.Count();

			if(count==0) return false;

			if(count==1 && lvl<4){
				int a=eleList[0]-1;
				if(playerElementList[a]==3 || playerElementList[a]>lvl) return true;
			}
			else if(count==2 && lvl<3){
				int a=eleList[0]-1;
				int b=eleList[1]-1;
				if(playerElementList[a]==3 && playerElementList[b]==3) return true;
				if(playerElementList[a]>lvl && playerElementList[b]>lvl) return true;
			}
			else if(count==3 && lvl<2){
				int a=eleList[0]-1;
				int b=eleList[1]-1;
				int c=eleList[2]-1;
				if(playerElementList[a]==3 && playerElementList[b]==3 && playerElementList[c]==3) return true;
				if(playerElementList[a]>lvl && playerElementList[b]>lvl && playerElementList[c]>lvl) return true;
			}

			return false;
		}

		public static List<int> GetElementOption(List<int> eleList){
			List<int> optionList=new List<int>();
			for(int i=0; i<playerElementList.Count; i++){
				int lvl=playerElementList[i];
				if(lvl==0) continue;
				if(eleList.Contains(i+1)) continue;
				optionList.Add(i+1);
			}

			return optionList;
		}
	}
}
