/*
 * Drives a creep's two-sprite visual. On wake it finds the UnitCreep on its parent and stores
 * itself there as spAnim; on enable it waits one frame, then faces the creep's current waypoint.
 * SetSprite installs the sprite pair and scale, ChangeDirection picks sprite and flip from
 * heading, and Dead fades alpha out and returns the fade length.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CreepSpriteAnimation : MonoBehaviour{
	
	[HideInInspector] public Hover hover;
	[HideInInspector] public TDTK.UnitCreep unit;
	
	[HideInInspector] public SpriteRenderer spRenderer;
	
	Transform thisT;
	
	public Sprite spriteFront;
	public Sprite spriteBack;
	
	[HideInInspector] public List<Sprite> spriteList=new List<Sprite>();
	
	public float spriteScale=0.2f;
	
	float fadeDuration=0.35f;
	
	
	void Awake(){
		thisT=transform;
		// Requires the parent object to carry a UnitCreep, otherwise the next line throws.
		unit=thisT.parent.gameObject.GetComponent<TDTK.UnitCreep>();
		hover=gameObject.GetComponent<Hover>();
		unit.spAnim=this;
	}
	void OnEnable(){
		hover.enabled=true;
		StartCoroutine(OnDelayedEnable());
	}
	IEnumerator OnDelayedEnable(){
		yield return null;
		ChangeDirection(unit.path.GetWPPos(unit.waypointID));
	}
	void Start(){
	}
	
	void OnDisable(){
		if(spRenderer!=null) spRenderer.enabled=false;
	}
	
	
	public void SetSprite(Sprite spriteB, Sprite spriteF, float scale=0.3f){
		spriteFront=spriteF;
		spriteBack=spriteB;
		spriteScale=scale;
		if(spRenderer==null) spRenderer=this.gameObject.GetComponent<SpriteRenderer>();
		spRenderer.color=Color.white;
		StartCoroutine(EnableSpriteRenderer());
	}
	IEnumerator EnableSpriteRenderer(){
		yield return null;
		spRenderer.enabled=true;
	}
	
	public void ChangeDirection(Vector3 destination){
		Vector3 curPos=thisT.position;
		// Heading is measured on the ground plane only; the LookRotation yaw is sorted into four
		// quadrants, e.g. 200 degrees gives the unflipped front sprite and 300 the mirrored front
		// sprite.
		destination.y=curPos.y=0;
		
		Quaternion crnRotation=Quaternion.LookRotation(destination-curPos);
		float diff=crnRotation.eulerAngles.y;
		
		if(diff>90 && diff<=180){
			thisT.localScale=new Vector3(1, 1, 1)*spriteScale;
			spRenderer.sprite=spriteBack;
		}
		else if(diff>180 && diff<=270){
			thisT.localScale=new Vector3(1, 1, 1)*spriteScale;
			spRenderer.sprite=spriteFront;
		}
		else if(diff>270 && diff<=360){
			thisT.localScale=new Vector3(-1, 1, 1)*spriteScale;
			spRenderer.sprite=spriteFront;
		}
		else{
			// Covers yaw from 0 up to 90 degrees, including exactly 0.
			thisT.localScale=new Vector3(-1, 1, 1)*spriteScale;
			spRenderer.sprite=spriteBack;
		}
	}
	
	
	public void SetTint(Color color){ spRenderer.color=color; }
	
	public float Dead(){
		StartCoroutine(_Dead());
		return fadeDuration;
	}
	public IEnumerator _Dead(){
		
		hover.enabled=false;
		
		float duration=0;
		while(duration<1){
			spRenderer.color=new Color(spRenderer.color.r, spRenderer.color.g, spRenderer.color.b, Mathf.Lerp(1, 0, duration));
			// Alpha drops from 1 to 0 over fadeDuration seconds, because duration grows by
			// deltaTime divided by 0.35 each frame.
			duration+=Time.deltaTime*(1/fadeDuration);
			yield return null;
		}
	}
		
}
