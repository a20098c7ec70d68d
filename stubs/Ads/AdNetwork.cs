// Stand-in for the ad network's SDK (not rebuilt: there is no ad server here). No ad is ever
// available of itself; only its own call (MakeRewardedVideoAvailable, from a test or the player's `ad`
// command, as the ad server would fill one) makes one rewarded video available, and showing it then
// plays to the end and reports completion. It sells nothing: billing is the IAP stand-in's.
using System;

public static class AdNetwork
{
	static int s_RewardedVideos;

	static AdNetwork() { StandIn.Driver.OnReset += () => s_RewardedVideos = 0; }

	public static bool bannerShown { get; private set; }

	/// <summary>The stand-in's own call: one rewarded video becomes available.</summary>
	public static void MakeRewardedVideoAvailable() { s_RewardedVideos++; }

	public static void FetchRewardedVideo() { }
	public static bool IsRewardedVideoAvailable() { return s_RewardedVideos > 0; }
	public static void ShowRewardedVideo(Action<bool> finished)
	{
		bool available = s_RewardedVideos > 0;
		if (available) s_RewardedVideos--;
		finished(available);
	}

	public static bool IsInterstitialAvailable() { return false; }
	public static void ShowInterstitial() { }

	public static void ShowBanner() { bannerShown = true; }
	public static void HideBanner() { bannerShown = false; }
}
