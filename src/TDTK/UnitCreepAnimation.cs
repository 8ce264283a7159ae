using UnityEngine;

namespace TDTK {
	/// <summary>
	/// Hit animation of a creep: sits on the creep and bursts its particles each time the creep
	/// is hit.
	/// </summary>
	public class UnitCreepAnimation : MonoBehaviour {
		
		public ParticleSystem hitParticle;
		public int hitParticleCount=5;
		
		void Awake(){
			GetComponent<UnitCreep>().SetAnimationComponent(this);
		}
		
		public void PlayHit(){
			hitParticle.Emit(hitParticleCount);
		}
		
	}
}
