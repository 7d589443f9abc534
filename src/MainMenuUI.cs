using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuUI : MonoBehaviour 
{
	// Credits index on left panel
	[SerializeField] private GameObject credits;
	[SerializeField] private GameObject credits_webGL;
	void Start()
    {
		AnnouncerVoiceManager.instance.playIntro();
	}

    public void loadScene(string text)
	{
		SceneManager.LoadScene(text);
	}

	public void btn_Play()
	{
        // New player
        if (PlayerPrefs.GetInt(PlayerPrefsManager.IntroMessage) == 0)
        {
            // Players whose IntroMessage flag is still 0 see the intro scene first.
            SceneManager.LoadScene("IntroMessage");
        }
        // if 5 minutes have passed since the last ad and the player has not bought the no-ads option
        else if (GameManager.instance.lastAdWatched + 300 < Time.time && PlayerPrefs.GetInt(PlayerPrefsManager.InApp.noAds) != 1)
        {
            SceneManager.LoadScene("AdScene");
        }
        else
        {
            SceneManager.LoadScene("CareerMenu");
        }
	}

    public void btn_credits()
	{
		credits.SetActive(true);
	}
        
}
