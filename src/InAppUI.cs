using System;
using UnityEngine;
using UnityEngine.UI;

public class InAppUI : MonoBehaviour 
{
	// Init in inspector
	public Button rewardButton;
	public Button btn_NoAds;
	public Text txt_LikeBrutal;
	public Text txt_LikeSpacewave;
	public Sprite IMGrewardButton, IMGnoRewardButton;

	void Start()
	{
		// subscribe to events
		EventsManager.AddListner("AdAvailable", refresh);
	}

	void OnEnable()
	{
		refresh();
	}

	private void refresh()
	{
		bool adAvailable = false;
#if UNITY_EDITOR
		adAvailable = true;
#elif UNITY_ANDROID
		adAvailable = FuseSDK.ZoneHasRewarded(MyFuse.AndroidRewarded);
#elif UNITY_IPHONE
		adAvailable = FuseSDK.ZoneHasRewarded(MyFuse.IosRewarded);
#elif UNITY_WEBGL
		adAvailable = true;
#endif
		rewardButton.interactable = adAvailable;
		if(adAvailable)
		{
			rewardButton.image.overrideSprite = IMGrewardButton;
		}
		else
		{
			rewardButton.image.overrideSprite = IMGnoRewardButton;
		}

		// does the player has ads
		btn_NoAds.interactable = PlayerPrefs.GetInt(PlayerPrefsManager.InApp.noAds) != 1;

        if(PlayerPrefs.GetInt(PlayerPrefsManager.InApp.LikeBrutal) == 1)
        {
        	txt_LikeBrutal.text = "CLAIMED";
        }

        if(PlayerPrefs.GetInt(PlayerPrefsManager.InApp.LikeSpacewave) == 1)
        {
        	txt_LikeSpacewave.text = "CLAIMED";
        }
	}

	public void btn_Reward()
	{
		#if UNITY_ANDROID
		FuseSDK.ShowAdForZoneID(MyFuse.AndroidRewarded, null);
		#elif UNITY_IPHONE
		FuseSDK.ShowAdForZoneID(MyFuse.IosRewarded, null);
		#endif
	}

	public void btn_LikeBrutalClick()
	{
		if(checkPackageAppIsPresent("com.facebook.katana"))
		{
			Application.OpenURL("fb://page/100000000000001");
		}
		else
		{
			Application.OpenURL("https://www.facebook.com/100000000000001");
		}

		// Already claimed
		if(PlayerPrefs.GetInt(PlayerPrefsManager.InApp.LikeBrutal) == 1)
			return;

		PlayerPrefs.SetInt(PlayerPrefsManager.InApp.LikeBrutal, 1);
		PlayerPrefsManager.AddInt(PlayerPrefsManager.Coins, 5000);
	}

	public void btn_LikeSpacewaveClick()
	{
		if(checkPackageAppIsPresent("com.facebook.katana"))
		{
			Application.OpenURL("fb://page/100000000000002");
		}
		else
		{
			Application.OpenURL("https://www.facebook.com/100000000000002");
		}

		// Already claimed
		if(PlayerPrefs.GetInt(PlayerPrefsManager.InApp.LikeSpacewave) == 1)
			return;

		PlayerPrefs.SetInt(PlayerPrefsManager.InApp.LikeSpacewave, 1);
		PlayerPrefsManager.AddInt(PlayerPrefsManager.Coins, 5000);
	}

	private bool checkPackageAppIsPresent (string package){
	 
#if UNITY_ANDROID && !UNITY_EDITOR
	     AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	     AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
	     AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager");
	 
	     AndroidJavaObject appList = packageManager.Call<AndroidJavaObject>("getInstalledPackages", 0);
	     int num = appList.Call<int>("size");
	     for (int i = 0; i < num; i++) {
	         AndroidJavaObject appInfo = appList.Call<AndroidJavaObject>("get", i);
	         string packageNew = appInfo.Get<string>("packageName");
	         if(packageNew.CompareTo(package) == 0){
	             return true;
	         }
	     }
#endif
	     return false; 
	}
}
