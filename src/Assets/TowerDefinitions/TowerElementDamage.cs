/*
 * Builds the element damage table: one ElementItem per attacking element 0 to 6 (Composite, Water,
 * Fire, Nature, Earth, Light, Darkness), each with a DamageAgainest multiplier for every defending
 * element. Each base element gets 2.0 against one element and 0.5 against another, in a cycle:
 * Fire beats Water, Nature beats Fire, Earth beats Nature, Light beats Earth, Darkness beats Light
 * and Water beats Darkness. Each element deals half damage to the element that beats it. Composite
 * deals 1.0 to itself and 0.9 to every other element. TowerUtility indexes this table by a tower's
 * DamageType to name its best and worst matchups.
 */
using System.Collections.Generic;

namespace Assets.TowerDefinitions
{
    public static class TowerElementDamage
    {
        /// <summary>
        /// Builds new rows on every call, so a caller can change the result without affecting later
        /// calls. Rows are added in Element order, so a row's list index equals its Element. These
        /// numbers match the _TowerType values Water (1) through Darkness (6) and are one above the
        /// matching _BaseElement values.
        /// </summary>
        public static List<ElementItem> GetElementItems()
        {
            var ele = new List<ElementItem>();

            #region Composite

            // Black part of symbol
            ele.Add(new ElementItem()
            {
                Element = 0,
                Name = "Composite",
                Damage = new List<DamageAgainest>()
                    {
                        new DamageAgainest(){Element = 0, Percent = 1.0f},
                        new DamageAgainest(){Element = 1, Percent = 0.9f},
                        new DamageAgainest(){Element = 2, Percent = 0.9f},
                        new DamageAgainest(){Element = 3, Percent = 0.9f},
                        new DamageAgainest(){Element = 4, Percent = 0.9f},
                        new DamageAgainest(){Element = 5, Percent = 0.9f},
                        new DamageAgainest(){Element = 6, Percent = 0.9f},
                    }
            });         

            #endregion Composite

            #region Water

            // Blue    
            ele.Add(new ElementItem()
            {
                Element = 1,
                Name = "Water",
                Damage = new List<DamageAgainest>()
                    { 
                        new DamageAgainest(){Element = 0, Percent = 1.0f},
                        new DamageAgainest(){Element = 1, Percent = 1.0f},
                        new DamageAgainest(){Element = 2, Percent = 0.5f},
                        new DamageAgainest(){Element = 3, Percent = 1.0f},
                        new DamageAgainest(){Element = 4, Percent = 1.0f},
                        new DamageAgainest(){Element = 5, Percent = 1.0f},
                        new DamageAgainest(){Element = 6, Percent = 2.0f},
                    }
            });

            #endregion Water

            #region Fire

            // Red 
            ele.Add(new ElementItem()
            {
                Element = 2,
                Name = "Fire",
                Damage = new List<DamageAgainest>()
                     { 
                        new DamageAgainest(){Element = 0, Percent = 1.0f},
                        new DamageAgainest(){Element = 1, Percent = 2.0f},
                        new DamageAgainest(){Element = 2, Percent = 1.0f},
                        new DamageAgainest(){Element = 3, Percent = 0.5f},
                        new DamageAgainest(){Element = 4, Percent = 1.0f},
                        new DamageAgainest(){Element = 5, Percent = 1.0f},
                        new DamageAgainest(){Element = 6, Percent = 1.0f},
                    }
            });

            #endregion Fire

            #region Nature

            //Purple Part

            ele.Add(new ElementItem()
            {
                Element = 3,
                Name = "Nature",
                Damage = new List<DamageAgainest>()
                     { 
                        new DamageAgainest(){Element = 0, Percent = 1.0f},
                        new DamageAgainest(){Element = 1, Percent = 1.0f},
                        new DamageAgainest(){Element = 2, Percent = 2.0f},
                        new DamageAgainest(){Element = 3, Percent = 1.0f},
                        new DamageAgainest(){Element = 4, Percent = 0.5f},
                        new DamageAgainest(){Element = 5, Percent = 1.0f},
                        new DamageAgainest(){Element = 6, Percent = 1.0f},
                    }
            });

            #endregion Nature

            #region

            //Brown

            ele.Add(new ElementItem()
            {
                Element = 4,
                Name = "Earth",
                Damage = new List<DamageAgainest>()
                     { 
                        new DamageAgainest(){Element = 0, Percent = 1.0f},
                        new DamageAgainest(){Element = 1, Percent = 1.0f},
                        new DamageAgainest(){Element = 2, Percent = 1.0f},
                        new DamageAgainest(){Element = 3, Percent = 2.0f},
                        new DamageAgainest(){Element = 4, Percent = 1.0f},
                        new DamageAgainest(){Element = 5, Percent = 0.5f},
                        new DamageAgainest(){Element = 6, Percent = 1.0f},
                    }
            });

            #endregion

            #region Light

            //Gold
            ele.Add(new ElementItem()
            {
                Element = 5,
                Name = "Light",
                Damage = new List<DamageAgainest>()
                     { 
                        new DamageAgainest(){Element = 0, Percent = 1.0f},
                        new DamageAgainest(){Element = 1, Percent = 1.0f},
                        new DamageAgainest(){Element = 2, Percent = 1.0f},
                        new DamageAgainest(){Element = 3, Percent = 1.0f},
                        new DamageAgainest(){Element = 4, Percent = 2.0f},
                        new DamageAgainest(){Element = 5, Percent = 1.0f},
                        new DamageAgainest(){Element = 6, Percent = 0.5f},
                    }
            });

            #endregion Light

            #region Darkness

            //White

            ele.Add(new ElementItem()
            {
                Element = 6,
                Name = "Darkness",
                Damage = new List<DamageAgainest>()
                     { 
                        new DamageAgainest(){Element = 0, Percent = 1.0f},
                        new DamageAgainest(){Element = 1, Percent = 0.5f},
                        new DamageAgainest(){Element = 2, Percent = 1.0f},
                        new DamageAgainest(){Element = 3, Percent = 1.0f},
                        new DamageAgainest(){Element = 4, Percent = 1.0f},
                        new DamageAgainest(){Element = 5, Percent = 2.0f},
                        new DamageAgainest(){Element = 6, Percent = 1.0f},
                    }
            });

            #endregion Darkness

            // Example lookup: a Fire attack reads row 2, where the entry for Water (Element 1) has
            // Percent 2.0 and the entry for Nature (Element 3) has 0.5.
            return ele;
        }

    }

    /// <summary>
    /// One cell of the table: the factor that the owning row's element has against defending
    /// element Element. The table uses only 0.5, 0.9, 1.0 and 2.0, so Percent is a multiplier and
    /// not a number out of 100.
    /// </summary>
    public class DamageAgainest
    {
        public DamageAgainest()
        {

        }

        /// <summary>
        /// Defending element number, 0 to 6. TowerUtility also uses it as an index into the row
        /// list.
        /// </summary>
        public int Element { get; set; }
        public float Percent { get; set; }
    }

    /// <summary>
    /// One row of the table: the attacking element's number and display name, plus its factors
    /// against each defending element.
    /// </summary>
    public class ElementItem
    {
        public ElementItem()
        {

        }

        public int Element { get; set; }
        /// <summary>
        /// TowerUtility.GetBestAgainst and GetWorstAgainst return this name as it is.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Holds seven entries in each row, ordered so that Damage[i].Element equals i. It stays
        /// null after the empty constructor until the object initializer sets it.
        /// </summary>
        public List<DamageAgainest> Damage { get; set; }
    }
}
