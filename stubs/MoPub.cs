// Stand-in for the MoPub ad SDK's Unity class: the members the game scripts call. It keeps the
// banner's state and writes a line for each call; no network, no real ads.
using UnityEngine;

public static class MoPub
{
	public static bool rewardedVideoInitialized;
	public static string bannerAdUnit;
	public static MoPubAdPosition bannerPosition;
	public static bool bannerCreated;
	public static bool bannerShown;

	public static void initializeRewardedVideo()
	{
		rewardedVideoInitialized = true;
		Engine.Event("[rewarded video ads initialized]");
	}

	public static void createBanner(string adUnitId, MoPubAdPosition position)
	{
		bannerAdUnit = adUnitId;
		bannerPosition = position;
		bannerCreated = true;
		bannerShown = false;
		Engine.Event("[banner ad " + adUnitId + " created]");
	}

	public static void showBanner(bool shouldShow)
	{
		bannerShown = shouldShow && bannerCreated;
		Engine.Event("[banner ad " + (bannerShown ? "shown at " + bannerPosition : "hidden") + "]");
	}

	public static void destroyBanner()
	{
		bannerCreated = bannerShown = false;
		Engine.Event("[banner ad removed]");
	}
}
