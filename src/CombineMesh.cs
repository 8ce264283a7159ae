using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class CombineMesh : MonoBehaviour {
	void Start () {
		
		//store rotation, revert rotation and apply original rotation at end again due to Unity's idiosyncratic way of combining mesh
		Quaternion storedRotation=transform.localRotation;
		
		// With this object at the origin and unrotated, each child's localToWorldMatrix is in this
		// object's space. Position is not restored afterwards.
		foreach (Transform o in transform) { o.position += this.transform.position; }
		transform.position = Vector3.zero;
		transform.rotation=Quaternion.identity;
 
		MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();
 
		// Sized for all filters but one, so exactly one, this object's meshless filter, must be
		// skipped.
		CombineInstance[] combine = new CombineInstance[meshFilters.Length-1];
		
        int count=0;
		for (int i = 0; i < meshFilters.Length; i++) {
        	if(meshFilters[i].sharedMesh==null) continue; //this is added to ignore self
			
            combine[count].mesh = meshFilters[i].sharedMesh;
            combine[count++].transform = meshFilters[i].transform.localToWorldMatrix;
			
			// Hidden so only the combined mesh draws.
			meshFilters[i].GetComponent<Renderer>().enabled = false;
		}
		
		GetComponent<MeshFilter>().mesh = new Mesh();		
		GetComponent<MeshFilter>().mesh.CombineMeshes(combine);
		
		// Index 0 is this object, so the material comes from the first child filter.
		GetComponent<Renderer>().material=meshFilters[1].GetComponent<Renderer>().sharedMaterial;
		
		transform.localRotation=storedRotation;
	}
}
