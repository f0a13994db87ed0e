using UnityEngine;

/// <summary>
/// Game state shared between scenes and scripts.
/// </summary>
public class GameConstants : MonoBehaviour
{
    /// <summary>
    /// Highest level number; a level above it is a robots war level.
    /// </summary>
    public static int TotalLevels = 16;
    public static int currentLevel;

    public static bool levelFailed;
    public static bool levelComplete;

    /// <summary>
    /// Set by Next and Restart: the level is to be played again or the next one started.
    /// </summary>
    public static bool PlayLevel;
    public static bool TakeToSs;
    public static bool takeToMm;

    /// <summary>
    /// The current level was opened by watching a rewarded video.
    /// </summary>
    public static bool isWatchVideoLevel;
    public static bool unlockNextLevel;
}
