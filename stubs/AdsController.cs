// Stand-in for the ad service: it shows no ads, and prints one line for each call.
using System;

public static class AdsController {
	public static void ShowBanner() => Console.WriteLine("[ads] banner shown");
	public static void HideBanner() => Console.WriteLine("[ads] banner hidden");
	public static void UpdateIterstitial() => Console.WriteLine("[ads] interstitial shown");
}
