/*
 * Runs the options panel. On start it restores the saved music and effects volumes into the
 * sliders and audio mixers; slider changes then go to the mixers, and closing saves the mixer
 * values. It can also wipe saved progress, and its static instance lets other scripts open the
 * panel.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class OptionsUI : MonoBehaviour 
{
	public static OptionsUI instance;
	
	// Init in Inspector
	[SerializeField] private GameObject Panel;
	public AudioMixer musicMixer;
	public AudioMixer sfxMixer;
	public Slider musicSlider;
	public Slider sfxSlider;

    void Awake()
    {
        instance = this;
    }

    void Start()
	{
		// Clamp values from playerPrefs before setting them
		float valueMusic = PlayerPrefs.GetFloat(PlayerPrefsManager.Options.VolumeMusic);
		// Clamping keeps an out-of-range saved value from reaching the mixer, so the slider and
		// the mixer start from the same number.
		valueMusic = Mathf.Clamp(valueMusic, musicSlider.minValue, musicSlider.maxValue);
		musicSlider.value = valueMusic;
		setMusicVolume(valueMusic);

		float valueFx = PlayerPrefs.GetFloat(PlayerPrefsManager.Options.VolumeFX);
		valueFx = Mathf.Clamp(valueFx, sfxSlider.minValue, sfxSlider.maxValue);
		sfxSlider.value = valueFx;
		setSfxVolume(valueFx);
		
	}


	public void deleteGame()
	{
		// The no-ads purchase is read before DeleteAll and written back after, so deleting
		// progress keeps it.
		int noAds = PlayerPrefs.GetInt(PlayerPrefsManager.InApp.noAds);

		PlayerPrefs.DeleteAll();
		// Defaults are set before noAds is rewritten, so the stored purchase overrides any
		// default.
		GameManager.instance.setDefaultPlayerPrefs();

		PlayerPrefs.SetInt(PlayerPrefsManager.InApp.noAds, noAds);
		// Close loading screen
		transform.GetChild(0).gameObject.SetActive(false);

		SceneManager.LoadScene("MainMenu");
    }

	public void setMusicVolume(float value)
	{
		// The value goes straight to the mixer's exposed Volume parameter, so the slider uses the
		// mixer's own units.
		musicMixer.SetFloat("Volume", value);
	}

	public void setSfxVolume(float value)
	{
		sfxMixer.SetFloat("Volume", value);
	}

	public void close()
	{
		// remove popup
		Panel.SetActive(false);

		// save player preferences
		float musicValue;
		// It reads from the mixers rather than the sliders, so it saves what was last applied.
		musicMixer.GetFloat("Volume", out musicValue);
		PlayerPrefs.SetFloat(PlayerPrefsManager.Options.VolumeMusic, musicValue);

		float sfxValue;
		sfxMixer.GetFloat("Volume", out sfxValue);
		PlayerPrefs.SetFloat(PlayerPrefsManager.Options.VolumeFX, sfxValue);
	}
}
