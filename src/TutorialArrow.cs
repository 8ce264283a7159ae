using UnityEngine;

/// <summary>
/// Bobs the arrow down by up to 0.5 units on a rectified sine of real time, independent of
/// Time.timeScale.
/// </summary>
public class TutorialArrow : MonoBehaviour {

	void Update ()
	{
		transform.localPosition = new Vector3(0, -0.5f * Mathf.Abs(Mathf.Sin(Time.realtimeSinceStartup * 3)), 0);
	}
}
