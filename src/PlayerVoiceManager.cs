using UnityEngine;

/// <summary>
/// The player's voice, kept across scenes like AnnouncerVoiceManager.
/// </summary>
public class PlayerVoiceManager : MonoBehaviour
{
	public static PlayerVoiceManager instance;
	AudioSource myAS;

	public AudioClip[] ShopIntro;
	public AudioClip[] LoadingGameplay;

	void Awake()
	{
		// Only the first instance survives
		if (instance) Destroy(gameObject);
		else instance = this;

		myAS = GetComponent<AudioSource>();
	}

	void Start()
	{
		DontDestroyOnLoad(this);
	}

	void play(AudioClip[] clips)
	{
		if (clips.Length == 0) return;

		myAS.clip = clips[Random.Range(0, clips.Length)];
		myAS.Play();
	}

	public void playShopIntro()
	{
		play(ShopIntro);
	}

	public void playLoadingGameplay()
	{
		play(LoadingGameplay);
	}
}
