using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

using TDTK;

namespace ELETD_UI{

	/// <summary>
	/// Shows game messages as short-lived lines, the newest on the first label, and the floating
	/// texts raised at points of the map.
	/// </summary>
	public class UIGameMessage : MonoBehaviour {
		
		// One label per line shown, the first on top.
		public List<Text> labelList=new List<Text>();
		// Real seconds a line stays, so messages also clear while the game is paused.
		public float messageDuration=2.5f;
		
		[Space(10)]
		// Copied for each floating text shown at once.
		public Text overlayTemplate;
		public float overlayDuration=1;
		
		private List<string> messageList=new List<string>();
		private List<float> messageEndList=new List<float>();
		
		private List<Text> overlayList=new List<Text>();
		private Color overlayColor;
		
		private static UIGameMessage instance;
		
		public void Awake(){
			instance=this;
			
			overlayList.Add(overlayTemplate);
			overlayColor=overlayTemplate.color;
			overlayTemplate.gameObject.SetActive(false);
			
			UpdateDisplay();
		}
		
		void OnEnable(){
			GameControl.onGameMessageE+=_DisplayMessage;
			TextOverlay.onTextOverlayE+=OnTextOverlay;
		}
		void OnDisable(){
			GameControl.onGameMessageE-=_DisplayMessage;
			TextOverlay.onTextOverlayE-=OnTextOverlay;
		}
		
		
		public static void DisplayMessage(string msg){ instance._DisplayMessage(msg); }
		public void _DisplayMessage(string msg){
			messageList.Insert(0, msg);
			messageEndList.Insert(0, Time.unscaledTime+messageDuration);
			
			if(messageList.Count>labelList.Count){
				messageList.RemoveAt(messageList.Count-1);
				messageEndList.RemoveAt(messageEndList.Count-1);
			}
			
			UpdateDisplay();
		}
		
		void Update(){
			// The oldest line is the last, and it always ends first.
			if(messageList.Count>0 && Time.unscaledTime>=messageEndList[messageList.Count-1]){
				messageList.RemoveAt(messageList.Count-1);
				messageEndList.RemoveAt(messageEndList.Count-1);
				UpdateDisplay();
			}
		}
		
		void UpdateDisplay(){
			for(int i=0; i<labelList.Count; i++){
				labelList[i].text=i<messageList.Count ? messageList[i] : "";
				labelList[i].gameObject.SetActive(i<messageList.Count);
			}
		}
		
		
		void OnTextOverlay(TextOverlay overlay){
			Text label=GetUnusedOverlay();
			label.text=overlay.msg;
			label.color=overlay.useColor ? overlay.color : overlayColor;
			label.gameObject.SetActive(true);
			
			StartCoroutine(OverlayRoutine(label, overlay.pos));
		}
		
		Text GetUnusedOverlay(){
			for(int i=0; i<overlayList.Count; i++){
				if(!overlayList[i].gameObject.activeInHierarchy) return overlayList[i];
			}
			
			GameObject obj=(GameObject)Instantiate(overlayTemplate.gameObject);
			obj.transform.parent=overlayTemplate.transform.parent;
			Text label=obj.GetComponent<Text>();
			overlayList.Add(label);
			return label;
		}
		
		/// <summary>
		/// The text follows its map point on screen and rises from it, on game time.
		/// </summary>
		IEnumerator OverlayRoutine(Text label, Vector3 pos){
			float duration=0;
			while(duration<overlayDuration){
				label.transform.position=Camera.main.WorldToScreenPoint(pos)+new Vector3(0, duration*40, 0);
				
				duration+=Time.deltaTime;
				yield return null;
			}
			
			label.gameObject.SetActive(false);
		}
		
	}

}
