using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The game's start, on the first scene and kept across scenes: writes a new game's defaults on a
/// first launch, joins the ad SDK and loads the levels.
/// </summary>
public class GameManager : MonoBehaviour
{
	public static GameManager instance;

	public bool customConsoleEnabled;

	// Time.time of the last interstitial; the first one comes after 300 s
	public float lastAdWatched = 0;
	// Time.time of the last rewarded ad; 1800 s back, so no boost is active before the first one
	public float lastRewardedAdWatched = -1800;

	public bool currentLevelIsATest;
	public string targetLevel;

	void Awake()
	{
		// Only the first instance survives
		if (instance)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(this);

		// First launch: nothing saved yet
		if (!PlayerPrefs.HasKey(PlayerPrefsManager.Coins))
			setDefaultPlayerPrefs();

		MyFuse.init();
	}

	public void loadNextLevel()
	{
		targetLevel = (PlayerPrefs.GetInt(PlayerPrefsManager.LastCompletedLevel) + 1).ToString();
		SceneManager.LoadScene("BaseLevel");
	}

	public void setDefaultPlayerPrefs()
	{
		// Starting coins
		PlayerPrefsManager.SetInt(PlayerPrefsManager.Coins, 5000);
	}
}
