/*
 * Keeps the session settings in static fields (campaign number, game mode, difficulty, and the
 * rush, chaos, random and dev flags) so any code can read them without an instance. Init starts a
 * game: a campaign number of zero or more hands setup to EleCampaign; otherwise it re-allows all
 * tower types, applies an optional mode override and seeds starting resources and mana by mode. In
 * random mode Init then calls GameControl for a delayed element gain, and GetRandomPicks grants
 * one or two random elements based on start mana.
 */
using System;
using System.Collections.Generic;
using TDTK;
using UnityEngine;
using Random = UnityEngine.Random;

namespace EleTD
{
	public class EleMode : MonoBehaviour
	{
		public static bool enableOverride = true;
		public static int campaign = -1;

		static _GameMode mode = _GameMode.Classic;
		static _Difficulty difficulty = _Difficulty.VeryHard;

		public static bool allowElementTower = true;
		public static bool allowPeriodicTower = true;
		public static bool allowCombineTower = true;

		#region campaign
		public static bool InCampaign() => campaign > 0;
		public static void EndCampaign()
		{
			campaign = -1;
		}
		#endregion

		#region mode --------------------

		public static void SetMode(int mod)
		{
			mode = (_GameMode)mod;
		}

		public static bool InClassicMode()
		{
			return mode == _GameMode.Classic;
		}

		public static bool InExpressMode()
		{
			return mode == _GameMode.Express;
		}

		public static _GameMode GetMode()
		{
			return mode;
		}

		public static bool rushMode;
		public static void SetRushMode(bool flag)
		{
			rushMode = flag;
		}
		/// <summary>
		/// Rush, chaos, random and dev queries all return false while a campaign is active,
		/// whatever their flag holds.
		/// </summary>
		public static bool InRushMode()
		{
			if (InCampaign())
				return false;
			return rushMode;
		}

		public static bool chaosMode;
		public static void SetChaosMode(bool flag)
		{
			chaosMode = flag;
		}
		public static bool InChaosMode()
		{
			if (InCampaign())
				return false;
			return chaosMode;
		}

		public static bool randomMode;
		public static void SetRandomMode(bool flag)
		{
			randomMode = flag;
		}
		public static bool InRandomMode()
		{
			if (InCampaign())
				return false;
			return randomMode;
		}

		static bool devMode = false;
		public static void SetDevMode(bool flag)
		{
			devMode = flag;
		}
		public static bool InDevMode()
		{
			if (InCampaign())
				return false;
			return devMode;
		}

		#endregion

		#region difficulty --------------------
		public static void SetDifficulty(int diff)
		{
			difficulty = (_Difficulty)diff;
		}
		public static int GetDifficulty()
		{
			return (int)difficulty;
		}
		public static _Difficulty GetBasicDifficulty()
		{
			return difficulty;
		}

		public static int GetAchievementDifficulty()
		{
			return GetDifficultyNumber(difficulty);
		}

		/// <summary>
		/// Easy maps to 1, Normal to 2, Hard to 4, VeryHard to 6 and Insane to 8, and any other
		/// value gives 0. Easy is tested outside the else chain but matches none of the later
		/// tests, so it keeps 1.
		/// </summary>
		public static int GetDifficultyNumber(_Difficulty currentDifficulty)
		{
			int dificultyNumber = 0;
			if (currentDifficulty == _Difficulty.Easy)
				dificultyNumber = 1;
			if (currentDifficulty == _Difficulty.Normal)
				dificultyNumber = 2;
			else if (currentDifficulty == _Difficulty.Hard)
				dificultyNumber = 4;
			else if (currentDifficulty == _Difficulty.VeryHard)
				dificultyNumber = 6;
			else if (currentDifficulty == _Difficulty.Insane)
				dificultyNumber = 8;

			return dificultyNumber;
		}
		#endregion

		public static void Init(int overriedMode = -1)
		{
			if (campaign >= 0)
			{
				Debug.Log("campaign");
				EleCampaign.SetupCampaign(campaign);
			}
			else
			{
				EndCampaign();

				allowElementTower = true;
				allowPeriodicTower = true;
				allowCombineTower = true;

				if (enableOverride)
				{
					// An override of 0 or 1 sets the mode directly with dev mode off. An override
					// of 2 or 3 subtracts 2 and turns dev mode on, so 3 gives the same mode as 1.
					// Any other value, including the default -1, leaves mode and dev mode as they
					// were.
					if (overriedMode == 0 || overriedMode == 1)
					{
						mode = (_GameMode)overriedMode;
						devMode = false;
					}
					else if (overriedMode == 2 || overriedMode == 3)
					{
						mode = (_GameMode)overriedMode - 2;
						devMode = true;
					}
				}

				// Dev mode is checked before the mode branches below. It sets resources to 99999
				// and 99 and mana to 99, and leaves start mana unchanged.
				if (devMode)
				{
					List<int> resourceVal = new List<int>();
					resourceVal.Add(99999);
					resourceVal.Add(99);
					ResourceManager.SetResourceVal(resourceVal);
					GameControl.SetMana(99);
				}
				else if (mode == _GameMode.Express)
				{
					List<int> resourceVal = new List<int>();
					resourceVal.Add(600);
					resourceVal.Add(0);
					ResourceManager.SetResourceVal(resourceVal);

					// Start mana 2 lets GetRandomPicks grant a second random element, while
					// Classic's 1 grants only one.
					GameControl.SetStartMana(2);
					GameControl.SetMana(0);
				}
				else if (mode == _GameMode.Classic)
				{
					List<int> resourceVal = new List<int>();
					resourceVal.Add(250);
					resourceVal.Add(0);
					ResourceManager.SetResourceVal(resourceVal);

					GameControl.SetStartMana(1);
					GameControl.SetMana(0);
				}
				if (InRandomMode())
				{
					GetRandomPicks_Delay();
				}
			}

		}

		public static void GetRandomPicks_Delay()
		{
			GameControl.RandomModeDelayGainElement();
		}

		public static void GetRandomPicks()
		{
			// get the 1st one
			int index = EleLogic.GetRandomElementEssence();
			EleLogic.GainElement(index);

			// get a 2nd one when the start mana allows it
			if (GameControl.GetStartMana() > 1)
			{
				int index2 = EleLogic.GetRandomElementEssence();
				EleLogic.GainElement(index2);
			}

			// Lastly, reset start mana to 0
			GameControl.SetStartMana(0);
		}
	}
}
