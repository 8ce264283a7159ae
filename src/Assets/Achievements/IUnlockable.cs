/*
 * Contract for items carrying a number, a difficulty and an unlocked flag.
 */
namespace Assets.Achievements
{
    public interface IUnlockable
    {
        int Number { get; set; }
        int Difficulty { get; set; }
        bool IsUnlocked { get; set; }
    }
}
