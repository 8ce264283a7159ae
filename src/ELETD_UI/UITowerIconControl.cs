using UnityEngine;
using System.Collections.Generic;

namespace ELETD_UI{

	/// <summary>
	/// Tower icons by tower number, in any scene: a blank sprite named after the number, made on
	/// first use and kept.
	/// </summary>
	public static class UITowerIconControl {
		
		private static Dictionary<int, Sprite> iconList=new Dictionary<int, Sprite>();
		
		public static Sprite GetTowerIcon(int towerNumber){
			if(!iconList.ContainsKey(towerNumber)) iconList[towerNumber]=new Sprite{ name="Tower_"+towerNumber };
			return iconList[towerNumber];
		}
		
	}

}
