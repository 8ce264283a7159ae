using UnityEngine;
using UnityEngine.UI;

namespace ELETD_UI{

	/// <summary>
	/// One cell of the tower grid: the tower's number, its icon and the tint the grid gives it.
	/// Clicking it opens the tower's details in the UITowerInfoView it sits in.
	/// </summary>
	public class TowerIcon : MonoBehaviour {
		
		public int Number;
		public Image Icon;
		public Color IconColor=Color.white;
		
		void Awake(){
			if(Icon==null) Icon=GetComponent<Image>();
			GetComponent<Button>().onClick.AddListener(() => OnTowerIcon());
		}
		
		void Start(){
			if(Icon.sprite==null) Icon.sprite=UITowerIconControl.GetTowerIcon(Number);
		}
		
		public void OnTowerIcon(){
			Transform t=transform.parent;
			while(t.GetComponent<UITowerInfoView>()==null) t=t.parent;
			t.GetComponent<UITowerInfoView>().ShowTowerDetails(Number);
		}
		
	}

}
