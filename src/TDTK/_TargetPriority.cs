/*
 * Target selection orders, each tower definition exposing one of them.
 */
using System;

namespace TDTK {
	public enum _TargetPriority{ Nearest, Furthest, Weakest, Toughest, First, Last, Random }
}
