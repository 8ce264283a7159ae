/*
 * Five difficulty levels, from Easy as 0 to Insane as 4.
 */
namespace EleTD
{
    public enum _Difficulty
    {
        Easy,
        Normal,
        Hard,
        VeryHard,
        Insane
    }
}
