/*
 * On every enable, grows the particle start size from twice min to twice max over about two
 * seconds, since duration advances by half of deltaTime each frame.
 */
using UnityEngine;
using System.Collections;

public class EleIceSO : MonoBehaviour {

	
	ParticleSystem pSystem;
	
	float min=4.6511626f;
	float max=13.953488f;
	
	void Awake(){
		pSystem=GetComponent<ParticleSystem>();
	}
	
	void OnEnable(){
		StartCoroutine(ExpandSize());
	}
	
	IEnumerator ExpandSize(){
		float duration=0;
		float size=min;
		while(duration<1){
			size=Mathf.Lerp(min, max, duration);
			pSystem.startSize=size*2;
			duration+=Time.deltaTime*0.5f;
			yield return null;
		}
	}
}
