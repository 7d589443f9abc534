/*
 * Covers the level flow: scoring, ending a level and the timed results tally. The tally turns
 * gifts and lives into points, credits coins, saves and reports the score and unlocks the shop.
 * Also covers the HUD's score text and pause toggle, and the pause menu's jump to results. Each
 * test runs Game() and, where needed, Level(), then advances simulated time with Host.Run so
 * coroutines finish before the asserts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
	/// <summary>
	/// int.Parse throws if the row text is not a plain number, which fails the test.
	/// </summary>
	static int Shown(ResultsUI ui, string row) { return int.Parse(Get<Text>(ui, row).text); }

	[Fact]
	public void Results_TallyAddsPoints_SavesCoinsAndScore_ReportsScore_UnlocksShop()
	{
		Game();
		Social.localUser.Authenticate(ok => { });
		LevelManager level = Level();
		ResultsUI ui = Get<ResultsUI>(level, "resultsUI");
		level.addScore(1000);
		level.cashEarned = 100;
		level.giftsQte = 4;
		level.lifesLeft = 2;
		int coins = PlayerPrefs.GetInt(PlayerPrefsManager.Coins);

		level.ExitLevel();
		Assert.True(ui.panel.activeSelf);
		Assert.False(Get<Button>(ui, "btn_Shop").interactable);
		// Six simulated seconds let the tally finish; the shop button stays locked until then.
		Host.Run(6f);

		Assert.Equal(4, Shown(ui, "spatula") + Shown(ui, "toaster") + Shown(ui, "dvd") + Shown(ui, "iron") + Shown(ui, "microwave"));
		// The gift split is random, so the expected score is rebuilt from the shown counts plus 30
		// per life left: four spatulas give 1000 + 80 + 60 = 1140.
		int score = 1000 + 20 * Shown(ui, "spatula") + 40 * Shown(ui, "toaster") + 60 * Shown(ui, "dvd")
			+ 120 * Shown(ui, "iron") + 300 * Shown(ui, "microwave") + 2 * 30;
		Assert.Equal(score, Shown(ui, "totalScore"));
		// Coins grow by cashEarned plus the score scaled and truncated: 1140 / 100 * 168.167 =
		// 1917.1, so 1917 more.
		Assert.Equal(coins + 100 + (int)(score / 100f * 168.167f), PlayerPrefs.GetInt(PlayerPrefsManager.Coins));
		Assert.Equal(score, PlayerPrefs.GetInt(PlayerPrefsManager.TotalScore));
		Assert.Contains(new KeyValuePair<string, long>("YOUR_LEADERBOARD_ID", score), Social.scores);
		Assert.True(Get<Button>(ui, "btn_Shop").interactable);
		Assert.True(level.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void Results_CashDoubledOnlyDuringBoost()
	{
		Game();
		ResultsUI ui = Get<ResultsUI>(Level(), "resultsUI");
		ui.processResults(100, 0, 0, 1f);
		Host.Run(3f);
		Assert.Equal(100, Shown(ui, "cashEarned"));

		// Stamping the ad time as now puts the results inside the boost window, which doubles the
		// cash shown.
		GameManager.instance.lastRewardedAdWatched = Time.time;
		ui.processResults(100, 0, 0, 1f);
		Host.Run(3f);
		Assert.Equal(200, Shown(ui, "cashEarned"));
	}

	[Fact]
	public void Hud_ScoreFourDigits_PauseAndResumeRestoreTimeAndJoystick()
	{
		Game();
		LevelManager level = Level();
		level.addScore(42);
		Assert.Equal("0042", Get<Text>(level.UI_Hud, "txt_ScoreValue").text);

		Time.timeScale = 0.5f;
		level.UI_Hud.Pause();
		GameObject pause = Get<GameObject>(level.UI_Hud, "pauseScreen");
		Assert.True(level.paused);
		Assert.Equal(0f, Time.timeScale);
		Assert.False(level.joystickController.enabled);
		Assert.True(pause.activeSelf);

		pause.GetComponent<PauseMenu>().btn_Resume();
		Assert.False(level.paused);
		Assert.Equal(0.5f, Time.timeScale);
		Assert.True(level.joystickController.enabled);
		Assert.False(pause.activeSelf);
	}

	[Fact]
	public void PauseResults_ResumesStopsSpawnersAndMonsters_ExitsLevel()
	{
		Game();
		LevelManager level = Level();
		GameObject monster = new GameObject("Monster");
		monster.transform.SetParent(ContainersManager.Monsters);
		Gun motion = monster.AddComponent<Gun>();
		level.UI_Hud.Pause();

		Get<GameObject>(level.UI_Hud, "pauseScreen").GetComponent<PauseMenu>().btn_Results();
		Assert.Equal(1f, Time.timeScale);
		Assert.False(SpawnersManager.instance.transform.GetChild(0).gameObject.activeSelf);
		Assert.False(motion.enabled);
		Assert.True(Get<ResultsUI>(level, "resultsUI").panel.activeSelf);
	}
}
