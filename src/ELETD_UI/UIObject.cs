using UnityEngine;
using UnityEngine.UI;

namespace ELETD_UI{

	/// <summary>
	/// A UI element set up from its root object. Init fills what is still unset from the root and its
	/// direct children: a child named "Label" gives the label, "Icon" the icon.
	/// </summary>
	[System.Serializable]
	public class UIObject{
		
		public GameObject rootObj;
		
		[HideInInspector] public RectTransform rectT;
		[HideInInspector] public Text label;
		[HideInInspector] public Image imgIcon;
		
		public virtual void Init(){
			if(rectT==null) rectT=rootObj.GetComponent<RectTransform>();
			
			foreach(Transform child in rootObj.transform){
				if(label==null && child.name=="Label") label=child.GetComponent<Text>();
				else if(imgIcon==null && child.name=="Icon") imgIcon=child.GetComponent<Image>();
			}
		}
		
		public void SetActive(bool flag){ rootObj.SetActive(flag); }
		
	}

}
