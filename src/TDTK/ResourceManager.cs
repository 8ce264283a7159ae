using UnityEngine;
using System.Collections.Generic;

namespace TDTK {
	/// <summary>
	/// The player's resources: entry 0 is gold, entry 1 is mana. Sits on the GameControl object,
	/// whose Awake calls Init before anything sets or reads a value.
	/// </summary>
	public class ResourceManager : MonoBehaviour {
		public List<int> rscList=new List<int>{ 0, 0 };
		
		private static ResourceManager instance;
		
		public void Init(){
			instance=this;
		}
		
		public static void SetResourceVal(List<int> list){
			for(int i=0; i<list.Count; i++) instance.rscList[i]=list[i];
		}
		
		public static int GetResourceValue(int index){
			return instance.rscList[index];
		}
		
		/// <summary>
		/// Adds each entry to the resource at the same index; a shorter list leaves the rest as
		/// they are, and a negative entry spends.
		/// </summary>
		public static void GainResource(List<int> list){
			for(int i=0; i<list.Count; i++) instance.rscList[i]+=list[i];
		}
	}
}
