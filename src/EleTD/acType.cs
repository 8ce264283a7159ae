/*
 * Achievement kinds in three groups separated by blank lines, numbered in order from WinClassic as
 * 0. Values are positional, so inserting or reordering entries changes the numbers of the entries
 * after it. That matters anywhere these values are kept as integers.
 */
namespace EleTD
{
    public enum acType
    {
        WinClassic,
        WinExpress,
        WinGrove,
        WinLava,
        WinRuins,
        BuildPeriodic,
        AllFire,
        AllNature,
        AllEarth,
        AllLight,
        AllDark,
        AllWater,

        WinRandom,
        WinChaos,
        WinRush,
        AllDamageTypes,
        AllTowers,
        TenTrickeryClones,
        HalfMilScore,
        MilScore,
        TenThousandInterestOneGame,
        OneFiftyThousandNetworthBeatGame,

        ClassicUnderFortyMinutes,
        ExpressUnderFifteenMinutes,
        BeatGameWithoutLosingALife,
        WinAllModes,
        BeatFifthBoseWaveInClassic,
        WinWithFiveOrLessTypesOfTowers,
        WinWithNineTowers,
        ClassicWithTierOneAndPeriodic
    }
}
