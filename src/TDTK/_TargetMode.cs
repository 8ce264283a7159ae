/*
 * Target modes, with Hybrid as the default zero value.
 */
namespace TDTK {
	public enum _TargetMode{ Hybrid, Air, Ground }
}
