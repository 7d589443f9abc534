/*
 * An on-screen log reached through the static instance; messages appear only while the game
 * manager enables the console.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CustomConsole : MonoBehaviour 
{
	public static CustomConsole instance;
	[SerializeField] private Text txt;

	void Awake()
	{
		instance = this;
	}

	public void Log(string value)
	{
		if(!GameManager.instance.customConsoleEnabled)
			return;
		
		// Inserting at index 0 puts the newest message on top.
		txt.text = txt.text.Insert(0, value + "\n");
	}
}
