namespace EleTD
{
	/// <summary>
	/// Settings of this build: a PC build has keyboard hotkeys and mouse hover, a development build
	/// shows the debug log and the game-over breakdown.
	/// </summary>
	public static class EleBuildSetting
	{
		const bool pcVersion = true;
		const string version = "1.0";

		public static bool IsPCVersion(){ return pcVersion; }
		public static bool IsDevelopmentBuild(){ return UnityEngine.Debug.isDebugBuild; }
		public static string GetVersion(){ return version; }
	}
}
