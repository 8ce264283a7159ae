namespace TDTK {
	/// <summary>
	/// A shot arriving, as a tower's AoeRadiusMethod sees it: the attack it carries and the shot
	/// itself.
	/// </summary>
	public class HitShoot {
		public AttackInstance AttackInstance { get; set; }
		public ShootObject Shoot { get; set; }
	}
}
