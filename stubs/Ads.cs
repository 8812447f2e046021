// Stand-ins for the ad SDK scripts (AdMob and Unity Ads): each prints one line where an ad would show.
using System;

public class AdmobScript
{
	public static AdmobScript instance = new AdmobScript();
	public void showInterstitial() => Console.WriteLine("Ad: interstitial");
}

public static class UnityAdsHelper
{
	public static void ShowAd() => Console.WriteLine("Ad: video");
}
