/*
 * Drives the main menu, career menu and results screen through their button handlers. It checks
 * which scene each one loads, what it saves and what it reports to the social and ad services. The
 * asserts compare Click's result with scene names. Host.Frame and Host.Run advance time so the ad
 * interval and the boost countdown can elapse. The PlayerPrefs values set before Career() builds
 * the menu decide what that menu shows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void MainMenu_PlaysIntro_ShowsCredits_NewPlayerGoesToIntro()
	{
		Game();
		AudioSource announcer = Announcer();
		GameObject go = Root("MainMenu");
		// The credits object starts hidden, so its activation comes from btn_credits.
		GameObject credits = Host.Make("Credits", go.transform, true);
		credits.SetActive(false);
		MainMenuUI menu = go.AddComponent<MainMenuUI>().Set("credits", credits);
		go.SetActive(true);
		Host.Frame();

		Assert.True(announcer.isPlaying);
		menu.btn_credits();
		Assert.True(credits.activeSelf);
		// With no intro flag saved, Play goes to the intro scene rather than the career menu.
		Assert.Equal("IntroMessage", Click(menu.btn_Play));
	}

	[Fact]
	public void PlayAndResultsMainMenu_AdSceneAfter300sWithoutNoAds_ElseCareerMenu()
	{
		Game();
		MainMenuUI menu = Root().AddComponent<MainMenuUI>();
		ResultsUI results = Root().AddComponent<ResultsUI>();
		PlayerPrefs.SetInt(PlayerPrefsManager.IntroMessage, 1);
		Assert.Equal("CareerMenu", Click(menu.btn_Play));
		Assert.Equal("CareerMenu", Click(results.btn_MainMenu));

		// Passing 300 seconds makes Play and Main Menu route through the ad scene; owning noAds
		// then restores the direct route.
		Host.Frame(300f);
		Assert.Equal("AdScene", Click(menu.btn_Play));
		Assert.Equal("AdScene", Click(results.btn_MainMenu));

		PlayerPrefs.SetInt(PlayerPrefsManager.InApp.noAds, 1);
		Assert.Equal("CareerMenu", Click(menu.btn_Play));
		Assert.Equal("CareerMenu", Click(results.btn_MainMenu));
	}

	[Fact]
	public void CareerMenu_ShowsCoinsAndScore_PlacesScrollbar_PlaysIntro_PreloadsAd_PushesAchievements()
	{
		Game();
		PlayerPrefs.SetInt(PlayerPrefsManager.Coins, 12500);
		PlayerPrefs.SetInt(PlayerPrefsManager.TotalScore, 1234567);
		PlayerPrefs.SetInt(PlayerPrefsManager.Guns.lastUnlockedGunID, 2);
		Social.localUser.Authenticate(ok => { });
		CareerMenuUI menu = Career();
		Host.Run(0.1f);

		// Thousands are grouped with spaces, and the score row carries its label.
		Assert.Equal("12 500", Get<Text>(menu, "txtCoins").text);
		Assert.Equal("Total Score: 1 234 567", Get<Text>(menu, "txtScore").text);
		// gun 2 of 4 droppable guns: 1 - 0.5 - 0.05
		Assert.Equal(0.45f, Get<ScrollbarDefaultValue>(menu, "gunsScrollbar").GetComponent<Scrollbar>().value, 4);
		Assert.True(PlayerVoiceManager.instance.GetComponent<AudioSource>().isPlaying);
		Assert.True(FuseSDK.ZoneHasRewarded(MyFuse.AndroidRewarded));
		Assert.Contains(new KeyValuePair<string, double>(PlayerPrefsManager.Achievements.BuyAllGuns_code, 50), Social.achievements);
	}

	[Fact]
	public void Boost_LockedAndCountingDown_AfterAnEarlierCountdownEnded()
	{
		Game();
		CareerMenuUI menu = Career();
		Button boost = Get<Button>(menu, "btn_boost");
		Text label = Get<Text>(menu, "txtBoostTime");
		Assert.True(boost.interactable);
		Assert.Equal("00:00", label.text);

		// Once the rewarded ad has been shown, the boost locks and its label counts down from
		// thirty minutes.
		FuseSDK.ShowAdForZoneID(MyFuse.AndroidRewarded, null);
		EventsManager.TriggerEvent("InAppBought");
		Assert.False(boost.interactable);
		Assert.Equal("30:00", label.text);
		// 65 s in 0.25 s steps gives 30:00 minus 1:05 = 28:55; the pattern also accepts 28:54, so
		// one second of drift still passes.
		Host.Run(65f, 0.25f);
		Assert.Matches("^28:5[45]$", label.text);

		// Jumping past 1800 seconds ends the countdown, so the next refresh unlocks the boost and
		// resets the label.
		Host.Frame(1800f);
		EventsManager.TriggerEvent("GunBought");
		Assert.True(boost.interactable);
		Assert.Equal("00:00", label.text);
	}

	[Fact]
	public void Go_RefusedBelowEquippedMinimum_ElseLoadsNextLevelWithVoice()
	{
		Game();
		PlayerPrefs.SetInt(PlayerPrefsManager.Guns.lastUnlockedGunID, 3);
		PlayerPrefs.SetString(PlayerPrefsManager.Guns.equipedGuns, "1,2");
		PlayerPrefs.SetInt(PlayerPrefsManager.LastCompletedLevel, 6);
		CareerMenuUI menu = Career();
		Popup popup = Get<Popup>(menu, "myPopup");
		AudioSource voice = PlayerVoiceManager.instance.GetComponent<AudioSource>();
		voice.Stop();

		// Three guns unlocked but only two equipped: GO refuses, loads nothing and shows the
		// warning without the voice line.
		Assert.Equal("", Click(menu.btn_GO));
		Assert.True(popup.gameObject.activeSelf);
		Assert.Equal("WARNING", popup.title.text);
		Assert.False(voice.isPlaying);

		PlayerPrefs.SetString(PlayerPrefsManager.Guns.equipedGuns, "1,2,3");
		Assert.Equal("BaseLevel", Click(menu.btn_GO));
		// Last completed level 6 makes the target level 7, stored as a string.
		Assert.Equal("7", GameManager.instance.targetLevel);
		Assert.False(GameManager.instance.currentLevelIsATest);
		Assert.True(voice.isPlaying);
	}

	[Fact]
	public void Go_AsksAtMostFiveGuns_TestLevelLoadsBaseLevel()
	{
		// With nine guns unlocked, five equipped already meets the minimum, so GO starts level 1
		// without the popup.
		Game(10);
		PlayerPrefs.SetInt(PlayerPrefsManager.Guns.lastUnlockedGunID, 9);
		PlayerPrefs.SetString(PlayerPrefsManager.Guns.equipedGuns, "1,2,3,4,5");
		CareerMenuUI menu = Career();

		Assert.Equal("BaseLevel", Click(() => menu.loadTestLevel("Desert")));
		Assert.Equal("Desert", GameManager.instance.targetLevel);
		Assert.True(GameManager.instance.currentLevelIsATest);

		Assert.Equal("BaseLevel", Click(menu.btn_GO));
		Assert.Equal("1", GameManager.instance.targetLevel);
		Assert.False(Get<Popup>(menu, "myPopup").gameObject.activeSelf);
	}

	[Fact]
	public void LeaderboardsAndAchievements_SignInFirstWhenNeeded()
	{
		Game();
		CareerMenuUI menu = Career();
		Assert.False(GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated());

		// Opening leaderboards while signed out signs in first and logs the progress to the
		// in-game console.
		Assert.Contains("Authentication successful", Output(menu.showLeaderBoards));
		Assert.True(GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated());
		Assert.Contains("Authenticating...", Get<Text>(CustomConsole.instance, "txt").text);

		Social.ReportProgress("first_win", 100, ok => { });
		string shown = Output(menu.showAchievements);
		Assert.Contains("Achievement first_win: 100", shown);
		// Once signed in, showing achievements skips authentication.
		Assert.DoesNotContain("Authentication", shown);
	}

	[Fact]
	public void RatePrompt_EveryFiveLevels_UntilRated()
	{
		Game();
		// The prompt shows when the last completed level is a multiple of five (5 and 10, not 9).
		// After the rate button is used, it stays hidden even at 20.
		PlayerPrefs.SetInt(PlayerPrefsManager.LastCompletedLevel, 5);
		Assert.True(Get<GameObject>(Career(), "rateOurAppGO").activeSelf);

		PlayerPrefs.SetInt(PlayerPrefsManager.LastCompletedLevel, 9);
		Assert.False(Get<GameObject>(Career(), "rateOurAppGO").activeSelf);

		PlayerPrefs.SetInt(PlayerPrefsManager.LastCompletedLevel, 10);
		CareerMenuUI menu = Career();
		GameObject prompt = Get<GameObject>(menu, "rateOurAppGO");
		Assert.True(prompt.activeSelf);
		Assert.Contains("OpenURL: market://details?id=", Output(menu.btn_RateOurApp));
		Assert.False(prompt.activeSelf);

		PlayerPrefs.SetInt(PlayerPrefsManager.LastCompletedLevel, 20);
		Assert.False(Get<GameObject>(Career(), "rateOurAppGO").activeSelf);
	}

	[Fact]
	public void Achievements_RetriedAfterFailedReport_NotSentAgainAfterSuccess()
	{
		Game();
		PlayerPrefs.SetInt(PlayerPrefsManager.LastCompletedLevel, 5);
		// A report made before sign-in is dropped. After sign-in the progress is sent and a 1 is
		// stored under the achievement code. That stored 1 keeps the third call from sending it
		// again.
		AchievementsManager.setAllAchievementsProgress();
		Assert.Empty(Social.achievements);

		Social.localUser.Authenticate(ok => { });
		AchievementsManager.setAllAchievementsProgress();
		// level 5 of 10, as a float
		Assert.Contains(new KeyValuePair<string, double>(PlayerPrefsManager.Achievements.Level10_code, 50), Social.achievements);
		Assert.Equal(1, PlayerPrefs.GetInt(PlayerPrefsManager.Achievements.Level10_code));

		int reported = Social.achievements.Count;
		AchievementsManager.setAllAchievementsProgress();
		Assert.Equal(reported, Social.achievements.Count);
	}
}
