using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace ELETD_UI{

	/// <summary>
	/// One achievement on the achievements screen, filled by AchievementManager.SetupAchievementIcons.
	/// Awake finds what is unset under the object: the "Icon" image, the "Text" label and the stars,
	/// the children of "Stars". It is public because the setup runs it first, so it may run twice.
	/// </summary>
	public class AchievementIcon : MonoBehaviour {
		
		public int Number;
		public Color IconColor=Color.white;
		public Image Icon;
		public Text Text;
		public List<Transform> starT=new List<Transform>();
		
		[HideInInspector] public string Name;
		[HideInInspector] public string Description;
		[HideInInspector] public int DifficultyNumber;
		
		public void Awake(){
			bool findStars=starT.Count==0;
			foreach(Transform child in transform){
				if(Icon==null && child.name=="Icon") Icon=child.GetComponent<Image>();
				else if(Text==null && child.name=="Text") Text=child.GetComponent<Text>();
				else if(findStars && child.name=="Stars"){
					foreach(Transform star in child) starT.Add(star);
				}
			}
		}
		
	}

}
