/*
 * Checks the small scene behaviours against the engine rules. Each test fills fields and activates
 * the object so that Awake and OnEnable see them, then steps frames and asserts on what changed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BehaviourTests : GameTest
{
	[Fact]
	public void Blinker_LoopsOnAndOff_StopsWhenDisabled()
	{
		GameObject go = Root("Blinker");
		GameObject light = Host.Make("Light", go.transform, true);
		Blinker blinker = go.AddComponent<Blinker>().Set("lightObject", light).Set("OnTime", 1f).Set("OffTime", 0.5f);
		go.SetActive(true);
		Assert.True(light.activeSelf);
		// The test expects that with OnTime 1 the light is still on at 1.0 s and off by 1.1 s, and
		// that the 0.5 s OffTime then turns it back on.
		Host.Run(1.1f, 0.1f);
		Assert.False(light.activeSelf);
		Host.Run(0.5f, 0.1f);
		Assert.True(light.activeSelf);

		blinker.enabled = false;
		Host.Run(3f, 0.1f);
		// Once the blinker is disabled, the light is expected to stay as it last was, on, for the
		// whole 3 s.
		Assert.True(light.activeSelf);
	}

	[Fact]
	public void FadeInScrollbarRatiosRenderers_DoWhatTheirCodeSays()
	{
		Screen.SetResolution(1080, 1920, true);
		GameObject go = Root("Ui");
		CanvasGroup group = Add<OnEnableFadeIn>(go).GetComponent<CanvasGroup>();
		Scrollbar scrollbar = Add<ScrollbarDefaultValue>(go).Set("value", 0.3f).GetComponent<Scrollbar>();
		LayoutElement tall = Add<ElementPrefferedHeightRatio>(go).Set("ratio", 0.25f).GetComponent<LayoutElement>();
		LayoutElement wide = Add<ElementPrefferedWidthRatio>(go).Set("ratio", 0.5f).GetComponent<LayoutElement>();
		SpriteRenderer child = Add<SpriteRenderer>(Add<DisableChildRenderers>(go));
		go.SetActive(true);
		Assert.Equal(0f, group.alpha);
		Host.Frame(0.5f);
		Assert.Equal(0.3f, scrollbar.value);
		// The 1080 by 1920 resolution set above gives 0.25 × 1920 = 480 high and 0.5 × 1080 = 540
		// wide.
		Assert.Equal(480f, tall.preferredHeight);
		Assert.Equal(540f, wide.preferredWidth);
		Assert.False(child.enabled);
		Assert.InRange(group.alpha, 0.7f, 0.8f);
		Host.Frame(0.5f);
		Assert.Equal(1f, group.alpha);
	}

	[Fact]
	public void PlatformAnimatorPrefLinkKeep_DoWhatTheirCodeSays()
	{
		GameObject android = Root("AndroidOnly");
		android.AddComponent<DisableOnPlatform>().Set("Android", true);
		android.SetActive(true);
		Assert.False(android.activeSelf);

		Animator animator = Root("Animated").AddComponent<Animator>();
		var exit = ScriptableObject.CreateInstance<AnimDisableOnExit>();
		exit.OnStateExit(animator, new AnimatorStateInfo(), 0);
		Assert.False(animator.enabled);
		exit.disable = false;
		exit.delete = true;
		exit.OnStateExit(animator, new AnimatorStateInfo(), 0);
		Host.Frame();
		// A destroyed object counts as false, so this holds only after the frame that carries out
		// Destroy.
		Assert.False(animator.gameObject);

		GameObject intro = Root("IntroMessage");
		intro.AddComponent<AddPlayerPrefInt>().Set("playerPrefName", PlayerPrefsManager.IntroMessage);
		intro.SetActive(true);
		Host.Frame();
		Assert.Equal(1, PlayerPrefs.GetInt(PlayerPrefsManager.IntroMessage));
		Link link = Root().AddComponent<Link>().Set("link", "https://example.org");
		// Carriage returns are removed so the comparison also holds where WriteLine ends lines
		// with \r\n.
		Assert.Equal("OpenURL: https://example.org\n", Output(link.onClick).Replace("\r", ""));

		GameObject kept = Root("Kept");
		kept.AddComponent<global::DontDestroyOnLoad>();
		kept.SetActive(true);
		SceneManager.LoadScene("CareerMenu");
		Host.Frame();
		// The kept root outlives the CareerMenu load, and the ReloadGame event below is expected
		// to remove it.
		Assert.True(kept);
		EventsManager.TriggerEvent("ReloadGame");
		Host.Frame();
		Assert.False(kept);
	}
}
