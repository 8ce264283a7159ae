using UnityEngine;
using System.Collections.Generic;

namespace TDTK {
	/// <summary>
	/// A creep path through the waypoints in wpList. Creeps spawn at waypoint 0. On a looping path a
	/// creep that reaches the last waypoint goes round again from the loop point.
	/// </summary>
	public class PathTD : MonoBehaviour {
		public List<Transform> wpList=new List<Transform>();
		
		public bool loop=false;
		public int loopPoint=0;
		
		private List<Vector3> wpPosList=new List<Vector3>();
		
		/// <summary>
		/// Takes the waypoint positions once; the waypoints are not expected to move during play.
		/// </summary>
		public void Init(){
			wpPosList=new List<Vector3>();
			for(int i=0; i<wpList.Count; i++) wpPosList.Add(wpList[i].position);
		}
		
		public Vector3 GetWPPos(int idx){ return wpPosList[idx]; }
		public int GetPathWPCount(){ return wpPosList.Count; }
		public int GetLoopPoint(){ return loopPoint; }
	}
}
