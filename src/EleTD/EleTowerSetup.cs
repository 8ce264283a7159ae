using UnityEngine;
using System.Collections.Generic;

using TDTK;

using Assets.TowerDefinitions;


namespace EleTD
{
	//OBSOLETE!!!!!!
	public class EleTowerSetup : MonoBehaviour
	{
		
		//not called, call SetupStat() instead from the TowerDefinition scripts
		public static void SetupTower(List<UnitTower> towerList){
		}
		
		/// <summary>
		/// Stats come from TowerUtility.SetTowerStats; this class only passes the call on.
		/// </summary>
		public static UnitTower GetTowerStats(UnitTower tower){
			return TowerUtility.SetTowerStats(tower);

		}
	}
}
