// Stand-in of the Fuse ad SDK: an ad loads at once when preloaded, and is watched to its end when shown.
using System;
using System.Collections.Generic;

public static class FuseSDK
{
	static HashSet<string> loaded = new HashSet<string>();

	public static event Action<string> AdAvailable;          // the zone has an ad
	public static event Action<string> RewardedAdCompleted;  // the zone's reward was earned

	public static void PreloadAdForZoneID(string zoneId)
	{
		loaded.Add(zoneId);
		AdAvailable?.Invoke(zoneId);
	}

	public static bool ZoneHasRewarded(string zoneId) { return loaded.Contains(zoneId); }

	public static void ShowAdForZoneID(string zoneId, Dictionary<string, string> options)
	{
		if (!loaded.Remove(zoneId)) return;
		RewardedAdCompleted?.Invoke(zoneId);
	}

	internal static void reset()
	{
		loaded.Clear();
		AdAvailable = null;
		RewardedAdCompleted = null;
	}
}
