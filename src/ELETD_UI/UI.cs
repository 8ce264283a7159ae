using UnityEngine.EventSystems;

namespace ELETD_UI{

	public static class UI{
		
		/// <summary>
		/// Whether the mouse, or with an id that touch, is over a UI element.
		/// </summary>
		public static bool IsCursorOnUI(int inputID=-1){
			return EventSystem.current.IsPointerOverGameObject(inputID);
		}
		
	}

}
