/*
 * Shoot object kinds, with Projectile as the default zero value.
 */
namespace TDTK {
	public enum _ShootObjectType{Projectile, Missile, Beam, Effect, Ice, Root, WindStorm, Electricity}
	
}
