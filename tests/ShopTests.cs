/*
 * Checks the shop screens. A consumable entry shows its item and buys it with coins. The purchaser
 * panel shows store prices and handles declined and completed purchases. The in-app panel has a
 * rewarded-ad button, a no-ads button and one-time coin rewards for liking pages. Components are
 * built by hand and wired through Set with the field names they read. Activating them lets their
 * startup code run before the asserts.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ShopTests : GameTest
{
	/// <summary>
	/// The AudioSource is added first because the entry plays its buy and no-money clips through
	/// it.
	/// </summary>
	static Shop_ConsumableElement Element(DroppedConsumable item)
	{
		GameObject go = Root("ConsumableElement");
		go.AddComponent<AudioSource>();
		Shop_ConsumableElement element = go.AddComponent<Shop_ConsumableElement>().Set("item", item)
			.Set("name", Add<Text>(go)).Set("desc", Add<Text>(go)).Set("qteOwned", Add<Text>(go)).Set("price", Add<Text>(go))
			.Set("img", Add<Image>(go)).Set("clipBuy", Clip()).Set("clipNoMoney", Clip());
		go.SetActive(true);
		return element;
	}

	[Fact]
	public void ConsumableShop_ShowsItem_BuyWithExactCoins_OneCoinShortChangesNothing()
	{
		Game();
		DroppedConsumable item = Root("Grenade").AddComponent<DroppedConsumable>().Set("kind", DroppedConsumable.Kind.grenade)
			.Set("consumableName", "Grenade").Set("desc", "Boom").Set("price", 300);
		item.GetComponent<SpriteRenderer>().sprite = NewSprite();
		// Two entries for one item show that buying through one updates the owned count the other
		// displays.
		Shop_ConsumableElement element = Element(item), other = Element(item);
		PlayerPrefs.SetInt(PlayerPrefsManager.Coins, 300);
		Host.Frame();
		Assert.Equal("Grenade Boom 300 0", string.Join(" ", Get<Text>(element, "name").text, Get<Text>(element, "desc").text,
			Get<Text>(element, "price").text, Get<Text>(element, "qteOwned").text));
		Assert.Same(item.GetComponent<SpriteRenderer>().sprite, Get<Image>(element, "img").overrideSprite);

		element.buy();
		Assert.Equal(1, PlayerPrefs.GetInt(PlayerPrefsManager.Consumables.grenade));
		Assert.Equal(0, PlayerPrefs.GetInt(PlayerPrefsManager.Coins));
		Assert.Same(Get<AudioClip>(element, "clipBuy"), element.GetComponent<AudioSource>().lastOneShot);
		// One purchase records 100 under the consumable achievement key.
		Assert.Equal(100f, PlayerPrefs.GetFloat(PlayerPrefsManager.Achievements.Consumable));
		Assert.Equal("1", Get<Text>(other, "qteOwned").text);

		// With 299 coins the 300-coin item is refused: stock and coins stay as they were and the
		// no-money clip plays.
		PlayerPrefs.SetInt(PlayerPrefsManager.Coins, 299);
		element.buy();
		Assert.Equal(1, PlayerPrefs.GetInt(PlayerPrefsManager.Consumables.grenade));
		Assert.Equal(299, PlayerPrefs.GetInt(PlayerPrefsManager.Coins));
		Assert.Same(Get<AudioClip>(element, "clipNoMoney"), element.GetComponent<AudioSource>().lastOneShot);
	}

	[Fact]
	public void Purchaser_ShowsPrices_DeclinedShowsError_UnvalidatedReceiptGrantsNothing()
	{
		// The store controller is static, so reflection clears it to keep state from an earlier
		// test out.
		typeof(Purchaser).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Game();
		Popup popup = Get<Popup>(Career(), "myPopup");
		UnityPurchasing.prices["cash_25000"] = "0,99 €";
		GameObject panel = Root("InAppPanel");
		Purchaser purchaser = panel.AddComponent<Purchaser>().Set("closeAS", panel.AddComponent<AudioSource>());
		foreach (string field in new[] { "GO_remove_ads", "GO_cash_25000", "GO_cash_100000", "GO_cash_250000", "GO_cash_500000", "GO_cash_5000000" })
		{
			GameObject product = Host.Make(field, panel.transform, true);
			Add<Button>(product);
			Add<Text>(product);
			purchaser.Set(field, product);
		}
		panel.SetActive(true);
		Host.Run(0.05f);

		GameObject cash = Get<GameObject>(purchaser, "GO_cash_25000"), noAds = Get<GameObject>(purchaser, "GO_remove_ads");
		Assert.Equal("0,99 €", cash.GetComponentInChildren<Text>().text);
		Assert.True(cash.GetComponentInChildren<Button>().interactable);
		// Only cash_25000 has a price registered, so the no-ads product reads N/A and its button
		// is disabled.
		Assert.Equal("N/A", noAds.GetComponentInChildren<Text>().text);
		Assert.False(noAds.GetComponentInChildren<Button>().interactable);

		// A declined purchase closes the panel and shows an ERROR popup.
		purchaser.BuyCash_25000();
		Assert.False(panel.activeSelf);
		Assert.True(popup.gameObject.activeSelf);
		Assert.Equal("ERROR", popup.title.text);

		panel.SetActive(true);
		int coins = PlayerPrefs.GetInt(PlayerPrefsManager.Coins);
		bool bought = false;
		EventsManager.AddListner("InAppBought", () => bought = true);
		// A completed purchase with an unvalidated receipt still returns Complete, closes the
		// panel and raises InAppBought, but adds no coins.
		Assert.Equal(PurchaseProcessingResult.Complete, UnityPurchasing.store.completePurchase("cash_25000", "receipt"));
		Assert.Equal(coins, PlayerPrefs.GetInt(PlayerPrefsManager.Coins));
		Assert.False(panel.activeSelf);
		Assert.True(bought);
	}

	/// <summary>
	/// The reward button gets an Image because the panel swaps its sprite between the reward and
	/// no-reward images.
	/// </summary>
	static InAppUI InApp()
	{
		GameObject go = Root("InApp");
		Button reward = Add<Button>(go);
		reward.gameObject.AddComponent<Image>();
		InAppUI ui = go.AddComponent<InAppUI>().Set("rewardButton", reward).Set("btn_NoAds", Add<Button>(go))
			.Set("txt_LikeBrutal", Add<Text>(go)).Set("txt_LikeSpacewave", Add<Text>(go))
			.Set("IMGrewardButton", NewSprite()).Set("IMGnoRewardButton", NewSprite());
		go.SetActive(true);
		Host.Frame();
		return ui;
	}

	[Fact]
	public void InAppPanel_RewardFollowsAds_WatchingStartsBoost_NoAdsLockedOnceOwned()
	{
		Game();
		InAppUI ui = InApp();
		Assert.False(ui.rewardButton.interactable);
		Assert.Same(ui.IMGnoRewardButton, ui.rewardButton.image.overrideSprite);

		// Preloading the rewarded zone is what enables the reward button and switches it to the
		// reward sprite.
		FuseSDK.PreloadAdForZoneID(MyFuse.AndroidRewarded);
		Assert.True(ui.rewardButton.interactable);
		Assert.Same(ui.IMGrewardButton, ui.rewardButton.image.overrideSprite);
		Assert.True(ui.btn_NoAds.interactable);

		Host.Frame(10f);
		ui.btn_Reward();
		// Watching stamps the current time as the last rewarded ad, which starts the boost window.
		Assert.Equal(Time.time, GameManager.instance.lastRewardedAdWatched);

		PlayerPrefs.SetInt(PlayerPrefsManager.InApp.noAds, 1);
		// Toggling the panel reruns its enable logic, which now sees noAds owned and locks both
		// buttons.
		ui.gameObject.SetActive(false);
		ui.gameObject.SetActive(true);
		Assert.False(ui.btn_NoAds.interactable);
		Assert.False(ui.rewardButton.interactable);
	}

	[Fact]
	public void Likes_OpenThePage_Give5000CoinsOnce_ThenClaimed()
	{
		Game();
		InAppUI ui = InApp();
		int coins = PlayerPrefs.GetInt(PlayerPrefsManager.Coins);
		Assert.Contains("OpenURL: https://www.facebook.com/", Output(ui.btn_LikeBrutalClick));
		// A second click on the same like button adds no more coins.
		ui.btn_LikeBrutalClick();
		Assert.Equal(coins + 5000, PlayerPrefs.GetInt(PlayerPrefsManager.Coins));

		// With the app package installed, the second page opens through the app link instead of
		// the web page.
		AndroidJavaObject.installedPackages.Add("com.facebook.katana");
		Assert.Contains("OpenURL: fb://page/", Output(ui.btn_LikeSpacewaveClick));
		Assert.Equal(coins + 10000, PlayerPrefs.GetInt(PlayerPrefsManager.Coins));

		ui.gameObject.SetActive(false);
		ui.gameObject.SetActive(true);
		Assert.Equal("CLAIMED CLAIMED", ui.txt_LikeBrutal.text + " " + ui.txt_LikeSpacewave.text);
	}
}
