/*
 * Achievement categories, with NotDone as the last value.
 */
namespace EleTD
{
    public enum acCategory
    {
        Tower,
        EndGameEasy,
        EndGameHard,
        InGame,
        Time,
        Money,
        Wave,

        NotDone
    }
}
