/*
 * Each frame, turns a tower's sprite toward its current target by choosing one of four diagonal
 * sprites from the ground-plane yaw.
 */
using UnityEngine;

public class ELETD_TowerSprite : MonoBehaviour {
	
	public SpriteRenderer spRenderer;
	
	public Sprite NW;
	public Sprite NE;
	public Sprite SE;
	public Sprite SW;
	
	TDTK.UnitTower tower;
	
	
	
	
	public void Awake(){
		tower=gameObject.GetComponent<TDTK.UnitTower>();
		spRenderer=gameObject.GetComponentInChildren<SpriteRenderer>();
	}
	
	
	public void Update(){
		if(tower.target==null) return;
		
		Vector3 p1=tower.target.GetTargetT().position;
		Vector3 p2=tower.thisT.position;
		p1.y=p2.y=0;
		
		Quaternion crnRotation=Quaternion.LookRotation(p1-p2);
		float diff=crnRotation.eulerAngles.y;
		
		// Quadrants are centred on 90, 180 and 270 degrees; a yaw near 0 or 360 falls through to
		// NW.
		if(diff>45 && diff<=135) spRenderer.sprite=NE;
		else if(diff>135 && diff<=225) spRenderer.sprite=SE;
		else if(diff>225 && diff<=315) spRenderer.sprite=SW;
		else spRenderer.sprite=NW;
	}
	
	
}
