using EleTD;

namespace TDTK {
	/// <summary>
	/// One attack as it is fired: source, target, and the tower's state at that moment.
	/// </summary>
	public class AttackInstance {
		
		public Unit srcUnit;
		public Unit tgtUnit;
		
		public UnitTower srcTower;
		
		private int attackCount;
		
		/// <summary>
		/// Runs as the tower fires, before it records this target as the last one attacked. Keeps
		/// the tower's attack count of this shot, and moves the Light and Atom stacks: up on
		/// another attack at the same target, reset when the target changes.
		/// </summary>
		public void Process(){
			srcTower=srcUnit.GetUnitTower();
			attackCount=srcTower.GetAttackCounter();
			
			bool sameTarget=tgtUnit==srcTower.lastTargetAttacked;
			
			if(srcTower.type==_TowerType.Light){
				if(sameTarget) srcTower.IncreaseLight();
				else srcTower.ResetLight();
			}
			else if(srcTower.type==_TowerType.Atom){
				if(sameTarget) srcTower.IncreaseAtom();
				else srcTower.ResetAtom();
			}
		}
		
		public int GetAttackCount(){ return attackCount; }
		
	}
}
