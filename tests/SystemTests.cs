/*
 * Covers the shared systems: options that feed sliders into audio mixers and can wipe the save,
 * login with online save through Idnet, and the loading curtain. It also covers the announcer
 * voice, blood effects, camera bounds, object containers and the in-game console. Each helper
 * builds a component, sets its fields through Set and activates it, and Host.Frame runs its start
 * code. Effects are read from PlayerPrefs, mixer values, online storage, transforms and raised
 * events.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SystemTests : GameTest
{
	/// <summary>
	/// Sliders span -80 to 0 and the panel starts hidden, so both clamping and opening can be
	/// checked.
	/// </summary>
	static OptionsUI Options()
	{
		GameObject go = Root("Options");
		GameObject panel = Host.Make("Panel", go.transform, true);
		OptionsUI options = go.AddComponent<OptionsUI>().Set("Panel", panel).Set("musicMixer", new AudioMixer()).Set("sfxMixer", new AudioMixer())
			.Set("musicSlider", Add<Slider>(panel).Set("minValue", -80f).Set("maxValue", 0f))
			.Set("sfxSlider", Add<Slider>(panel).Set("minValue", -80f).Set("maxValue", 0f));
		panel.SetActive(false);
		go.SetActive(true);
		Host.Frame();
		return options;
	}

	[Fact]
	public void Options_SavedVolumesClampedToSliders_GoToMixers_SavedOnClose()
	{
		Game();
		PlayerPrefs.SetFloat(PlayerPrefsManager.Options.VolumeMusic, -20f);
		// A saved effects volume of 5 lies above the slider maximum of 0, so it is clamped to 0
		// and the mixer gets that value.
		PlayerPrefs.SetFloat(PlayerPrefsManager.Options.VolumeFX, 5f);
		OptionsUI options = Options();
		Assert.Equal(-20f, options.musicSlider.value);
		Assert.Equal(0f, options.sfxSlider.value);
		options.sfxMixer.GetFloat("Volume", out float sfx);
		Assert.Equal(0f, sfx);

		Root().AddComponent<PauseMenu>().btn_Options();
		GameObject panel = options.transform.GetChild(0).gameObject;
		Assert.True(panel.activeSelf);
		options.setMusicVolume(-30f);
		options.close();
		Assert.False(panel.activeSelf);
		Assert.Equal(-30f, PlayerPrefs.GetFloat(PlayerPrefsManager.Options.VolumeMusic));
		// Closing saves both sliders, so the clamped 0 replaces the saved 5.
		Assert.Equal(0f, PlayerPrefs.GetFloat(PlayerPrefsManager.Options.VolumeFX));
	}

	[Fact]
	public void DeleteGame_WipesToNewGameDefaults_KeepsNoAds_LoadsMainMenu()
	{
		Game();
		OptionsUI options = Options();
		PlayerPrefs.SetInt(PlayerPrefsManager.Coins, 99);
		PlayerPrefs.SetInt(PlayerPrefsManager.LastCompletedLevel, 8);
		PlayerPrefs.SetInt(PlayerPrefsManager.InApp.noAds, 1);

		// The no-ads purchase survives the wipe, while coins and progress are reset.
		Assert.Equal("MainMenu", Click(options.deleteGame));
		Assert.Equal(5000, PlayerPrefs.GetInt(PlayerPrefsManager.Coins));
		Assert.False(PlayerPrefs.HasKey(PlayerPrefsManager.LastCompletedLevel));
		Assert.Equal(1, PlayerPrefs.GetInt(PlayerPrefsManager.InApp.noAds));
	}

	static IdNetLogin Login()
	{
		GameObject go = Root("IdNetLogin");
		Host.Make("Panel", go.transform, true).SetActive(false);
		IdNetLogin login = go.AddComponent<IdNetLogin>().Set("welcomeText", Add<Text>(go));
		go.SetActive(true);
		Host.Frame();
		return login;
	}

	/// <summary>
	/// -1 marks a failed read; the one frame lets the callback run.
	/// </summary>
	static int Online(string key)
	{
		int value = -1;
		Idnet.I.Get<int>(key, (pair, e) => value = e == null ? pair.Value : -1);
		Host.Frame();
		return value;
	}

	[Fact]
	public void OnlineSave_PromptsRegistration_GivesStartingCoins_KeepsChangesOnline()
	{
		Game();
		PlayerPrefs.SetInt(PlayerPrefsManager.Coins, 0);
		PlayerPrefs.SetString(PlayerPrefsManager.Guns.equipedGuns, "0,1");
		IdNetLogin login = Login();
		Text welcome = Get<Text>(login, "welcomeText");
		Assert.Equal("Login to use online save", welcome.text);
		Assert.True(login.transform.GetChild(0).gameObject.activeSelf);

		Idnet.signUpNickname = "Ann";
		// The first press registers and greets by nickname, keeping the panel open. The second
		// press closes it and starts the new account with 5000 coins while the local equipped guns
		// stay.
		login.btn_OnlineSave();
		Assert.Equal("Welcome Ann", welcome.text);
		Assert.True(login.gameObject.activeSelf);

		login.btn_OnlineSave();
		Assert.False(login.gameObject.activeSelf);
		Host.Frame();
		Assert.Equal(5000, PlayerPrefs.GetInt(PlayerPrefsManager.Coins));
		Assert.Equal("0,1", PlayerPrefs.GetString(PlayerPrefsManager.Guns.equipedGuns));
		// After choosing online save, AddInt also writes through to online storage.
		PlayerPrefsManager.AddInt(PlayerPrefsManager.Coins, 10);
		Assert.Equal(5010, Online(PlayerPrefsManager.Coins));
	}

	[Fact]
	public void AutoLogin_WithSavedToken_OnlineSaveLoadsIt_LocalSaveStaysLocal()
	{
		Game();
		Idnet.I.Register(e => { });
		Idnet.I.Set(PlayerPrefsManager.Coins, 777);
		Idnet.I.Set(PlayerPrefsManager.LastCompletedLevel, 4);
		Idnet.User.Current = null;
		PlayerPrefs.SetInt(PlayerPrefsManager.TotalScore, 50);

		// With the current user cleared but the account registered, the panel signs in by itself
		// and greets Player.
		IdNetLogin login = Login();
		Assert.Equal("Welcome Player", Get<Text>(login, "welcomeText").text);
		login.btn_LocalSave();
		Assert.False(login.gameObject.activeSelf);
		// In local mode the coin change stays local, leaving 777 online.
		PlayerPrefsManager.SetInt(PlayerPrefsManager.Coins, 0);
		Assert.Equal(777, Online(PlayerPrefsManager.Coins));

		login.btn_OnlineSave();
		Host.Frame();
		// Online save then loads the online values over local ones, and TotalScore, never saved
		// online, keeps its local 50.
		Assert.Equal(777, PlayerPrefs.GetInt(PlayerPrefsManager.Coins));
		Assert.Equal(777, Online(PlayerPrefsManager.Coins));
		Assert.Equal(4, PlayerPrefs.GetInt(PlayerPrefsManager.LastCompletedLevel));
		Assert.Equal(50, PlayerPrefs.GetInt(PlayerPrefsManager.TotalScore));
	}

	[Fact]
	public void Loading_PanelsSlideApartAndTogether_GearSpins_EventsFire()
	{
		// Listeners are added before the manager is built, so both events are caught.
		var events = new List<string>();
		EventsManager.AddListner("LoadingPanelOpened", () => events.Add("opened"));
		EventsManager.AddListner("LoadingPanelClosed", () => events.Add("closed"));
		GameObject go = Root("Loading");
		GameObject panels = Host.Make("Panels", go.transform, true);
		var top = (RectTransform)Host.Make("Top", panels.transform, true).transform;
		var bot = (RectTransform)Host.Make("Bottom", panels.transform, true).transform;
		var gear = (RectTransform)Host.Make("Gear", panels.transform, true).transform;
		top.anchorMax = bot.anchorMax = new Vector2(1f, 1f);
		LoadingManager loading = go.AddComponent<LoadingManager>().Set("top", top).Set("bot", bot).Set("gear", gear);
		go.SetActive(true);

		loading.open();
		Host.Run(2f);
		Assert.False(panels.activeSelf);
		// Opening slides the top panel up to about 0.8, mirrors the bottom below it, hides the
		// panels and turns the gear.
		Assert.InRange(top.anchorMin.y, 0.8f, 0.81f);
		Assert.Equal(-top.anchorMin.y, bot.anchorMin.y);
		Assert.NotEqual(0f, gear.eulerAngles.z);
		Assert.Equal(new[] { "opened" }, events);

		loading.close();
		Host.Run(2f);
		Assert.True(panels.activeSelf);
		// Closing slides them back to 0 and 1 and shows the panels again.
		Assert.Equal(0f, top.anchorMin.y);
		Assert.Equal(1f, bot.anchorMax.y);
		Assert.Equal(new[] { "opened", "closed" }, events);
	}

	[Fact]
	public void Announcer_OneInstanceSurvivesScenes_NeverInterruptsNorRepeats()
	{
		AudioSource voice = Announcer();
		AnnouncerVoiceManager announcer = AnnouncerVoiceManager.instance;
		AudioSource copy = Announcer();
		SceneManager.LoadScene("CareerMenu");
		Host.Frame();
		Host.Frame();
		// The second announcer is destroyed; the first survives the scene load and stays the
		// instance.
		Assert.False(copy);
		Assert.True(voice);
		Assert.Same(announcer, AnnouncerVoiceManager.instance);

		announcer.playIntro();
		AudioClip line = voice.clip;
		// A request while a line is playing is ignored; after 1.5 s the next request picks a line
		// different from the previous one.
		for (int i = 0; i < 10; i++)
		{
			announcer.playIntro();
			Assert.Same(line, voice.clip);
			Host.Frame(1.5f);
			announcer.playIntro();
			Assert.NotSame(line, voice.clip);
			line = voice.clip;
		}
	}

	[Fact]
	public void Announcer_WinGameOverAfterShop_PlayOnlyByChance()
	{
		AudioSource voice = Announcer();
		AnnouncerVoiceManager announcer = AnnouncerVoiceManager.instance;
		foreach (System.Action play in new System.Action[] { announcer.playWin, announcer.playGameOver, announcer.playAfterShop })
		{
			int played = 0;
			for (int i = 0; i < 100; i++)
			{
				voice.clip = null;
				play();
				if (voice.clip) played++;
				Host.Frame(2f);
			}
			// These lines play only by chance; over 100 tries the count must fall between 15 and
			// 60, which leaves slack for randomness.
			Assert.InRange(played, 15, 60);
		}
	}

	[Fact]
	public void Blood_SplatsAndBurstsUnderTempContainer_NearTheHit_TurnedAtRandom()
	{
		var splats = new[] { NewSprite(), NewSprite() };
		GameObject splat = new GameObject("Splat");
		splat.AddComponent<SpriteRenderer>();
		GameObject go = Root("Blood");
		BloodManager blood = go.AddComponent<BloodManager>().Set("PREFAB_BloodSplat", splat)
			.Set("PREFAB_BloodBurst", new GameObject("Burst")).Set("bloodSplats", splats);
		go.SetActive(true);

		// The splat lands up to 0.7 along the hit direction and 0.2 to either side of the hit,
		// flattened to z 0 with a random sprite and angle. The burst sits exactly on its point.
		blood.spawnBloodSplat(new Vector3(3f, 4f, 2f), new Vector3(1f, 0f, 0f));
		blood.spawnBloodBurst(new Vector2(-2f, 1f));
		Transform temp = ContainersManager.TempObjects;
		Assert.Equal(2, temp.childCount);
		Transform s = temp.GetChild(0), b = temp.GetChild(1);
		Assert.InRange(s.position.x, 3f, 3.7f);
		Assert.InRange(s.position.y, 3.8f, 4.2f);
		Assert.Equal(0f, s.position.z);
		Assert.InRange(s.eulerAngles.z, 0f, 360f);
		Assert.Contains(s.GetComponent<SpriteRenderer>().sprite, splats);
		Assert.Equal(-2f, b.position.x);
		Assert.Equal(1f, b.position.y);
		Assert.NotEqual(s.eulerAngles.z, b.eulerAngles.z);
	}

	[Fact]
	public void CameraBound_KeepsCameraInsideBackgroundMap()
	{
		GameObject cam = Root("Camera");
		cam.AddComponent<Camera>();
		CameraBound bound = cam.AddComponent<CameraBound>();
		GameObject background = Root("Background");
		background.AddComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(2048, 1024), new Rect(0, 0, 2048, 1024), new Vector2(0.5f, 0.5f), 100f);
		background.transform.localScale = new Vector3(2f, 2f, 1f);
		background.AddComponent<BackgroundManager>();
		cam.SetActive(true);
		background.SetActive(true);
		Host.Frame();

		cam.transform.position = new Vector3(100f, -100f, -10f);
		bound.Clamp();
		// map 40.96 x 20.48; view 5 high and 5 x 1920 / 1080 wide
		Assert.Equal(20.48f - 5f * 1920 / 1080, cam.transform.position.x, 3);
		// Clamped to the bottom edge: -(10.24 - 5) = -5.24, with z left unchanged.
		Assert.Equal(-(10.24f - 5f), cam.transform.position.y, 3);
		Assert.Equal(-10f, cam.transform.position.z);
	}

	[Fact]
	public void Containers_CreatedOnFirstUse_RecreatedAfterSceneLoad_Replaceable()
	{
		// The first access creates and names the container; later accesses return the same one.
		Transform monsters = ContainersManager.Monsters;
		Assert.Equal("Container_Monsters", monsters.name);
		Assert.Same(monsters, ContainersManager.Monsters);
		Assert.Equal("Container_Player", ContainersManager.Player.name);

		SceneManager.LoadScene("BaseLevel");
		Host.Frame();
		// Loading a scene destroys the old container, and the next access makes a new one.
		Assert.False(monsters);
		Assert.True(ContainersManager.Monsters);

		Transform own = new GameObject("LevelTemp").transform;
		ContainersManager.TempObjects = own;
		Assert.Same(own, ContainersManager.TempObjects);
	}

	[Fact]
	public void Console_NewestLineFirst_OnlyWhenEnabled()
	{
		GameManager game = Game();
		CustomConsole.instance.Log("first");
		CustomConsole.instance.Log("second");
		// Lines are prepended so the newest shows first, and once the console is disabled new
		// lines are dropped.
		game.customConsoleEnabled = false;
		CustomConsole.instance.Log("third");
		Assert.Equal("second\nfirst\n", Get<Text>(CustomConsole.instance, "txt").text);
	}
}
