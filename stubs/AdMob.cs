// Stand-in for the AdMob ad service plug-in (not rebuilt here): banners are never shown and no
// interstitial is ever ready.
public enum AdMobAndroidAd { phone320x50 }

public enum AdMobAdPlacement { TopCenter }

public static class AdMobAndroid
{
    public static void createBanner(string unitId, AdMobAndroidAd type, AdMobAdPlacement placement) { }
    public static void destroyBanner() { }
    public static bool isInterstitalReady() { return false; }
    public static void displayInterstital() { }
}
