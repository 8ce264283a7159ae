namespace TDTK {
	/// <summary>
	/// One hit as a tower's DamageMethod sees it: who attacks, who is hit, by which shot (null
	/// when no shot is involved) and the tower's attack count at firing.
	/// </summary>
	public class Attack {
		public UnitTower SourceTower { get; set; }
		public Unit SourceUnit { get; set; }
		public Unit TargetUnit { get; set; }
		public ShootObject Shoot { get; set; }
		public int AttackCount { get; set; }
	}
}
