using UnityEngine;
using UnityEngine.UI;

namespace ELETD_UI{

	/// <summary>
	/// A button set up from its root object, which carries the Button and the background Image. Init
	/// also finds the children named "LabelAlt" (second label) and "Highlight".
	/// </summary>
	[System.Serializable]
	public class UIButton : UIObject{
		
		[HideInInspector] public Button button;
		[HideInInspector] public Image imgRoot;
		[HideInInspector] public Text labelAlt;
		[HideInInspector] public Image imgHighlight;
		
		public override void Init(){
			base.Init();
			
			if(button==null) button=rootObj.GetComponent<Button>();
			if(imgRoot==null) imgRoot=rootObj.GetComponent<Image>();
			
			foreach(Transform child in rootObj.transform){
				if(labelAlt==null && child.name=="LabelAlt") labelAlt=child.GetComponent<Text>();
				else if(imgHighlight==null && child.name=="Highlight") imgHighlight=child.GetComponent<Image>();
			}
		}
		
		/// <summary>
		/// A copy of the button under the same parent, given the name, set up and ready to use.
		/// Listeners added at run time are not copied.
		/// </summary>
		public static UIButton Clone(GameObject srcObj, string name){
			GameObject newObj=(GameObject)Object.Instantiate(srcObj);
			newObj.name=name;
			
			Transform newT=newObj.transform;
			Vector3 localPos=srcObj.transform.localPosition;
			newT.parent=srcObj.transform.parent;
			newT.localPosition=localPos;
			newT.localScale=srcObj.transform.localScale;
			
			UIButton newButton=new UIButton();
			newButton.rootObj=newObj;
			newButton.Init();
			return newButton;
		}
		
		/// <summary>
		/// The callbacks get the root object, and the press and release ones also the pointer id.
		/// The press comes with the button's click; the pointer entering and leaving the button and
		/// its release over it come through the UIButtonPointer on the root, which a clone brings along.
		/// </summary>
		public void SetCallback(Callback onEnter, Callback onExit, CallbackInputDependent onPress, CallbackInputDependent onRelease=null){
			if(onPress!=null) button.onClick.AddListener(() => onPress(rootObj, -1));
			if(onEnter==null && onExit==null && onRelease==null) return;
			
			UIButtonPointer pointer=rootObj.GetComponent<UIButtonPointer>();
			if(pointer==null) pointer=rootObj.AddComponent<UIButtonPointer>();
			pointer.onEnter=onEnter;
			pointer.onExit=onExit;
			pointer.onRelease=onRelease;
		}
		
	}
	
	
	/// <summary>
	/// Follows the mouse over the button's rect, which centres on its position and spans its size in
	/// canvas units, and calls back as it enters, leaves and releases over it.
	/// </summary>
	public class UIButtonPointer : MonoBehaviour {
		
		[System.NonSerialized] public Callback onEnter;
		[System.NonSerialized] public Callback onExit;
		[System.NonSerialized] public CallbackInputDependent onRelease;
		
		private bool isOver=false;
		
		void Update(){
			RectTransform rectT=GetComponent<RectTransform>();
			Vector2 size=rectT.sizeDelta*UIMainControl.GetScaleFactor();
			Vector3 dist=Input.mousePosition-rectT.position;
			bool over=Mathf.Abs(dist.x)<size.x/2 && Mathf.Abs(dist.y)<size.y/2;
			
			if(over && Input.GetMouseButtonUp(0) && onRelease!=null) onRelease(gameObject, -1);
			
			if(over==isOver) return;
			isOver=over;
			
			if(isOver){ if(onEnter!=null) onEnter(gameObject); }
			else if(onExit!=null) onExit(gameObject);
		}
		
	}

}
