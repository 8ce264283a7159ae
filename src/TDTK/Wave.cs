namespace TDTK {
	/// <summary>
	/// One wave: the sub-wave of creeps it sends, and the mana the player gets for clearing it
	/// (set by the mode template's SetMana).
	/// </summary>
	public class Wave {
		public int waveID;
		public SubWave subWave;
		
		public int mana=0;
		
		public Wave(int ID, SubWave sw){
			waveID=ID;
			subWave=sw;
		}
	}
}
