/*
 * Shared base for tests: every test gets a reset engine and a fixed random seed, plus builders for
 * the game's scenes that set fields before the roots are activated. The engine state is static and
 * shared, which is why tests are kept from running in parallel. Small helpers read private fields,
 * make clips and sprites, click through a frame and capture console output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a clean engine and builds its objects as the scene holds them.
public abstract class GameTest
{
	/// <summary>
	/// Seeding after the reset makes every Random draw in a test repeat from run to run.
	/// </summary>
	protected GameTest()
	{
		Host.Reset();
		UnityEngine.Random.InitState(7);
	}

	protected static GameObject Root(string name = "Root") { return Host.Make(name); }

	protected static T Add<T>(GameObject parent) where T : Component
	{
		// The child is a UI object named after the component type, so Add<Text> makes a child
		// called "Text".
		return Host.Make(typeof(T).Name, parent.transform, true).AddComponent<T>();
	}

	protected static T Add<T>(Component parent) where T : Component { return Add<T>(parent.gameObject); }

	protected static T Get<T>(object target, string field)
	{
		// Private fields are read too; a name with no such field makes GetField return null and
		// the call throw.
		return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
	}

	/// <summary>
	/// At 1000 samples a second the length equals seconds, so Clip(60f) gives 60000 samples and a
	/// 60 s clip.
	/// </summary>
	protected static AudioClip Clip(float seconds = 1f) { return AudioClip.Create("clip", (int)(seconds * 1000), 1, 1000, false); }

	protected static Sprite NewSprite() { return Sprite.Create(new Texture2D(64, 64), new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f), 100f); }

	protected static string Scene() { return SceneManager.GetActiveScene().name; }

	// Clicks, runs the frame, and tells the scene then active.
	protected static string Click(Action click)
	{
		click();
		Host.Frame();
		return Scene();
	}

	protected static string Output(Action action)
	{
		TextWriter console = Console.Out;
		var written = new StringWriter();
		Console.SetOut(written);
		try { action(); }
		finally { Console.SetOut(console); }
		return written.ToString();
	}

	// The first scene's GameManager object (guns 0 to lastGunID, the on-screen console) and the player's voice.
	protected static GameManager Game(int lastGunID = 4)
	{
		// lastGunID is inclusive: the default 4 gives five guns with ids 0 to 4, each on its own
		// child.
		GameObject go = Root("GameManager");
		var guns = new List<Gun>();
		for (int id = 0; id <= lastGunID; id++) guns.Add(Add<Gun>(go.transform).Set("gunID", id));
		go.AddComponent<GunsList>().Set("allGuns", guns);
		go.AddComponent<CustomConsole>().Set("txt", Add<Text>(go.transform));
		GameManager game = go.AddComponent<GameManager>().Set("customConsoleEnabled", true);
		go.SetActive(true);

		GameObject voice = Root("PlayerVoiceManager");
		voice.AddComponent<AudioSource>();
		voice.AddComponent<PlayerVoiceManager>().Set("ShopIntro", new[] { Clip() }).Set("LoadingGameplay", new[] { Clip() });
		voice.SetActive(true);
		return game;
	}

	protected static AudioSource Announcer()
	{
		GameObject go = Root("AnnouncerVoiceManager");
		AudioSource voice = go.AddComponent<AudioSource>();
		go.AddComponent<AnnouncerVoiceManager>().Set("Intro", new[] { Clip(), Clip() }).Set("Win", new[] { Clip() })
			.Set("GameOver", new[] { Clip() }).Set("BonusRound", new[] { Clip() }).Set("AfterShop", new[] { Clip() });
		go.SetActive(true);
		return voice;
	}

	protected static CareerMenuUI Career()
	{
		GameObject go = Root("CareerMenu");
		GameObject rate = Host.Make("RateOurApp", go.transform, true);
		rate.SetActive(false);
		Popup popup = Add<Popup>(go);
		popup.title = Add<Text>(popup);
		popup.content = Add<Text>(popup);
		// The popup is hidden after its texts are set and before the menu is added, so it starts
		// closed.
		popup.gameObject.SetActive(false);
		CareerMenuUI menu = go.AddComponent<CareerMenuUI>().Set("rateOurAppGO", rate).Set("myPopup", popup)
			.Set("txtCoins", Add<Text>(go)).Set("txtScore", Add<Text>(go)).Set("gunsScrollbar", Add<ScrollbarDefaultValue>(go))
			.Set("btn_boost", Add<Button>(go)).Set("txtBoostTime", Add<Text>(go));
		go.SetActive(true);
		Host.Frame();
		return menu;
	}

	// "BaseLevel": the level with its HUD, pause screen, results screen and a spawner.
	protected static LevelManager Level()
	{
		GameObject go = Root("Level");
		GameObject results = Host.Make("Results", go.transform, true);
		GameObject panel = Host.Make("Panel", results.transform, true);
		Button shop = Add<Button>(panel.transform);
		shop.gameObject.AddComponent<CanvasGroup>();
		ResultsUI ui = results.AddComponent<ResultsUI>().Set("panel", panel).Set("btn_Shop", shop).Set("song", Clip(60f));
		// Each row gets its own CanvasGroup child with a Text under it, and that Text is set on
		// the field of the same name.
		foreach (string row in new[] { "cashEarned", "spatula", "toaster", "dvd", "iron", "microwave", "energy", "totalScore", "cashBonus" })
			ui.Set(row, Add<Text>(Add<CanvasGroup>(panel.transform)));

		GameObject hud = Host.Make("Hud", go.transform, true);
		GameObject pause = Host.Make("PauseScreen", hud.transform, true);
		pause.AddComponent<PauseMenu>();
		// The pause screen is made inactive before HudUI is added, so it starts hidden.
		pause.SetActive(false);
		HudUI hudUI = hud.AddComponent<HudUI>().Set("txt_ScoreValue", Add<Text>(hud)).Set("pauseScreen", pause);
		Host.Make("Spawner", Add<SpawnersManager>(go).transform, true);

		LevelManager level = go.AddComponent<LevelManager>().Set("UI_Hud", hudUI).Set("resultsUI", ui).Set("joystickController", Add<Image>(hud));
		go.SetActive(true);
		// One frame runs after activation before the level is handed to the test.
		Host.Frame();
		return level;
	}
}
