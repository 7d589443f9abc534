using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every gun of the game, set in the inspector, and the guns the player has equipped.
/// </summary>
public class GunsList : MonoBehaviour
{
	public static GunsList instance;

	public List<Gun> allGuns;

	void Awake()
	{
		instance = this;
	}

	public int getLastGunID()
	{
		int last = 0;
		foreach (Gun g in allGuns)
			if (g.gunID > last) last = g.gunID;
		return last;
	}

	/// <summary>
	/// Guns that can drop in levels: all but gun 0, the starting gun, so the last gun unlocked
	/// reads against it as "gun 5 of 10".
	/// </summary>
	public int getDroppableGunsQte()
	{
		return allGuns.FindAll(g => g.gunID > 0).Count;
	}

	public static List<int> getEquipedGunsIdList()
	{
		List<int> ids = new List<int>();
		string saved = PlayerPrefs.GetString(PlayerPrefsManager.Guns.equipedGuns);
		foreach (string id in saved.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			ids.Add(int.Parse(id));
		return ids;
	}
}
