/*
 * Three game states, with Play as the default zero value.
 */
namespace TDTK {
	public enum _GameState{Play, Pause, Over}
}
