// A stand-in for the banner and interstitial ad services, no ad is shown.
using System;

public class BannerAdManager
{
    public static BannerAdManager Instance { get; } = new BannerAdManager();
    public void Show() => Console.WriteLine("[ad] banner");
}

public class InterstitialAdManager
{
    public static InterstitialAdManager Instance { get; } = new InterstitialAdManager();
    public void Show() => Console.WriteLine("[ad] interstitial");
}
