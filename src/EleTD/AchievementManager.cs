/*
 * Tracks achievements and tower unlocks in static lists that UnlockableArchive loads from and
 * saves to PlayerPrefs. Start fills the lists once and then paints this scene's achievement icons.
 * While the component is enabled it listens to game events: a tower is built or upgraded, the game
 * is won, a wave is beaten, tower types are added, or trickery clones are made. Each handler
 * builds a GameResult holding the mode and difficulty and passes it to EvaluateCondition, which
 * unlocks the achievement, saves it and raises onAchievementE. Static unlock and reset calls go
 * through the instance set in Start, so a manager must have started first.
 */
using ELETD_UI;
using System;
using System.Collections.Generic;
using System.Linq;
using TDTK;
using UnityEngine;
using UnityEngine.UI;
using Assets.Achievements;
using Assets.TowerDefinitions;

namespace EleTD
{
    public class AchievementManager : MonoBehaviour
    {
        /// <summary>
        /// Subscribers receive both Achievement and TowerAchievement items through the shared
        /// IAchieveable interface.
        /// </summary>
        public static event AchievementHandler onAchievementE;
        public static List<Achievement> Achievements = new List<Achievement>();
        public static List<TowerAchievement> Towers = new List<TowerAchievement>();

        /// <summary>
        /// Each prefix is joined with an item Number to form the PlayerPrefs key, for example
        /// "Ach_" + 7 gives "Ach_7".
        /// </summary>
        public const string AchievementKey = "Ach_";
        public const string TowerKey = "Tow_";

        // The achievements shown on this scene's achievements screen, if it has one.
        public List<AchievementIcon> achievementIcons = new List<AchievementIcon>();

        /// <summary>
        /// Set in Start and used by UnlockAchievement and ResetUserAchievements; the last manager
        /// to start is the one they use.
        /// </summary>
        private static AchievementManager instance;
        private void Start()
        {
            instance = this;
            // The lists are static and outlive the scene, so a later scene skips the definition
            // building and loading and only refreshes its icons.
            if (Achievements.Count == 0 || Towers.Count == 0)
            {
                InitItems();
                LoadAchievements();
                LoadTowerAchievements();
            }

            SetupAchievementIcons(achievementIcons);
        }

        /// <summary>
        /// Achievement definitions are cast and appended to the list, while Towers is replaced with
        /// fresh records built from tower definitions. These records carry the number, name, type
        /// and UI icon but no unlock state until LoadTowerAchievements runs.
        /// </summary>
        private static void InitItems()
        {
            var achs = AchievementDefinitions.GetAchievements();
            foreach (var ach in achs)
            {
                var achievement = (Achievement)ach;
                Achievements.Add(achievement);
            }

            var towers = TowerDefinitions.GetTowers();

            Towers = new List<TowerAchievement>();
            foreach (var tower in towers)
            {
                var icon = UITowerIconControl.GetTowerIcon(tower.Number);
                var item = new TowerAchievement
                {
                    Number = tower.Number,
                    Icon = icon,
                    Name = tower.Name,
                    Type = tower.Type,
                };
                Towers.Add(item);
            }
        }

        /// <summary>
        /// Awake is called on each icon before its Icon and Text are used. Each icon's Number must
        /// match a loaded achievement, since the lookup result is read without a null check. Locked
        /// achievements are drawn at alpha 0.2.
        /// </summary>
        public static List<AchievementIcon> SetupAchievementIcons(List<AchievementIcon> icons)
        {
            var result = new List<AchievementIcon>();
            foreach (var icon in icons)
            {
                icon.Awake();
                var achievement = GetAchievement(icon.Number);
                var isUnlocked = achievement.IsUnlocked;
                icon.IconColor = isUnlocked ? new Color(1f, 1f, 1f, 1f) : new Color(1f, 1f, 1f, .2f);
                icon.Icon.sprite = AchievementDB.GetAchievementIcon(achievement.Number);
                icon.Icon.color = icon.IconColor;
                icon.Text.text = achievement.Name;
                icon.Name = achievement.Name;
                icon.Description = achievement.Description;
                icon.DifficultyNumber = achievement.Difficulty;

                if (isUnlocked)
                {
                    // The star at position k is shown when Difficulty > 2k. For Difficulty 3,
                    // stars 0 (3 > 0) and 1 (3 > 2) show and star 2 (3 > 4) stays hidden.
                    var i = 0;
                    foreach (var star in icon.starT)
                    {
                        if (achievement.Difficulty > i)
                            star.gameObject.SetActive(true);
                        else
                            star.gameObject.SetActive(false);
                        i += 2;
                    }
                }
                else
                {
                    foreach (var star in icon.starT)
                    {
                        star.gameObject.SetActive(false);
                    }
                }

                result.Add(icon);
            }
            return result;
        }

        /// <summary>
        /// Maps difficulty to a colour: green for Normal, yellow-green for Hard, orange for
        /// VeryHard and red-orange for any other value.
        /// </summary>
        public static Color GetColor(_Difficulty difficulty)
        {
            if (difficulty == _Difficulty.Normal)
                return new Color(50f / 255, 1f, 51f / 255);
            if (difficulty == _Difficulty.Hard)
                return new Color(200f / 255, 1f, 0.1f);
            if (difficulty == _Difficulty.VeryHard)
                return new Color(1f, 150f / 255, 0f);
            return new Color(1f, 50f / 255, 0f);
        }

        /// <summary>
        /// Building and upgrading both go to OnNewTower. OnDisable removes exactly the handlers
        /// added here, so the static events stop referencing a disabled manager.
        /// </summary>
        private void OnEnable()
        {
            BuildManager.onNewTowerE += OnNewTower;
            UnitTower.onUpdateTowerE += OnNewTower;
            GameControl.onGameWonE += OnEvaluateWinConditions;
            UnitTower.onTrickedOutE += OnEvaluateNumberOfClones;
            GameControl.onTowerTypeAddedE += OnEvaluateDamageTypes;
            SpawnManager.onBeatWaveE += OnEvaluateVariousTypes;
        }
        private void OnDisable()
        {
            BuildManager.onNewTowerE -= OnNewTower;
            UnitTower.onUpdateTowerE -= OnNewTower;
            GameControl.onGameWonE -= OnEvaluateWinConditions;
            UnitTower.onTrickedOutE -= OnEvaluateNumberOfClones;
            GameControl.onTowerTypeAddedE -= OnEvaluateDamageTypes;
            SpawnManager.onBeatWaveE -= OnEvaluateVariousTypes;
        }

        /// <summary>
        /// Deletes every stored key for both lists and reloads them, leaving every item locked.
        /// </summary>
        public static void ResetUserAchievements()
        {
            instance.ResetAchievements();
            instance.ResetTowerAchievements();
        }

        private void OnNewTower(UnitTower tower)
        {
            if (ShouldProcess())
            {
                // The tower record is saved when it is still locked or was unlocked at a lower
                // difficulty. Periodic towers are saved this way but never announced through
                // onAchievementE.
                var tow = Towers.Where(x => x.Type == tower.type).FirstOrDefault();
                var difficulty = EleMode.GetAchievementDifficulty();
                if (tow != null)
                {
                    if (!tow.IsUnlocked || tow.Difficulty < difficulty)
                    {
                        SaveTowerAchievement(tow.Number, difficulty);
                        if (onAchievementE != null && tower.type != _TowerType.Periodic)
                        {
                            onAchievementE(tow);
                        }
                    }
                }
                // Every Tower-category achievement is then checked against a result that holds
                // only the mode and difficulty.
                var game = new GameResult();
                game = SetCommonGameResultValues(game);
                foreach (var item in Achievements.Where(x => x.Category == acCategory.Tower))
                {
                    EvaluateCondition(item.Number, difficulty, game);
                }
            }
        }

        private void OnEvaluateWinConditions(GameResult game)
        {
            if (ShouldProcess())
            {
                game = SetCommonGameResultValues(game);
                var difficulty = EleMode.GetAchievementDifficulty();
                // A win checks both end-game categories and then the score achievements.
                foreach (var item in Achievements.Where(x => x.Category == acCategory.EndGameEasy))
                {
                    EvaluateCondition(item.Number, difficulty, game);
                }

                foreach (var item in Achievements.Where(x => x.Category == acCategory.EndGameHard))
                {
                    EvaluateCondition(item.Number, difficulty, game);
                }

                ProcessScoreAchivements(difficulty, game);
            }
        }

        /// <summary>
        /// Runs each time a wave is beaten. A timed achievement is looked up only when a mode's win
        /// check passes, and the Express check overwrites the Classic one when both pass.
        /// </summary>
        private void OnEvaluateVariousTypes(float playTime)
        {
            if (ShouldProcess())
            {
                var game = new GameResult();
                game = SetCommonGameResultValues(game);
                var difficulty = EleMode.GetAchievementDifficulty();
                game.PlayTime = playTime;

                var main = new Achievement();

                if (HasWonClassicMode())
                {
                    main = Achievements.Where(x => x.Number == (int)acType.ClassicUnderFortyMinutes).FirstOrDefault();
                }

                if (HasWonExpressMode())
                {
                    main = Achievements.Where(x => x.Number == (int)acType.ExpressUnderFifteenMinutes).FirstOrDefault();
                }

                if (main != null && main.Number != 0)
                {
                    EvaluateCondition(main.Number, difficulty, game);
                }

                ProcessScoreAchivements(difficulty, game);

                // LastWave uses the same wave ID + 1 count that the win checks compare. It is set
                // after the score check, so only the boss-wave achievement sees it.
                game.LastWave = SpawnManager.GetCurrentWaveID() + 1;
                var bossWaveAch = Achievements.Where(x => x.Number == (int)acType.BeatFifthBoseWaveInClassic).FirstOrDefault();
                if (bossWaveAch != null)
                {
                    EvaluateCondition(bossWaveAch.Number, difficulty, game);
                }
            }
        }

        /// <summary>
        /// The current score is written into game, and then the HalfMilScore and MilScore
        /// achievements are each evaluated if they are defined.
        /// </summary>
        public void ProcessScoreAchivements(int difficulty, GameResult game)
        {
            game.Score = EleScoreManager.GetScore();
            var halfMilAch = Achievements.Where(x => x.Number == (int)acType.HalfMilScore).FirstOrDefault();
            if (halfMilAch != null)
            {
                EvaluateCondition(halfMilAch.Number, difficulty, game);
            }

            var milAch = Achievements.Where(x => x.Number == (int)acType.MilScore).FirstOrDefault();
            if (milAch != null)
            {
                EvaluateCondition(milAch.Number, difficulty, game);
            }
        }

        private void OnEvaluateDamageTypes(List<int> list)
        {
            if (ShouldProcess())
            {
                bool hasAll = false;
                var ach = GetAchievement((int)acType.AllDamageTypes);
                // The check is skipped when the achievement is already held at this difficulty or
                // higher.
                if (!ach.IsUnlocked || (ach.IsUnlocked && ach.Difficulty < EleMode.GetAchievementDifficulty()))
                {
                    // The list needs more than five entries, and then each code from 1 to 6 must
                    // appear. {1,2,3,4,5,6} qualifies, but {1,1,2,3,4,5} fails because 6 is
                    // missing even though there are six entries.
                    if (list.Count() > 5)
                    {
                        bool Light = false;
                        bool Darkness = false;
                        bool Water = false;
                        bool Fire = false;
                        bool Nature = false;
                        bool Earth = false;

                        foreach (var item in list)
                        {
                            if (item == 5)
                                Light = true;
                            if (item == 6)
                                Darkness = true;
                            if (item == 1)
                                Water = true;
                            if (item == 2)
                                Fire = true;
                            if (item == 3)
                                Nature = true;
                            if (item == 4)
                                Earth = true;
                        }

                        if (Light && Darkness && Water && Fire && Nature && Earth)
                            hasAll = true;
                    }

                    if (hasAll)
                    {
                        var game = new GameResult();
                        game = SetCommonGameResultValues(game);
                        game.HasAllDamageTypes = true;
                        var difficulty = EleMode.GetAchievementDifficulty();
                        EvaluateCondition((int)acType.AllDamageTypes, difficulty, game);
                    }
                }
            }
        }

        /// <summary>
        /// The game result only records that the clone event fired; whether the achievement's
        /// condition holds is decided by its Condition.
        /// </summary>
        private void OnEvaluateNumberOfClones()
        {
            if (ShouldProcess())
            {
                var game = new GameResult();
                game = SetCommonGameResultValues(game);
                game.IsTrickedOut = true;
                var difficulty = EleMode.GetAchievementDifficulty();
                EvaluateCondition((int)acType.TenTrickeryClones, difficulty, game);
            }
        }

        /// <summary>
        /// Modifies the passed object in place and returns it, so callers may use either reference.
        /// </summary>
        public static GameResult SetCommonGameResultValues(GameResult game)
        {
            game.Mode = EleMode.GetMode();
            game.Difficulty = EleMode.GetBasicDifficulty();
            return game;
        }

        public static bool HasWonClassicMode()
        {
            if (!AreYouDebuggingAchievements())
            {
                // Classic counts as won once the wave ID + 1 reaches 55; the Express check below
                // uses 30.
                return (EleMode.GetMode() == _GameMode.Classic && SpawnManager.GetCurrentWaveID() + 1 >= 55);
            }
            return true;
        }

        public static bool HasWonExpressMode()
        {
            if (!AreYouDebuggingAchievements())
            {
                return (EleMode.GetMode() == _GameMode.Express && SpawnManager.GetCurrentWaveID() + 1 >= 30);
            }
            return true;
        }

        /// <summary>
        /// Modes other than Classic and Express always give false unless achievement debugging is
        /// on.
        /// </summary>
        public static bool ShouldCheckWinAchievements(_GameMode mode)
        {
            if (!AreYouDebuggingAchievements())
            {
                if (mode == _GameMode.Classic) { return HasWonClassicMode() && ShouldProcess(); }
                if (mode == _GameMode.Express) { return HasWonExpressMode() && ShouldProcess(); }
                return false;
            }
            return true;
        }

        public static bool ShouldProcess()
        {
            var devMode = true;
            if (!AreYouDebuggingAchievements())
            {
                // True only when EleMode reports that dev mode is off.
                return EleMode.InDevMode() != devMode;
            }
            return true;
        }

        public static bool AreYouDebuggingAchievements()
        {
            // This is a hard-coded switch; setting it to true makes every win and processing gate
            // above return true.
            var debugging = false;
            return debugging;
        }

        /// <summary>
        /// An achievement is re-evaluated when it is locked or was unlocked at a lower difficulty.
        /// For example, one held at 2 is checked again at difficulty 3, and passing its condition
        /// stores 3.
        /// </summary>
        private void EvaluateCondition(int number, int difficulty, GameResult game)
        {
            var achievement = GetAchievement(number);
            if (!achievement.IsUnlocked || ( achievement.IsUnlocked && achievement.Difficulty < difficulty) )
            {
                if (achievement.Condition(game))
                    UnlockAchievement(number, difficulty);
            }
        }

        /// <summary>
        /// The save reloads the list by updating its items in place, so the GetAchievement call
        /// that follows sees the new state. This method relies on instance having been set by
        /// Start.
        /// </summary>
        public static void UnlockAchievement(int number, int difficulty)
        {
            instance.SaveAchievement(number, difficulty);

            var achievement = GetAchievement(number);
            var icon = AchievementDB.GetAchievementIcon(number);

            achievement.Icon = icon;

            Debug.Log("Achievement Unlocked - " + achievement.Name);

            if (onAchievementE != null)
            {
                onAchievementE(achievement);
            }
        }

        /// <summary>
        /// The tower counts only if the difficulty stored for it is at least the number EleMode
        /// gives for the requested difficulty.
        /// </summary>
        public static bool HasUnlockedTowerWithDifficulty(_TowerType type, _Difficulty difficulty)
        {
            var tower = GetTowerAchievement(type);
            return (tower.IsUnlocked && tower.Difficulty >= EleMode.GetDifficultyNumber(difficulty));
        }

        /// <summary>
        /// Returns the first achievement with this number, or null when there is none.
        /// </summary>
        public static Achievement GetAchievement(int number)
        {
            return Achievements.Where(x => x.Number == number).FirstOrDefault();
        }

        private void SaveAchievement(int number, int difficulty)
        {
            // Passing isUnlocked as true means a save can only create the key or raise the stored
            // difficulty.
            Achievements = UnlockableArchive.SaveUnlockable(number, difficulty, AchievementKey, true, Achievements);
        }

        private void LoadAchievements()
        {
            Achievements = UnlockableArchive.LoadUnlockables(AchievementKey, Achievements);
        }

        public void ResetAchievements()
        {
            Achievements = UnlockableArchive.ResetUnlockables(AchievementKey, Achievements);
        }

        public static TowerAchievement GetTowerAchievement(_TowerType type)
        {
            return Towers.Where(x => x.Type == type).FirstOrDefault();
        }

        private void SaveTowerAchievement(int number, int difficulty)
        {
            Towers = UnlockableArchive.SaveUnlockable(number, difficulty, TowerKey, true, Towers);
        }

        private void LoadTowerAchievements()
        {
            Towers = UnlockableArchive.LoadUnlockables(TowerKey, Towers);
        }

        private void ResetTowerAchievements()
        {
            Towers = UnlockableArchive.ResetUnlockables(TowerKey, Towers);
        }

        /// <summary>
        /// The same handler type serves both achievement and tower unlock notifications.
        /// </summary>
        public delegate void AchievementHandler(IAchieveable ach);

    }
}
