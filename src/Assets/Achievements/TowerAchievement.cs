using UnityEngine;
using EleTD;
using Assets.TowerDefinitions;

namespace Assets.Achievements
{
    /// <summary>
    /// Unlockable tower record. The explicit interface setters write through to the inherited Name
    /// and Number.
    /// </summary>
    public class TowerAchievement : ElementTower, IAchieveable, IUnlockable
    {
        public bool IsUnlocked { get; set; }
        public int Difficulty { get; set; }
        public Sprite Icon { get; set; }

        void IAchieveable.set_Name(string value)
        {
            this.Name = value;
        }

        void IUnlockable.set_Number(int value)
        {
            this.Number = value;
        }

    }
}
