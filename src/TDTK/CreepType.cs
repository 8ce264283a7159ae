namespace TDTK {
	/// <summary>
	/// Creep element types, numbered as the wave type index: 0 Composite, then the six elements.
	/// </summary>
	public static class CreepType {
		public const int Composite=0;
		public const int Water=1;
		public const int Fire=2;
		public const int Nature=3;
		public const int Earth=4;
		public const int Light=5;
		public const int Darkness=6;
	}
}
