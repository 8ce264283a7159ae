using System.Collections.Generic;
using UnityEngine;

namespace Assets.Achievements
{
    /// <summary>
    /// Achievement icons by number: a blank sprite named after the achievement's number, made on
    /// first use and kept.
    /// </summary>
    public static class AchievementDB
    {
        private static Dictionary<int, Sprite> icons = new Dictionary<int, Sprite>();

        public static Sprite GetAchievementIcon(int number)
        {
            if (!icons.ContainsKey(number))
                icons[number] = new Sprite { name = "Achievement_" + number };
            return icons[number];
        }
    }
}
