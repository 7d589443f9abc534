// The start: plays the engine's part for the game's first scene, "MainMenu", built with the game's
// own classes as the scene holds them; then Play is clicked as a player would.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the main menu's objects with every field filled in, then activates the roots so each
/// script wakes with its references already set. The game object carries the guns and their list.
/// The two voice objects carry an AudioSource and their clip arrays. A UI canvas carries the
/// console, menu, options and loading screen. After a second of frames it prints the announcer's
/// clip, then presses Play and prints the scene left active.
/// </summary>
static class Program
{
	/// <summary>
	/// Makes a mono clip at 44100 Hz whose sample count is seconds times the rate, so 2f gives
	/// 88200 samples, which the clip reads back as a length of 2 seconds.
	/// </summary>
	static AudioClip clip(string name, float seconds)
	{
		return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
	}

	static void Main()
	{
		// The load is only requested here; the frame after it carries the load out before any of
		// the objects below exist.
		SceneManager.LoadScene("MainMenu");
		Host.Frame();

		GameObject game = Host.Make("GameManager");
		game.AddComponent<GameManager>().Set("customConsoleEnabled", true);
		var guns = new List<Gun>();
		for (int id = 0; id < 4; id++)
		{
			Gun gun = Host.Make("Gun " + id, game.transform).AddComponent<Gun>().Set("gunID", id);
			guns.Add(gun);
		}
		game.AddComponent<GunsList>().Set("allGuns", guns);

		GameObject announcer = Host.Make("AnnouncerVoiceManager");
		announcer.AddComponent<AudioSource>();
		announcer.AddComponent<AnnouncerVoiceManager>()
			.Set("Intro", new[] { clip("intro_1", 2f), clip("intro_2", 3f) })
			.Set("Win", new[] { clip("win", 2f) }).Set("GameOver", new[] { clip("game_over", 2f) })
			.Set("BonusRound", new[] { clip("bonus_round", 2f) }).Set("AfterShop", new[] { clip("after_shop", 2f) });

		GameObject player = Host.Make("PlayerVoiceManager");
		player.AddComponent<AudioSource>();
		player.AddComponent<PlayerVoiceManager>()
			.Set("ShopIntro", new[] { clip("shop_intro", 2f) }).Set("LoadingGameplay", new[] { clip("lets_go", 1f) });

		// The true argument gives the object a RectTransform, which the casts to RectTransform
		// below depend on.
		GameObject canvas = Host.Make("Canvas", null, true);
		Text consoleText = Host.Make("ConsoleText", canvas.transform, true).AddComponent<Text>();
		canvas.AddComponent<CustomConsole>().Set("txt", consoleText);

		GameObject credits = Host.Make("Credits", canvas.transform, true);
		credits.SetActive(false);
		canvas.AddComponent<MainMenuUI>().Set("credits", credits);

		GameObject options = Host.Make("Options", canvas.transform, true);
		GameObject panel = Host.Make("OptionsPanel", options.transform, true);
		// Both limits are set here, and the slider clamps any value it is later given into -80 to
		// 0.
		Slider music = Host.Make("MusicSlider", panel.transform, true).AddComponent<Slider>().Set("minValue", -80f).Set("maxValue", 0f);
		Slider sfx = Host.Make("SfxSlider", panel.transform, true).AddComponent<Slider>().Set("minValue", -80f).Set("maxValue", 0f);
		panel.SetActive(false);
		options.AddComponent<OptionsUI>().Set("Panel", panel).Set("musicMixer", new AudioMixer()).Set("sfxMixer", new AudioMixer())
			.Set("musicSlider", music).Set("sfxSlider", sfx);

		GameObject loading = Host.Make("Loading", canvas.transform, true);
		GameObject loadingPanels = Host.Make("Panels", loading.transform, true);
		var top = (RectTransform)Host.Make("Top", loadingPanels.transform, true).transform;
		var bot = (RectTransform)Host.Make("Bottom", loadingPanels.transform, true).transform;
		var gear = (RectTransform)Host.Make("Gear", loadingPanels.transform, true).transform;
		top.anchorMax = bot.anchorMax = new Vector2(1f, 1f);
		loading.AddComponent<LoadingManager>().Set("top", top).Set("bot", bot).Set("gear", gear);

		// The scene is loaded: its objects wake
		foreach (GameObject root in new[] { game, announcer, player, canvas }) root.SetActive(true);
		Host.Run(1f);
		// The clip prints as its name because ToString returns the name; with no clip, nothing
		// follows the colon.
		Console.WriteLine("Announcer plays: " + announcer.GetComponent<AudioSource>().clip);

		Console.WriteLine("Play clicked");
		canvas.GetComponent<MainMenuUI>().btn_Play();
		// This frame carries out any scene load that Play requested, so the name printed next is
		// that of the new scene.
		Host.Frame();
		Console.WriteLine("Active scene: " + SceneManager.GetActiveScene().name);
	}
}
