/*
 * Static helpers that find tower definitions in TowerDefinitions.GetTowers() by type or number and
 * derive values from them. Cost, sell value and combine cost come from fixed tables keyed by how
 * many elements a definition lists and by level. A type or level that is not found gives 0. Other
 * helpers choose among lists of placed UnitTower objects, fall back to a default definition when a
 * lookup misses, and read TowerElementDamage to name a tower's strongest and weakest matchups.
 */
using ELETD_UI;
using System;
using System.Collections.Generic;
using System.Linq;
using TDTK;

namespace Assets.TowerDefinitions
{
    public static class TowerUtility
    {
        #region Get Cost

        /// <summary>
        /// Price of a tower of the given type at the given level. It needs a definition for the
        /// type and a LevelStats entry for the level, then picks from a table by element count.
        /// Unknown pairs give 0, for example a no-element tower at level 3. Example: a two-element
        /// tower at level 2 costs 1150.
        /// </summary>
        public static int GetCost(int level, EleTD._TowerType type)
        {
            var towerStat = TowerDefinitions.GetTowers().FirstOrDefault(x => x.Type == type);
            int cost = 0;

            if (towerStat != null)
            {
                // Only the presence of a stat entry for this level is checked; its values play no
                // part in the price.
                var levelStat = towerStat.LevelStats.FirstOrDefault(x => x.Level == level);
                if (levelStat != null)
                {
                    // The table is chosen by the number of listed elements, not by the type.
                    // Counts of 4 and 5 have no branch, so they cost 0.
                    var elementCount = towerStat.ElementList.Count();
                    if (elementCount == 0)
                    {
                        if (level == 1)
                            cost = 75;
                        else if (level == 2)
                            cost = 125;
                    }
                    else if (elementCount == 1)
                    {
                        if (level == 1)
                            cost = 175;
                        else if (level == 2)
                            cost = 575;
                        else if (level == 3)
                            cost = 2250;
                        else if (level == 4)
                            cost = 6000;
                    }
                    else if (elementCount == 2)
                    {
                        if (level == 1)
                            cost = 425;
                        else if (level == 2)
                            cost = 1150;
                        else if (level == 3)
                            cost = 3000;
                    }
                    else if (elementCount == 3)
                    {
                        if (level == 1)
                            cost = 900;
                        else if (level == 2)
                            cost = 3500;
                    }
                    else if (elementCount == 6)
                    {
                        // Six-element towers cost 9000 at any level that has a stat entry.
                        cost = 9000;
                    }
                }
            }

            return cost;
        }

        #endregion Get Cost

        #region Get Sell Value

        /// <summary>
        /// Uses the same lookup and zero rules as GetCost with a separate table. Each entry equals
        /// the previous level's entry plus GetCost at this level. For one element that gives 175,
        /// 175+575=750, 750+2250=3000 and 3000+6000=9000. At level 1, two elements are 175 above
        /// GetCost (600) and three elements are 600 above it (1500).
        /// </summary>
        public static int GetSellValue(int level, EleTD._TowerType type)
        {
            var towerStat = TowerDefinitions.GetTowers().FirstOrDefault(x => x.Type == type);
            int cost = 0;

            if (towerStat != null)
            {
                var levelStat = towerStat.LevelStats.FirstOrDefault(x => x.Level == level);
                if (levelStat != null)
                {
                    var elementCount = towerStat.ElementList.Count();
                    if (elementCount == 0)
                    {
                        if (level == 1)
                            cost = 75;
                        else if (level == 2)
                            cost = 200;
                    }
                    else if (elementCount == 1)
                    {
                        if (level == 1)
                            cost = 175;
                        else if (level == 2)
                            cost = 750;
                        else if (level == 3)
                            cost = 3000;
                        else if (level == 4)
                            cost = 9000;
                    }
                    else if (elementCount == 2)
                    {
                        if (level == 1)
                            cost = 600;
                        else if (level == 2)
                            cost = 1750;
                        else if (level == 3)
                            cost = 4750;
                    }
                    else if (elementCount == 3)
                    {
                        if (level == 1)
                            cost = 1500;
                        else if (level == 2)
                            cost = 5000;
                    }
                    else if (elementCount == 6)
                    {
                        cost = 9000;
                    }
                }
            }

            return cost;
        }

        #endregion Get Sell Value

        #region Get Combine Costs

        /// <summary>
        /// Gives 425 for one-element towers and 900 for two-element towers at any level that has a
        /// stat entry, and 0 otherwise. These equal GetCost at level 1 for two and three elements.
        /// </summary>
        public static int GetCombineCost(int level, EleTD._TowerType type)
        {
            var towerStat = TowerDefinitions.GetTowers().FirstOrDefault(x => x.Type == type);
            int cost = 0;

            if (towerStat != null)
            {
                var levelStat = towerStat.LevelStats.FirstOrDefault(x => x.Level == level);
                if (levelStat != null)
                {
                    var elementCount = towerStat.ElementList.Count();
                    if (elementCount == 1)
                    {
                        cost = 425;
                    }
                    else if (elementCount == 2)
                    {
                        cost = 900;
                    }
                }
            }

            return cost;
        }

        #endregion Get Combine Costs

        #region Get Build Duration

        /// <summary>
        /// isPeriodic takes precedence over everything else. Otherwise: 0 elements, or 1 element
        /// below level 4, gives 1; 1 element at level 4 gives 3; 2 elements give 2; 3 elements give
        /// 3. Any other case, including six elements or 1 element above level 4, gives 10.
        /// </summary>
        public static float GetBuildDuration(int eleCount, int level, bool isPeriodic)
        {
            if (isPeriodic)
                return 6.0f;

            if (eleCount == 0 || (eleCount == 1 && level < 4))
                return 1.0f;
            if (eleCount == 1 && level == 4)
                return 3.0f;
            if (eleCount == 2)
                return 2.0f;
            if (eleCount == 3)
                return 3.0f;

            return 10.0f;
        }

        #endregion Get Build Duration

        #region GetTowerWithHighestValue

        /// <summary>
        /// Index of the tower with the largest GetCost. The comparison is strict, so ties keep the
        /// earliest tower. Costs are never negative and value starts at -1, so any non-empty list
        /// yields an index even when every cost is 0. An empty list returns -1.
        /// </summary>
        public static int GetTowerWithHighestValue(List<UnitTower> towerList)
        {
            var index = -1;

            var value = -1;

            for (int i = 0; i < towerList.Count; i++)
            {
                var cost = TowerUtility.GetCost(towerList[i].level, towerList[i].type);

                if (cost > value)
                {
                    value = cost;
                    index = i;
                }
            }

            return index;
        }

        #endregion GetTowerWithHighestValue

        #region GetFirstBuffTarget

        /// <summary>
        /// Returns the tower with the lowest _BuffPriority value. OrderBy is stable, so ties keep
        /// list order, and an empty list gives the default. None and NonBuffable sort last but are
        /// not excluded here.
        /// </summary>
        public static UnitTower GetBuffTarget(List<UnitTower> towers)
        {
            return towers.OrderBy(x => x.buffPriority).FirstOrDefault();
        }

        #endregion GetFirstBuffTarget

        #region IsBuffAble

        /// <summary>
        /// False only for the two highest priorities, None and NonBuffable. Every tier counts as
        /// buffable.
        /// </summary>
        public static bool IsBuffAble(UnitTower tower)
        {
            var buffable = true;

            if (tower.buffPriority == _BuffPriority.None || tower.buffPriority == _BuffPriority.NonBuffable)
                buffable = false;

            return buffable;
        }

        #endregion IsBuffAble

        #region GetSellMultiplier

        /// <summary>
        /// Returns 1.0 when isRandom is set. Otherwise towers with no elements keep 0.98 and all
        /// others keep 0.90.
        /// </summary>
        public static float GetSellMultiplier(bool isRandom, int eleCount, EleTD._TowerType type)
        {
            if (isRandom)
                return 1.0f;

            // Composite
            if (eleCount == 0)
                return 0.98f;

            return 0.90f;
        }

        #endregion GetSellMultiplier

        #region GetTowerByType

        /// <summary>
        /// Falls back to the Arrow definition, so the result is null only when Arrow has no
        /// definition either.
        /// </summary>
        public static IElementTower GetTowerByType(EleTD._TowerType type)
        {
            var iTower = TowerDefinitions.GetTowers().FirstOrDefault(x => x.Type == type);

            if (iTower == null)
                iTower = TowerDefinitions.GetTowers().FirstOrDefault(x => x.Type == EleTD._TowerType.Arrow);

            return iTower;
        }

        #endregion GetTowerByType

        #region SetTowerStats

        /// <summary>
        /// Passes the tower and its definition, with the Arrow fallback, to
        /// TowerDefinitions.SetTowerProperties and returns that call's result.
        /// </summary>
        public static UnitTower SetTowerStats(UnitTower tower)
        {
            return TowerDefinitions.SetTowerProperties(tower, TowerUtility.GetTowerByType(tower.type));
        }

        #endregion SetTowerStats

        #region GetElementTower

        /// <summary>
        /// Sets Level on the definition it found, so that Level matches the placed tower.
        /// </summary>
        public static IElementTower GetElementTower(UnitTower tower)
        {
            var iTower = TowerUtility.GetTowerByType(tower.type);
            iTower.Level = tower.level;

            return iTower;
        }

        #endregion GetElementTower

        #region GetUpgradedFrom

        /// <summary>
        /// Lists the towers one step below the given one. A three-element tower maps to the three
        /// two-element towers built from its element pairs, and a two-element tower maps to the
        /// one-element towers of its elements. Any other count gives an empty list. Example:
        /// elements [a,b,c] give the duals [a,b], [a,c] and [b,c].
        /// </summary>
        public static List<IElementTower> GetUpgradedFrom(int number)
        {
            var currentTower = TowerDefinitions.GetTowers().Where(x => x.Number == number).SingleOrDefault();

            var towerList = new List<IElementTower>();

            if (currentTower.ElementList.Count == 3)
            {
                var firstEle = currentTower.ElementList[0];
                var secondEle = currentTower.ElementList[1];
                var thirdEle = currentTower.ElementList[2];

                var doubles = TowerDefinitions.GetTowers().Where(x => x.ElementList.Count == 2).ToList();

                // Pairs are matched in the triple's element order, so each dual must list its
                // elements in that order. Single() throws unless exactly one definition matches.
                towerList.Add(doubles.Where(x => x.ElementList[0] == firstEle && x.ElementList[1] == secondEle).Single());
                towerList.Add(doubles.Where(x => x.ElementList[0] == firstEle && x.ElementList[1] == thirdEle).Single());
                towerList.Add(doubles.Where(x => x.ElementList[0] == secondEle && x.ElementList[1] == thirdEle).Single());
            }
            else if (currentTower.ElementList.Count == 2)
            {
                var firstEle = currentTower.ElementList[0];
                var secondEle = currentTower.ElementList[1];

                var singles = TowerDefinitions.GetTowers().Where(x => x.ElementList.Count == 1).ToList();

                towerList.Add(singles.Where(x => x.ElementList[0] == firstEle).Single());
                towerList.Add(singles.Where(x => x.ElementList[0] == secondEle).Single());             
            }

            return towerList;
        }

        #endregion GetUpgradedFrom

        #region GetCounterTower

        /// <summary>
        /// Falls back to the definition whose Number is 0.
        /// </summary>
        public static IElementTower GetTowerByNumber(int number)
        {
            var iTower = TowerDefinitions.GetTowers().FirstOrDefault(x => x.Number == number);

            if (iTower == null)
                iTower = TowerDefinitions.GetTowers().FirstOrDefault(x => x.Number == 0);

            return iTower;
        }

        #endregion GetCounterTower

        #region GetWorstAgainst

        /// <summary>
        /// The element whose creeps take half damage from this tower's damage type; empty for
        /// Composite, which halves against none.
        /// </summary>
        public static string GetWorstAgainst(int number)
        {
            var elements = TowerElementDamage.GetElementItems();
            // DamageType indexes the rows, which works because index equals Element. Each base row
            // has one entry at 0.5. Example: DamageType 2 (Fire) finds 0.5 against Element 3, so
            // the method returns "Nature".
            var worst = elements[GetTowerByNumber(number).DamageType].Damage.FirstOrDefault(x => x.Percent <= 0.5f);

            return worst != null ? elements[worst.Element].Name : string.Empty;
        }

        #endregion GetWorstAgainst

        #region GetBestAgainst

        /// <summary>
        /// The element whose creeps take double damage from this tower's damage type; empty for
        /// Composite, which doubles against none.
        /// </summary>
        public static string GetBestAgainst(int number)
        {
            var elements = TowerElementDamage.GetElementItems();
            // Example: DamageType 1 (Water) finds 2.0 against Element 6, so the method returns
            // "Darkness".
            var best = elements[GetTowerByNumber(number).DamageType].Damage.FirstOrDefault(x => x.Percent >= 2f);

            return best != null ? elements[best.Element].Name : string.Empty;
        }

        #endregion GetBestAgainst
    }
}
