using UnityEngine;

/// <summary>
/// The level of "BaseLevel": its score, what it earned, pause state, and the results at its end.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class LevelManager : MonoBehaviour
{
	public static LevelManager instance;

	public bool paused;
	public Behaviour joystickController;
	public HudUI UI_Hud;
	[SerializeField] private ResultsUI resultsUI;

	// Earned during the level
	public int cashEarned;
	public int giftsQte;
	public int lifesLeft;
	public float rollMultiplier = 1f;
	private int score;

	void Awake()
	{
		instance = this;
	}

	public int getScore()
	{
		return score;
	}

	public void addScore(int value)
	{
		score += value;
		UI_Hud.setTxtScoreValue(score);
	}

	public void ExitLevel()
	{
		resultsUI.Display(true);
		resultsUI.processResults(cashEarned, giftsQte, lifesLeft, rollMultiplier);
	}
}
