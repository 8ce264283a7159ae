using UnityEngine;

/// <summary>
/// Idle float of a creep's sprite: bobs up and down around where it started. Turned off while
/// the creep dies or lies dead before resurrecting.
/// </summary>
public class Hover : MonoBehaviour {
	
	public float magnitude=0.1f;
	public float speed=3f;
	
	Transform thisT;
	Vector3 startPos;
	
	void Awake(){
		thisT=transform;
		startPos=thisT.localPosition;
	}
	
	void OnDisable(){
		thisT.localPosition=startPos;
	}
	
	void Update(){
		thisT.localPosition=startPos+new Vector3(0, Mathf.Sin(Time.time*speed)*magnitude, 0);
	}
	
}
