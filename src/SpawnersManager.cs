using UnityEngine;

/// <summary>
/// Holds the level's spawners as its children.
/// </summary>
public class SpawnersManager : MonoBehaviour
{
	public static SpawnersManager instance;

	void Awake()
	{
		instance = this;
	}

	public void stopAllSpawners()
	{
		for (int i = 0; i < transform.childCount; i++)
			transform.GetChild(i).gameObject.SetActive(false);
	}

	// The monsters stay in view, their behaviours stopped
	public void stopAllMonstersMotion()
	{
		foreach (MonoBehaviour m in ContainersManager.Monsters.GetComponentsInChildren<MonoBehaviour>())
			m.enabled = false;
	}
}
