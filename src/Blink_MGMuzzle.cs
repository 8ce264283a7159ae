/*
 * Flickers a renderer on and off every 0.05 seconds, and at each toggle jitters its local position
 * around (0, 0, 0.5) by up to 0.025 on each axis.
 */
using UnityEngine;
using System.Collections;

public class Blink_MGMuzzle : MonoBehaviour {
	
	Renderer ren;
	Transform thisT;
	
	float posOffset=0.025f;
	
	void Start () {
		thisT=transform;
		ren=GetComponent<Renderer>();
	}
	
	void OnEnable(){
		// On the first enable this runs before Start, so ren is still null here.
		if(ren!=null) ren.enabled=true;
		StartCoroutine(Blinking());
	}
	
	IEnumerator Blinking(){
		while(true){
			while(ren==null) yield return null;
			
			float x=Random.Range(-posOffset, posOffset);
			float y=Random.Range(-posOffset, posOffset);
			float z=Random.Range(-posOffset, posOffset);
			thisT.localPosition=new Vector3(0, 0, 0.5f)+new Vector3(x, y, z);
			
			ren.enabled=!ren.enabled;
			yield return new WaitForSeconds(0.05f);
		}
	
	}
	
	
	void Update () {
	
	}
	
}
