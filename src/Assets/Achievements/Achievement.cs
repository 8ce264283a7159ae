using System;
using UnityEngine;
using EleTD;

namespace Assets.Achievements
{
    /// <summary>
    /// One achievement. Its Number is the value of its acType, and Condition tells from a game's
    /// result whether it is earned.
    /// </summary>
    public class Achievement : IAchievement, IAchieveable, IUnlockable
    {
        public int Number
        {
            get { return (int)Type; }
            set { Type = (acType)value; }
        }

        public string Name { get; set; }
        public string Description { get; set; }
        public acType Type { get; set; }
        public acCategory Category { get; set; }
        public Func<GameResult, bool> Condition { get; set; }

        public int Difficulty { get; set; }
        public bool IsUnlocked { get; set; }
        public Sprite Icon { get; set; }
    }
}
