/*
 * Handles the pause menu buttons: open options, resume, or end the level and go to results.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour 
{
	public void btn_Options()
	{
		OptionsUI.instance.transform.GetChild(0).gameObject.SetActive(true);
	}

	public void btn_Results()
	{
		// Resuming first restores time and the joystick, and only then are the spawners stopped
		// and the level exited.
		btn_Resume();
		SpawnersManager.instance.stopAllMonstersMotion();
		SpawnersManager.instance.stopAllSpawners();
		LevelManager.instance.ExitLevel();
	}
	public void btn_Resume()
	{
		LevelManager.instance.UI_Hud.Pause();
		gameObject.SetActive(false);
	}
}
