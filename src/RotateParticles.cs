/*
 * Rotates by rotSpeed degrees per frame about local Y, so the spin rate follows frame rate.
 */
using UnityEngine;

public class RotateParticles : MonoBehaviour {

	private Transform thisT;
	public float rotSpeed=1.75f;
	
	void Start(){
		thisT=transform;
	}
	
	void Update(){
		thisT.Rotate(0, rotSpeed, 0*Time.deltaTime, Space.Self);
	}

}
