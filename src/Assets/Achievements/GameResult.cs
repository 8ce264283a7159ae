/*
 * Plain data holder for the outcome of one finished game: mode and difficulty settings, timing,
 * score and economy figures, and flags describing how the game went.
 */
using System.Collections.Generic;
using EleTD;

namespace Assets.Achievements
{
	public class GameResult
	{
        public GameResult()
        {
            // Starts with an empty list so callers can add tower types without a null check.
            TowerTypes = new List<_TowerType>();
        }
	    public _GameMode Mode { get; set; }
        public _Difficulty Difficulty { get; set; }
        public int Map { get; set; }
        public bool RandomMode { get; set; }
        public bool ChaosMode { get; set; }
        public bool RushMode { get; set; }
        public float PlayTime { get; set; }
        public int Score { get; set; }
        public int Interest { get; set; }
        public int Networth { get; set; }
        public bool HasLostALife { get; set; }
        public List<_TowerType> TowerTypes { get; set; }
        public int TowerMaxCount { get; set; }
        public int LastWave { get; set; }
        public bool HasLeveledUp { get; set; }
        public bool HasAllDamageTypes { get; set; }
        public bool IsTrickedOut { get; set; }
	}
}
