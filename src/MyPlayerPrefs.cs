/*
 * Holds the PlayerPrefs key names as static strings, so every script reads and writes the same
 * entries, such as the unlocked level count, coins, purchases and first-run flags. The fields are
 * not readonly, so changing one at run time moves where later reads and writes go.
 */
using UnityEngine;

public class MyPlayerPrefs : MonoBehaviour
{

    public static string musicValue = "musicValue";
	public static string fxValue = "fxValue";
    public static string LevelsUnlocked = "LevelsUnlocked";
    public static string isRocketLauncherPurchased = "isRocketLauncherPurchased";
    public static string removeAds = "removeAds";
    public static string showTutorial = "showTutorial";
    public static string coins = "coins";
    public static string totalCoinsEarned = "totalCoinsEarned";
    public static string doubleTime = "doubleTime";
    public static string doubleStamina = "doubleStamina";
    public static string doubleHealth = "doubleHealth";

    public static string RobotSelectionFirstTime = "RobotSelectionFirstTime";
    public static string playingForTheFirstTime = "playingForTheFirstTime";

    public static string robot1 = "robot1";
    public static string robot2 = "robot2";
    public static string robot3 = "robot3";
    public static string robot4 = "robot4";
    /// <summary>
    /// The stored key is "robot", not "prev_robot"; data saved through this field lives under that
    /// text.
    /// </summary>
    public static string prev_robot = "robot";
    public static string isFirstTime = "isFirstTime";


        
}
