namespace TDTK {
	/// <summary>
	/// Layer indices of creeps, towers, build platforms and shots, used for masks (1 &lt;&lt; n)
	/// and gameObject.layer.
	/// </summary>
	public static class LayerManager {
		
		public static int LayerCreep(){ return 8; }
		public static int LayerTower(){ return 9; }
		public static int LayerPlatform(){ return 10; }
		public static int LayerShootObject(){ return 11; }
		
	}
}
