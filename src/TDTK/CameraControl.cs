using UnityEngine;

namespace TDTK {
	/// <summary>
	/// The main camera's view direction, for placing effects a little toward the camera.
	/// </summary>
	public static class CameraControl {
		
		public static Vector3 camDir{
			get{ return Camera.main.transform.TransformPoint(new Vector3(0, 0, 1))-Camera.main.transform.position; }
		}
		
	}
}
