// Stand-in for the ads and analytics service (ConsoliAds): no ad is shown here and none grants a
// reward; screen logs are printed, and remove-ads is saved where the game reads it.
// ConsoliPELDERIXUtills serves; ConsoliDLL.ConsoliGSSUtills is the same service under its other name.
using UnityEngine;

public class ConsoliAds
{
    public static readonly ConsoliAds Instance = new ConsoliAds();
    public string productName = "HeroGame";

    public string MoreFunURL() => "https://example.com/more-games";
}

public static class ConsoliPELDERIXUtills
{
    public static void logScreen(string screen) => Debug.Log("[analytics] " + screen);

    public static void showExitAd() => Debug.Log("[ads] exit ad: no ad is shown here");

    public static void showRewardedVideo() => Debug.Log("[ads] rewarded video: no ad is shown here, nothing is granted");

    public static void removeAds() => PlayerPrefs.SetInt("removeAds", 1);
}

namespace ConsoliDLL
{
    public static class ConsoliGSSUtills
    {
        public static void logScreen(string screen) => ConsoliPELDERIXUtills.logScreen(screen);

        public static void removeAds() => ConsoliPELDERIXUtills.removeAds();
    }
}
