/*
 * Contract for items that have a name, a difficulty and a sprite icon.
 */
using UnityEngine;

namespace EleTD
{
    public interface IAchieveable
    {
        string Name { get; set; }
        int Difficulty { get; set; }
        Sprite Icon { get; set; }
    }
}
