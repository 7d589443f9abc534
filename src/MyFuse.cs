using UnityEngine;

/// <summary>
/// Joins the Fuse ad SDK to the game: an ad ready raises "AdAvailable", a rewarded ad watched to
/// its end starts the 30-minute boost.
/// </summary>
public static class MyFuse
{
	public static string AndroidRewarded = "YOUR_ANDROID_REWARDED_ZONE_ID";
	public static string IosRewarded = "YOUR_IOS_REWARDED_ZONE_ID";

	// Called once, by GameManager at start
	public static void init()
	{
		FuseSDK.AdAvailable += (zoneId) => EventsManager.TriggerEvent("AdAvailable");
		FuseSDK.RewardedAdCompleted += (zoneId) => GameManager.instance.lastRewardedAdWatched = Time.time;
	}
}
