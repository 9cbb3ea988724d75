// Stand-in for the ad network SDK: no real ads; it records what was shown and logs it.
using System;
using UnityEngine;

public static class AdNetwork
{
    public static bool BannerShown;
    public static int InterstitialsShown;

    public static void ShowBanner()
    {
        BannerShown = true;
        Debug.Log("Ad: banner shown");
    }

    public static void HideBanner()
    {
        BannerShown = false;
        Debug.Log("Ad: banner hidden");
    }

    public static void ShowInterstitial()
    {
        InterstitialsShown++;
        Debug.Log("Ad: interstitial shown");
    }

    public static void ShowRewardedVideo(Action<bool> onEnd)
    {
        Debug.Log("Ad: rewarded video watched to the end");
        onEnd(true);
    }
}
