/*
 * Builds the achievement list from a single factory, New, which pairs each acType with a name,
 * text, category and a Condition over a GameResult. Most conditions read only the result's fields.
 * Tower conditions and WinAllModes instead read unlock state held by AchievementManager, so their
 * answer depends on what is already unlocked when they run. WinAllModes, for example, checks the
 * IsUnlocked flag of five other achievements, so it counts a win from this game only if those five
 * were judged and unlocked first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EleTD;

namespace Assets.Achievements
{
    /// <summary>
    /// The 30 achievements, one per acType. Tower achievements are judged on every new or
    /// upgraded tower from the unlocked towers; EndGameEasy and then EndGameHard ones when a game
    /// is won; the rest only where the achievement manager asks for them by number.
    /// </summary>
    public static class AchievementDefinitions
    {
        /// <summary>
        /// Each call builds a new list with new Achievement objects, so unlock flags set on one
        /// list do not carry over to a list from a later call.
        /// </summary>
        public static IEnumerable<IAchievement> GetAchievements()
        {
            // A condition does not check that the game was won. WinClassic is true for any Classic
            // result, so only the point at which these are judged makes them victory achievements.
            // Maps are tested by their numbers 1 to 3. The time limits are products such as 40 *
            // 60 = 2400, and because the test is a strict less-than, a PlayTime of 2399 passes and
            // 2400 fails. WinWithNineTowers tests TowerMaxCount, the most towers held, not the
            // number built. BeatFifthBoseWaveInClassic needs LastWave of at least 60.
            return new List<IAchievement>
            {
                New(acType.WinClassic, "Classic Victory", "Win a Classic game.", acCategory.EndGameEasy,
                    game => game.Mode == _GameMode.Classic),
                New(acType.WinExpress, "Express Victory", "Win an Express game.", acCategory.EndGameEasy,
                    game => game.Mode == _GameMode.Express),
                New(acType.WinGrove, "Grove Victory", "Win a game on the Grove map.", acCategory.EndGameEasy,
                    game => game.Map == 1),
                New(acType.WinLava, "Lava Victory", "Win a game on the Lava map.", acCategory.EndGameEasy,
                    game => game.Map == 2),
                New(acType.WinRuins, "Ruins Victory", "Win a game on the Ruins map.", acCategory.EndGameEasy,
                    game => game.Map == 3),
                New(acType.BuildPeriodic, "Periodic", "Build a Periodic tower.", acCategory.Tower,
                    game => AchievementManager.GetTowerAchievement(_TowerType.Periodic).IsUnlocked),
                New(acType.AllFire, "Master of Fire", "Build every tower with Fire.", acCategory.Tower,
                    game => AllTowersUnlocked(2)),
                New(acType.AllNature, "Master of Nature", "Build every tower with Nature.", acCategory.Tower,
                    game => AllTowersUnlocked(3)),
                New(acType.AllEarth, "Master of Earth", "Build every tower with Earth.", acCategory.Tower,
                    game => AllTowersUnlocked(4)),
                New(acType.AllLight, "Master of Light", "Build every tower with Light.", acCategory.Tower,
                    game => AllTowersUnlocked(5)),
                New(acType.AllDark, "Master of Darkness", "Build every tower with Darkness.", acCategory.Tower,
                    game => AllTowersUnlocked(6)),
                New(acType.AllWater, "Master of Water", "Build every tower with Water.", acCategory.Tower,
                    game => AllTowersUnlocked(1)),
                New(acType.WinRandom, "Random Victory", "Win a game in Random mode.", acCategory.EndGameEasy,
                    game => game.RandomMode),
                New(acType.WinChaos, "Chaos Victory", "Win a game in Chaos mode.", acCategory.EndGameEasy,
                    game => game.ChaosMode),
                New(acType.WinRush, "Rush Victory", "Win a game in Rush mode.", acCategory.EndGameEasy,
                    game => game.RushMode),
                New(acType.AllDamageTypes, "Elementalist", "Have towers of all six damage types at once.", acCategory.InGame,
                    game => game.HasAllDamageTypes),
                New(acType.AllTowers, "Architect", "Build every tower.", acCategory.Tower,
                    game => AchievementManager.Towers.All(x => x.IsUnlocked)),
                New(acType.TenTrickeryClones, "Tricked Out", "Have ten Trickery clones at once.", acCategory.InGame,
                    game => game.IsTrickedOut),
                New(acType.HalfMilScore, "Half a Million", "Reach a score of 500,000.", acCategory.Money,
                    game => game.Score >= 500000),
                New(acType.MilScore, "Millionaire", "Reach a score of 1,000,000.", acCategory.Money,
                    game => game.Score >= 1000000),
                New(acType.TenThousandInterestOneGame, "Banker", "Gain 10,000 gold of interest in one game.", acCategory.EndGameHard,
                    game => game.Interest >= 10000),
                New(acType.OneFiftyThousandNetworthBeatGame, "Tycoon", "Win a game with a net worth of 150,000.", acCategory.EndGameHard,
                    game => game.Networth >= 150000),
                New(acType.ClassicUnderFortyMinutes, "Classic Sprint", "Win a Classic game in under 40 minutes.", acCategory.Time,
                    game => game.Mode == _GameMode.Classic && game.PlayTime < 40 * 60),
                New(acType.ExpressUnderFifteenMinutes, "Express Sprint", "Win an Express game in under 15 minutes.", acCategory.Time,
                    game => game.Mode == _GameMode.Express && game.PlayTime < 15 * 60),
                New(acType.BeatGameWithoutLosingALife, "Flawless", "Win a game without losing a life.", acCategory.EndGameHard,
                    game => !game.HasLostALife),
                New(acType.WinAllModes, "All Rounder", "Win in Classic, Express, Random, Chaos and Rush mode.", acCategory.EndGameHard,
                    game => new[] { acType.WinClassic, acType.WinExpress, acType.WinRandom, acType.WinChaos, acType.WinRush }
                        .All(x => AchievementManager.GetAchievement((int)x).IsUnlocked)),
                New(acType.BeatFifthBoseWaveInClassic, "Boss Slayer", "Beat the fifth boss wave in Classic.", acCategory.Wave,
                    game => game.Mode == _GameMode.Classic && game.LastWave >= 60),
                New(acType.WinWithFiveOrLessTypesOfTowers, "Minimalist", "Win a game with five or fewer types of towers.", acCategory.EndGameHard,
                    game => game.TowerTypes.Count <= 5),
                New(acType.WinWithNineTowers, "Nine Towers", "Win a game with no more than nine towers.", acCategory.EndGameHard,
                    game => game.TowerMaxCount <= 9),
                New(acType.ClassicWithTierOneAndPeriodic, "Back to Basics", "Win a Classic game without raising any tower a level.", acCategory.EndGameHard,
                    game => game.Mode == _GameMode.Classic && !game.HasLeveledUp)
            };
        }

        /// <summary>
        /// Difficulty, IsUnlocked and Icon are not set here, so every achievement starts at 0,
        /// false and null.
        /// </summary>
        private static Achievement New(acType type, string name, string description, acCategory category, Func<GameResult, bool> condition)
        {
            // Setting Type also sets Number, as Number only casts Type, so the number is the
            // acType's value.
            return new Achievement { Type = type, Name = name, Description = description, Category = category, Condition = condition };
        }

        /// <summary>
        /// True when every tower whose elements include this 1-based element id is unlocked.
        /// </summary>
        private static bool AllTowersUnlocked(int element)
        {
            // The tower list is fetched anew on each call. A tower with two elements counts toward
            // both masteries. If no tower lists the element, All over the empty sequence returns
            // true, and the mastery is earned at once.
            return TowerDefinitions.TowerDefinitions.GetTowers()
                .Where(x => x.ElementList.Contains(element))
                .All(x => AchievementManager.GetTowerAchievement(x.Type).IsUnlocked);
        }
    }
}
