/*
 * Contract for an achievement: its number, name, difficulty, description, acType kind and sprite
 * icon.
 */
using System;
using UnityEngine;

namespace EleTD
{
    public interface IAchievement
    {
        int Number { get; set; }

        string Name { get; set; }

        int Difficulty { get; set; }

        string Description { get; set; }

        acType Type { get; set; } 

        Sprite Icon { get; set; }
    }
}
