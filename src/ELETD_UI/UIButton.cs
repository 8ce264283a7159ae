using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace ELETD_UI{

	/// <summary>
	/// A button set up from its root object, which carries the Button and the background Image. Init
	/// also finds the children named "LabelAlt" (second label) and "Highlight", and has a press play
	/// the button sound, once however often Init runs.
	/// </summary>
	[System.Serializable]
	public class UIButton : UIObject{
		
		[HideInInspector] public Button button;
		[HideInInspector] public Image imgRoot;
		[HideInInspector] public Text labelAlt;
		[HideInInspector] public Image imgHighlight;
		
		public override void Init(){
			base.Init();
			
			if(button==null) rootObj.GetComponent<Button>().onClick.AddListener(TDTK.AudioManager.OnButton);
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
		/// The callbacks get the root object, and the press one also the pointer id. The press comes
		/// with the button's click; the pointer entering and leaving the button come through the
		/// UIButtonPointer on the root, which a clone brings along. No button takes a release.
		/// </summary>
		public void SetCallback(Callback onEnter, Callback onExit, CallbackInputDependent onPress, CallbackInputDependent onRelease=null){
			if(onPress!=null) button.onClick.AddListener(() => onPress(rootObj, -1));
			if(onEnter==null && onExit==null) return;
			
			UIButtonPointer pointer=rootObj.GetComponent<UIButtonPointer>();
			if(pointer==null) pointer=rootObj.AddComponent<UIButtonPointer>();
			pointer.onEnter=onEnter;
			pointer.onExit=onExit;
		}
		
	}
	
	
	/// <summary>
	/// Calls back as the event system tells that the pointer entered or left the button.
	/// </summary>
	public class UIButtonPointer : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {
		
		[System.NonSerialized] public Callback onEnter;
		[System.NonSerialized] public Callback onExit;
		
		public void OnPointerEnter(PointerEventData eventData){ if(onEnter!=null) onEnter(gameObject); }
		public void OnPointerExit(PointerEventData eventData){ if(onExit!=null) onExit(gameObject); }
		
	}

}
