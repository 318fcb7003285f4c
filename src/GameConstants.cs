using System;

/// <summary>
/// Static state the scripts share. It outlives scene loads, so it carries the chosen level, robot
/// and start screen from one load of GamePlay to the next.
/// </summary>
public static class GameConstants
{
    public static int currentLevel;
    public static int currentRobot;
    /// <summary>Levels 0 to TotalLevels are numbered; those above are the always-open extra levels.</summary>
    public const int TotalLevels = 16;

    public static bool PlayLevel;
    public static bool TakeToSs;
    public static bool takeToMm;
    public static bool gameJustStarted;
    public static bool isWatchVideoLevel;
    public static bool addCoins;
    public static bool isShowingWarning;
    public static bool isIdleAnim;

    public static bool adjustTimer;
    public static long gameStartTime;
    public static TimeSpan difference;

    public static int reasonOfFailure;
}
