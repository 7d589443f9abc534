/*
 * Drives the in-level HUD: it writes the score and toggles pause, which freezes time, disables the
 * joystick and shows the pause screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class HudUI : MonoBehaviour 
{
	// Init in Inspector
	[SerializeField] private Text txt_ScoreValue;
	[SerializeField] public Image healthBarFilled;
	[SerializeField] public Image currentWeapon;

	// Pause
	[SerializeField] private GameObject pauseScreen;
	private float lastTimeScale;

	public void setTxtScoreValue(int value)
	{
		// Pads to four digits, so 42 shows as 0042; larger values show in full.
		txt_ScoreValue.text = value.ToString().PadLeft(4, '0');
	}

	public void Pause()
	{
		// Each call flips the flag, so this one method both pauses and resumes.
		LevelManager.instance.paused = !LevelManager.instance.paused;
		if(LevelManager.instance.paused)
		{
			// Stop time
			lastTimeScale = Time.timeScale;
			Time.timeScale = 0;
			
			// Disable joystick
			LevelManager.instance.joystickController.enabled = false;
			
			// Display pause screen
			pauseScreen.SetActive(true);
		}
		else
		{
			// Resume time
			Time.timeScale = lastTimeScale;
			// Resume joystick
			LevelManager.instance.joystickController.enabled = true;
		}
		
	}

}
