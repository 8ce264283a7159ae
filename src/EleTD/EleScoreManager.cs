/*
 * Keeps the run's score in a single scene instance, set in Awake, which the static wrappers
 * forward to. Creep kills and cleared waves add points. Reaching the last wave (30 in express, 55
 * in classic) turns the score into a total scaled by net worth and play speed, and GameOver
 * returns the breakdown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using TDTK;
using ELETD_UI;


namespace EleTD{

	public class EleScoreManager : MonoBehaviour {

		private static EleScoreManager instance;

		private int score;
		private int normalbonus;

		private GameScore gameScore=new GameScore();

		private int perUnitModifier=5;
		
		public static int GetScore(){	return instance.score;	}
		public static void SetScore(int val){
			if(instance!=null) instance.score=val;
		}
		
		public static float GetDifficultyMultiplier(){
			switch (EleMode.GetDifficulty ()) {
			case (int)_Difficulty.Easy:
				return 0.5f;
			case (int)_Difficulty.Normal:
				return 1f;
			case (int)_Difficulty.Hard:
				return 2f;
			case (int)_Difficulty.VeryHard:
				return 4f;
			case (int)_Difficulty.Insane:
				return 6f;
			}
			return 1f;
		}

		public static void CreepKillGainScore(int waveIndex){ instance._CreepKillGainScore(waveIndex); }
			/// <summary>
			/// Up to wave 55 a kill gives the wave index plus the modifier, such as 10+5=15 in
			/// classic. Later, a kill gives 200 plus 50 per wave past 55 (350 at wave 58), also
			/// added to bossBonus.
			/// </summary>
			public void _CreepKillGainScore(int waveIndex){
			if(GameControl.IsGameOver()) return;
			
			if(waveIndex<=55)	score+=waveIndex+perUnitModifier;
			else{
				int diff=(waveIndex-55);
				int bonus=200+((50*diff));
				score+=bonus;
				gameScore.bossBonus+=bonus;
			}

			CheckAchievement();
		}

		public static void WaveCleared(bool cleanWave, int missed, float duration){ instance._WaveCleared(cleanWave, missed, duration); }
		public void _WaveCleared(bool cleanWave, int missed, float duration){
			if(EleMode.InCampaign()) return;
			
			int curWave=SpawnManager.GetCurrentWaveID()+1;
			
			// For example, classic wave 10 gives 30*(10+5)=450 per unit, and wave 57 gives
			// 30*(300+100)=12000.
			int perUnit=30*(curWave+perUnitModifier);
			if(curWave>55){
				int diff=(curWave-55);
				perUnit=30*(300+((50*diff)));
			}
			
			WaveScore wave=new WaveScore(curWave, perUnit, missed, duration);
			score+=wave.totalBonus;
			
			UIScoreDisplay.Show(wave);
			
			if(EleMode.InExpressMode() && curWave==30) FinalWave();
			if(EleMode.InClassicMode() && curWave==55) FinalWave();
			
			CheckAchievement();
		}

		
		/// <summary>
		/// The speed multiplier is target minutes (20 express, 45 classic) divided by minutes
		/// played. A 90-minute classic game scores (score+netWorth)*0.5. normalbonus records what
		/// this step added.
		/// </summary>
		public void FinalWave(){
			int netWorth=GameControl.GetPlayerNetWorth();
			int netWorthb=(int)Mathf.Round(netWorth);
			
			float perWave=(EleMode.InExpressMode() ? 20 : 45);
			float gameDuration=GameControl.GetGameDuration()/60;
			
			float speedMultiplier=UnityEngine.Mathf.Max(0, perWave/gameDuration);
			
			gameScore.score=score;
			score=(int)Mathf.Round((score+netWorthb)*speedMultiplier);
			gameScore.totalScore=score;
			
			gameScore.worthBonus=netWorthb;
			gameScore.speedMul=speedMultiplier;
			gameScore.towerValue=GameControl.GetAllTowerSellValue();
			gameScore.goldValue=ResourceManager.GetResourceValue(0);
			
			normalbonus=gameScore.totalScore-gameScore.score;

			CheckAchievement();
		}

		public static GameScore GameOver(){ return instance._GameOver();}
		public GameScore _GameOver(){
			// Points beyond the total set by FinalWave (the whole score if it never ran) count as
			// boss bonus, replacing the per-kill bossBonus sums.
			gameScore.bossBonus=Mathf.Max(0, (score-(gameScore.score+normalbonus)));
			gameScore.totalScore=score;
			return gameScore;
		}

		void Awake(){
			instance=this;
		}

		/// <summary>
		/// perUnitModifier is set from the mode one frame after start, and until then the default
		/// of 5 applies.
		/// </summary>
		IEnumerator Start(){
			yield return null;

			perUnitModifier=(EleMode.InClassicMode() ? 5 : 15);
		}


		void CheckAchievement(){
			//currently no achievement implemented
		}
	}
}
