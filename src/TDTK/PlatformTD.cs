/*
 * Makes a platform an invisible click target on the platform layer. It places a collider-less
 * visible copy of itself, as a child, 5 units along the camera's forward direction.
 */
using UnityEngine;

namespace TDTK{
	public class PlatformTD:MonoBehaviour {
		[HideInInspector] public GameObject thisObj;
		[HideInInspector] public Transform thisT;
		
		
		public void Init(){
			thisObj=gameObject;
			thisT=transform;
			thisObj.layer=LayerManager.LayerPlatform();
			
			// Cloning the Transform copies the whole GameObject; the copy keeps its renderer.
			Transform dupObj=(Transform)MonoBehaviour.Instantiate(thisT, thisT.position, thisT.rotation);
			Destroy(dupObj.GetComponent<Collider>());
			Destroy(dupObj.GetComponent<PlatformTD>());
			
			Vector3 camDir=(Camera.main.transform.TransformPoint(new Vector3(0,0,1))-Camera.main.transform.position);
			dupObj.parent=thisT;
			dupObj.Translate(camDir*5, Space.World);
			
			thisObj.GetComponent<Renderer>().enabled=false;
		}
		
	}
}
