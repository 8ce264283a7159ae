using UnityEngine;

public class RotateZaxis : MonoBehaviour
{
    private Transform thisT;
    public float speed = 5;
	
	// Use this for initialization
	private void Start()
	{
        thisT = this.transform;
	}
	
	// Update is called once per frame
	private void Update()
	{
        // Turns speed*35 degrees per second (5 gives 175). Scaled time makes it stop while paused.
        thisT.Rotate(Vector3.forward * speed * Time.deltaTime * 35);
	}
}
