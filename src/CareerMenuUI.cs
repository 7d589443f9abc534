using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
// GPGS
using GooglePlayGames;
using GooglePlayGames.BasicApi;

/// <summary>
/// Career menu controller: shows coins, total score and the ad-boost countdown, gates starting a
/// level on equipped guns, and opens leaderboards, achievements and the rating prompt.
/// </summary>
public class CareerMenuUI : MonoBehaviour
{
	public static CareerMenuUI instance;

	// Rate our app
	[SerializeField] private GameObject rateOurAppGO;

	[SerializeField] private Text txtCoins;
	[SerializeField] private Text txtScore;
	[SerializeField] private ScrollbarDefaultValue gunsScrollbar;
	[SerializeField] private Popup myPopup;

	// Boost
	[SerializeField] private Button btn_boost;
	[SerializeField] private Text txtBoostTime;
	private IEnumerator boostTimeCoroutine;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		boostTimeCoroutine = displayBoostTime();

		// subscribe to events
		EventsManager.AddListner("GunBought",       refresh);
		// refresh rereads PlayerPrefs, so any purchase event updates coins, score and the boost
		// state.
		EventsManager.AddListner("ConsumableBought", refresh);
		EventsManager.AddListner("InAppBought",     refresh);

		refresh();

		// Init the slider
		var guncount = GunsList.instance.getDroppableGunsQte();

		var currentGunID = PlayerPrefs.GetInt(PlayerPrefsManager.Guns.lastUnlockedGunID);

		// should be 0.xx -> xx%
		var v = (float)currentGunID / guncount;
		// Scrollbar value runs from 1 at the top down, and the extra 10% of v pushes further
		// toward the newest gun; e.g. gun 5 of 10 gives v = 0.5 and value 1 - 0.5 - 0.05 = 0.45.
		gunsScrollbar.value = 1 - v - (0.1f * v);

		PlayerVoiceManager.instance.playShopIntro();

		// Rate our app
		rateOurApp();

		// cach rewarded ad
		cachRewardedAd();

		AchievementsManager.setAllAchievementsProgress();
    }

	private void cachRewardedAd()
    {
#if UNITY_IPHONE
		FuseSDK.PreloadAdForZoneID(MyFuse.IosRewarded);
#else
		FuseSDK.PreloadAdForZoneID(MyFuse.AndroidRewarded);
#endif
    }

	/// <summary>
	/// Formats numbers with a space group separator, so 12500 shows as "12 500"; the "#,#" format
	/// shows 0 as an empty string.
	/// </summary>
	private void refresh()
	{
		// Manage thousands
		System.Globalization.NumberFormatInfo NFInfo = (System.Globalization.NumberFormatInfo)System.Globalization.CultureInfo.InvariantCulture.NumberFormat.Clone();
		NFInfo.NumberGroupSeparator = " ";

		txtCoins.text = PlayerPrefs.GetInt(PlayerPrefsManager.Coins).ToString("#,#", NFInfo);
		txtScore.text = String.Format("Total Score: {0}", PlayerPrefs.GetInt(PlayerPrefsManager.TotalScore).ToString("#,#", NFInfo));

		// Boost
		btn_boost.interactable = GameManager.instance.lastRewardedAdWatched + 1800 < Time.time;
		// The boost button unlocks 1800 seconds (30 minutes) after the last rewarded ad, measured
		// in Time.time since app start.
		StopCoroutine(boostTimeCoroutine);
		boostTimeCoroutine = displayBoostTime();
		StartCoroutine(boostTimeCoroutine);
	}

	private IEnumerator displayBoostTime()
	{
		
		float secondsLeft = (GameManager.instance.lastRewardedAdWatched + 1800 - Time.time);

		while (secondsLeft > 0)
        {	
			// Shows mm:ss, e.g. 125 seconds left shows "02:05".
			txtBoostTime.text = string.Format("{0}:{1}", ((int)(secondsLeft / 60)).ToString("00"), ((int)(secondsLeft % 60)).ToString("00"));

			yield return new WaitForSeconds(1.0f);
			secondsLeft = GameManager.instance.lastRewardedAdWatched + 1800 - Time.time;
		}

		txtBoostTime.text = "00:00";
	}

	public void btn_GO()
	{
		// At most 5 guns are required to be equipped, even when more are unlocked.
		var currentLastGun =  Mathf.Min(PlayerPrefs.GetInt(PlayerPrefsManager.Guns.lastUnlockedGunID), 5);
		if (currentLastGun > GunsList.getEquipedGunsIdList().Count)
		{
			Popup("WARNING", "You must equip at least " + currentLastGun + " guns before you can start.\n\nCurrently equiped: " + GunsList.getEquipedGunsIdList().Count);
		}
		else
		{
			GameManager.instance.currentLevelIsATest = false;
			GameManager.instance.loadNextLevel();
			PlayerVoiceManager.instance.playLoadingGameplay();
		}
	}

    
	public void loadTestLevel(string name)
	{
		GameManager.instance.currentLevelIsATest = true;
		GameManager.instance.targetLevel = name;
		SceneManager.LoadScene("BaseLevel");

	}

	public void loadScene(string text)
	{
		SceneManager.LoadScene(text);
	}

	public void Popup(string title, string content)
	{
		myPopup.gameObject.SetActive(true);
		myPopup.title.text = title;
		myPopup.content.text = content + "\n";
	}

	public void showLeaderBoards()
    {
		if (GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated() )
        {
			Social.ShowLeaderboardUI();
			return;
		}
		CustomConsole.instance.Log("Authenticating...");
		Social.localUser.Authenticate((bool success) => {
			if (success) {
				Debug.Log("Authentication successful");
				string userInfo = "Username: " + Social.localUser.userName +
					"\nUser ID: " + Social.localUser.id +
					"\nIsUnderage: " + Social.localUser.underage;
				Debug.Log(userInfo);
				Social.ShowLeaderboardUI();
			}
			else {
				Debug.Log("Authentication failed");
			}
		});
	}

	public void showAchievements()
    {
		if (GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated() )
        {
			Social.ShowAchievementsUI();
			return;
		}

		CustomConsole.instance.Log("Authenticating...");
		Social.localUser.Authenticate((bool success) => {
			if (success) {
				Debug.Log("Authentication successful");
				string userInfo = "Username: " + Social.localUser.userName +
					"\nUser ID: " + Social.localUser.id +
					"\nIsUnderage: " + Social.localUser.underage;
				Debug.Log(userInfo);
				Social.ShowAchievementsUI();
			}
			else {
				Debug.Log("Authentication failed");
			}
		});
	}

	void rateOurApp()
	{
		// if already rated
		bool didRate = PlayerPrefs.GetInt(PlayerPrefsManager.Rating.DidRate) > 0;
		if(didRate)
			return;

		int lastCompletedLevel = PlayerPrefs.GetInt(PlayerPrefsManager.LastCompletedLevel);
		if(lastCompletedLevel == 0)
			return;

		int lastRatingPopopLevel = PlayerPrefs.GetInt(PlayerPrefsManager.Rating.LastRatingPopopLevel);
		// The rating popup reappears every 5 completed levels until the player taps rate; level 0
		// never shows it.
		if(lastCompletedLevel - lastRatingPopopLevel >=5)
		{
			// Stores the level now, so returning to the menu does not show the popup again before
			// 5 more levels.
			PlayerPrefs.SetInt(PlayerPrefsManager.Rating.LastRatingPopopLevel, lastCompletedLevel);
			rateOurAppGO.SetActive(true);
		}
	}

	public void btn_RateOurApp()
	{
		PlayerPrefs.SetInt(PlayerPrefsManager.Rating.DidRate, 1);
		Application.OpenURL("market://details?id=com.DalviTec.CarnageTV");
		rateOurAppGO.SetActive(false);
	}
}
