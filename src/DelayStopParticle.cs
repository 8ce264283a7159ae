/*
 * Each time the object is enabled, its particle system emits for delay seconds and then stops
 * emitting new particles.
 */
using UnityEngine;
using System.Collections;

public class DelayStopParticle : MonoBehaviour{
	
	
	ParticleSystem pSystem;
	public float delay=0.5f;
	
	void Awake(){
		pSystem=GetComponent<ParticleSystem>();
	}
	
	void OnEnable(){
		StartCoroutine(DisableRoutine());
	}
	
	IEnumerator DisableRoutine(){
		pSystem.enableEmission = true;
		yield return new WaitForSeconds(delay);
		pSystem.enableEmission = false;
	}
	
}
