/*
 * Pulses a UI element's size between 135 and 165 units, about 0.8 cycles per second.
 */
using UnityEngine;

public class CrossHairAnimation : MonoBehaviour {
	
	public RectTransform rectT;

	void Start () {
	}
	
	void Update () {
		float scale=150+15*Mathf.Sin(Time.time*5);
		rectT.sizeDelta=new Vector2(scale, scale);
	}
}
