using UnityEngine;
using System.Collections.Generic;
using Assets.TowerDefinitions;

namespace TDTK {
	/// <summary>
	/// Element damage modifiers: how much of a hit of one damage element lands on a unit of
	/// each armour element, read from TowerElementDamage.
	/// </summary>
	public class DamageTable : MonoBehaviour {
		
		private static DamageTable instance;
		
		//row index is the damage element, entry index the armour element (ids 0..6)
		private List<ElementItem> elementItems;
		
		void Awake(){
			instance=this;
			elementItems=TowerElementDamage.GetElementItems();
		}
		
		/// <summary>
		/// 1 is full damage; e.g. Fire (2) on Nature armour (3) gives the table's 0.5.
		/// </summary>
		public static float GetModifier(int damageType, int armorType){ return instance._GetModifier(damageType, armorType); }
		public float _GetModifier(int damageType, int armorType){
			return elementItems[damageType].Damage[armorType].Percent;
		}
		
	}
}
