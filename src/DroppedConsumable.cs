using UnityEngine;

/// <summary>
/// A consumable item (sold in the shop, dropped in levels); its picture is its SpriteRenderer's.
/// </summary>
[RequireComponent(typeof(SpriteRenderer))]
public class DroppedConsumable : MonoBehaviour
{
	public enum Kind { airStrike, blast, grenade, healthPack }

	public Kind kind;
	public string consumableName;
	public string desc;
	public int price;

	// The PlayerPrefs key that counts the owned items of this kind
	public string getPlayerPrefsName()
	{
		switch (kind)
		{
			case Kind.airStrike: return PlayerPrefsManager.Consumables.airStrike;
			case Kind.blast: return PlayerPrefsManager.Consumables.blast;
			case Kind.grenade: return PlayerPrefsManager.Consumables.grenade;
			default: return PlayerPrefsManager.Consumables.healthPack;
		}
	}
}
