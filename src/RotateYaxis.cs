/*
 * Spins the object about its own Y axis at speed times 35 degrees per second, so the default speed
 * of 5 gives 175.
 */
using UnityEngine;

public class RotateYaxis : MonoBehaviour {
	
	Transform thisT;
	
	public float speed=5;
	
	void Start () {
		thisT=transform;
	}

	void Update () {
		thisT.Rotate(Vector3.up*speed*Time.deltaTime*35);
	}
}
