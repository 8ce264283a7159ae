using UnityEngine;
using System.Collections.Generic;

namespace TDTK {
	/// <summary>
	/// A group of identical creeps: how many, how far apart in seconds, and the stats each one is
	/// spawned with. eleType is the creep's armour (0 Composite, 1..6 Water..Darkness).
	/// </summary>
	public class SubWave {
		public int count;
		public float interval;
		
		public float spd;
		public float HP;
		public int life=1;
		public _EleCreepSpecial specialAB=_EleCreepSpecial.None;
		public int eleType=0;
		
		/// <summary>
		/// The resources each kill pays: gold, then mana.
		/// </summary>
		public List<int> value=new List<int>{ 0, 0 };
		
		public Sprite spriteF;
		public Sprite spriteB;
		public float spriteScale;
		
		public void SetValue(int gold){ value=new List<int>{ gold, 0 }; }
	}
}
