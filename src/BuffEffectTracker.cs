/*
 * Turns on emission of every listed particle system whenever the object is enabled. Once
 * TrackTower has been given a tower, Update turns emission off when that tower is destroyed or
 * sold. Tracking clears on disable, so after each enable the tower must be passed again.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuffEffectTracker : MonoBehaviour {
	
	public List<ParticleSystem> particleList=new List<ParticleSystem>();

    private bool trackTower=false;

    private TDTK.UnitTower trackedTower=null;

    void OnEnable () {
        for (int i = 0; i < particleList.Count; i++){
            particleList[i].enableEmission = true;
        }
	}

    void OnDisable () {
        trackTower = false;
    }

    public void TrackTower(TDTK.UnitTower tower){
        trackTower = true;
        trackedTower = tower;
    }


	// Update is called once per frame
	public void Update () {
        if (!trackTower) return;

        // Unity's overloaded == makes a destroyed tower compare equal to null, so destroyed and
        // sold towers both end tracking here.
        if (trackedTower==null || trackedTower.sold){
            trackTower = false;
            trackedTower = null;

			for (int i = 0; i < particleList.Count; i++){
				particleList[i].enableEmission = false;
			}
        }
	}

}
