/*
 * Scores waves: WaveScore works out its bonus once in the constructor, and GameScore only holds
 * end-of-game totals.
 */
using UnityEngine;
using TDTK;

namespace EleTD
{
	public class WaveScore
	{
		public int waveIndex;
		public int baseScore = 1;
		public int missed;

		public float cleanMul;
		public float speedMul;
		public float difficultyMul;
		public int totalBonus;

		public WaveScore(int idx, int baseS, int miss, float duration)
		{
			waveIndex = idx;
			baseScore = baseS;
			difficultyMul = EleScoreManager.GetDifficultyMultiplier();

			if (idx <= 55)
			{
				missed = miss;

				cleanMul = missed == 0 ? 1.3f : 1.0f;
				// Duration counts in whole seconds, rounded up. A duration of 19.2 s gives 1.6 -
				// 20*0.02 = 1.2, so base 10, no misses and multiplier 1 give round(15.6) = 16. A
				// duration of 80 s or longer gives 0.
				speedMul = Mathf.Max(0f, 1.6f - (Mathf.Ceil(duration) * 0.02f));

				float cal = Mathf.Max(0f, difficultyMul * cleanMul * speedMul);
				totalBonus = (int)Mathf.Round(baseScore * cal);
			}
			else
			{
				float cal = Mathf.Max(0f, difficultyMul);
				totalBonus = (int)Mathf.Round(baseScore * cal);
			}
		}
	}
	public class GameScore
	{
		public int score;
		public int worthBonus;
		public float speedMul;
		public int bossBonus;
		public int totalScore;
		public int towerValue;
		public int goldValue;
	}
}
