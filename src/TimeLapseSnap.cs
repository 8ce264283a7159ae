/*
 * Captures position, hit points and waypoint index together as a single snapshot.
 */
using UnityEngine;

public class TimeLapseSnap{
	public Vector3 pos;
	public int waypointID;
	public float HP=10;

	public TimeLapseSnap(Vector3 p, float h, int wp){ pos=p; HP=h; waypointID=wp; }
}
