using UnityEngine;
using EleTD;
using Assets.TowerDefinitions;

namespace Assets.Achievements
{
    /// <summary>
    /// Unlockable tower record. Name and Number are the inherited ones of ElementTower.
    /// </summary>
    public class TowerAchievement : ElementTower, IAchieveable, IUnlockable
    {
        public bool IsUnlocked { get; set; }
        public int Difficulty { get; set; }
        public Sprite Icon { get; set; }
    }
}
