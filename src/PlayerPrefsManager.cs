/*
 * Names every saved key in one place, grouped by topic, so callers write keys through constants
 * instead of literals. Integer writes go through SetInt, which always stores the value locally
 * first. AddInt and RemoveInt read the stored value, change it and hand the result back to SetInt,
 * so they reach the online save on the same terms.
 */
using UnityEngine;

/// <summary>
/// The PlayerPrefs keys of the game. SetInt, AddInt and RemoveInt also write the value to the
/// player's ID.net online save while online save is chosen.
/// </summary>
public static class PlayerPrefsManager
{
	public const string Coins = "Coins";
	public const string TotalScore = "TotalScore";
	public const string LastCompletedLevel = "LastCompletedLevel";
	public const string CurrentBadgeId = "CurrentBadgeId";
	public const string IntroMessage = "IntroMessage";
	public const string GamePlayedSinceLastBought = "GamePlayedSinceLastBought";

	// Each name holds the progress, each code (the Google Play id) the reported flag
	public static class Achievements
	{
		public const string PerfectRun = "Achievement_PerfectRun";
		public const string PerfectRun_code = "YOUR_ACHIEVEMENT_PERFECTRUN_ID";
		public const string Level10 = "Achievement_Level10";
		public const string Level10_code = "YOUR_ACHIEVEMENT_LEVEL10_ID";
		public const string Level20 = "Achievement_Level20";
		public const string Level20_code = "YOUR_ACHIEVEMENT_LEVEL20_ID";
		public const string Level50 = "Achievement_Level50";
		public const string Level50_code = "YOUR_ACHIEVEMENT_LEVEL50_ID";
		public const string Level100 = "Achievement_Level100";
		public const string Level100_code = "YOUR_ACHIEVEMENT_LEVEL100_ID";
		public const string Level500 = "Achievement_Level500";
		public const string Level500_code = "YOUR_ACHIEVEMENT_LEVEL500_ID";
		public const string Level1000 = "Achievement_Level1000";
		public const string Level1000_code = "YOUR_ACHIEVEMENT_LEVEL1000_ID";
		public const string Consumable = "Achievement_Consumable";
		public const string Consumable_code = "YOUR_ACHIEVEMENT_CONSUMABLE_ID";
		public const string BuyAllGuns = "Achievement_BuyAllGuns";
		public const string BuyAllGuns_code = "YOUR_ACHIEVEMENT_BUYALLGUNS_ID";
		public const string FirstUpgrade = "Achievement_FirstUpgrade";
		public const string FirstUpgrade_code = "YOUR_ACHIEVEMENT_FIRSTUPGRADE_ID";
		public const string FirstGun = "Achievement_FirstGun";
		public const string FirstGun_code = "YOUR_ACHIEVEMENT_FIRSTGUN_ID";
	}

	/// <summary>
	/// A gun's level key is its id followed by levelExtension, so gun 3's level is kept under
	/// "3_level".
	/// </summary>
	public static class Guns
	{
		public const string lastUnlockedGunID = "Guns_lastUnlockedGunID";
		// Gun ids separated by commas
		public const string equipedGuns = "Guns_equipedGuns";
		public const string equipedGun = "Guns_equipedGun";
		// A gun's level is stored under its gunID followed by this
		public const string levelExtension = "_level";
	}

	public static class Tutorial
	{
		public const string Consumable = "Tutorial_Consumable";
		public const string EquipGun = "Tutorial_EquipGun";
	}

	public static class Consumables
	{
		public const string airStrike = "Consumables_airStrike";
		public const string blast = "Consumables_blast";
		public const string grenade = "Consumables_grenade";
		public const string healthPack = "Consumables_healthPack";
	}

	public static class InApp
	{
		public const string noAds = "InApp_noAds";
		public const string LikeBrutal = "InApp_LikeBrutal";
		public const string LikeSpacewave = "InApp_LikeSpacewave";
	}

	public static class Rating
	{
		public const string DidRate = "Rating_DidRate";
		public const string LastRatingPopopLevel = "Rating_LastRatingPopopLevel";
	}

	public static class Options
	{
		public const string VolumeMusic = "Options_VolumeMusic";
		public const string VolumeFX = "Options_VolumeFX";
	}

	public static void SetInt(string name, int value)
	{
		// The local write happens whatever the mode, so PlayerPrefs stays complete even when the
		// online save is not in use.
		PlayerPrefs.SetInt(name, value);

		// Keep the online save up to date
		if (Idnet.I.CurrentMode == Idnet.GameMode.OnlineSave)
			Idnet.I.Set(name, value);
	}

	public static void AddInt(string name, int amount)
	{
		// A key never written reads as 0, so the first AddInt stores just the amount; Coins at 50
		// plus 20 stores 70.
		SetInt(name, PlayerPrefs.GetInt(name) + amount);
	}

	public static void RemoveInt(string name, int amount)
	{
		// The difference is stored as it is, with no floor at zero: 10 minus 30 stores -20.
		SetInt(name, PlayerPrefs.GetInt(name) - amount);
	}
}
