/*
 * Shop row for one consumable item: shows its name, description, price, sprite and owned count,
 * and buy spends coins to add one to that count.
 */
using UnityEngine.UI;
using UnityEngine;

public class Shop_ConsumableElement : MonoBehaviour
{
    [SerializeField] private DroppedConsumable item;
    [SerializeField] private Text name;
    [SerializeField] private Text desc;
    [SerializeField] private Text qteOwned;
    [SerializeField] private Text price;

    [SerializeField] private Image img;

    [SerializeField] private AudioClip clipBuy;
    [SerializeField] private AudioClip clipNoMoney;


    // Use this for initialization
    void Start()
    {
        // Every row listens for ConsumableBought, so a purchase in any row refreshes the owned
        // counts of all rows.
        EventsManager.AddListner("ConsumableBought", refresh);
        refresh();
    }

    void refresh()
    {
        name.text = item.consumableName;
        desc.text = item.desc;
        price.text = item.price.ToString();
        img.overrideSprite = item.GetComponent<SpriteRenderer>().sprite;
        qteOwned.text = PlayerPrefs.GetInt(item.getPlayerPrefsName()).ToString();
    }

    public void buy()
    {

        // Buying needs coins at least equal to the price; for example, 90 coins against a price of
        // 100 plays the no-money sound and changes nothing.
        if (PlayerPrefs.GetInt(PlayerPrefsManager.Coins) < item.price)
        {
            GetComponent<AudioSource>().PlayOneShot(clipNoMoney);
            return; // Not enough money, we stop the buying process
        }

        GetComponent<AudioSource>().PlayOneShot(clipBuy);

        // Add item to playerPrefs
        PlayerPrefsManager.AddInt(item.getPlayerPrefsName(), 1);

        PlayerPrefsManager.RemoveInt(PlayerPrefsManager.Coins, item.price);
        AchievementsManager.setAchievementProgress(PlayerPrefsManager.Achievements.Consumable, PlayerPrefsManager.Achievements.Consumable_code, 100);
        // Raised after the coin and count updates, so listeners read the new values.
        EventsManager.TriggerEvent("ConsumableBought");

    }
}
