using System.Collections.Generic;
using UnityEngine.Events;

/// <summary>
/// Named events: TriggerEvent calls every listener added under that name.
/// </summary>
public static class EventsManager
{
	static Dictionary<string, List<UnityAction>> listeners = new Dictionary<string, List<UnityAction>>();

	public static void AddListner(string name, UnityAction listener)
	{
		if (!listeners.ContainsKey(name))
			listeners[name] = new List<UnityAction>();
		listeners[name].Add(listener);
	}

	public static void RemoveListner(string name, UnityAction listener)
	{
		if (listeners.ContainsKey(name))
			listeners[name].Remove(listener);
	}

	public static void TriggerEvent(string name)
	{
		if (!listeners.ContainsKey(name))
			return;

		foreach (UnityAction listener in listeners[name].ToArray())
		{
			// A listener whose object was destroyed (left with its scene) is dropped
			if (listener.Target is UnityEngine.Object o && !o)
			{
				listeners[name].Remove(listener);
				continue;
			}
			listener();
		}
	}
}
