/*
 * Animates a loading screen whose top and bottom panels slide apart to open and together to close,
 * while a gear spins. Each animation is a coroutine that moves both panels by mirrored amounts
 * each frame and then raises LoadingPanelOpened or LoadingPanelClosed. The first child is the
 * blocking overlay: opening hides it at the end, and closing shows it at the start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadingManager : MonoBehaviour
{
    public static LoadingManager instance;
    [SerializeField] private RectTransform top;
	[SerializeField] private RectTransform bot;
	[SerializeField] private RectTransform gear;

	void Awake()
	{
		instance = this;
	}

	[ContextMenu("Open")]
	public void open()
    {
		StartCoroutine(coroutine_Open());
	}
    private IEnumerator coroutine_Open()
    {
		// The top panel's min y climbs 0.5 per second until it reaches 0.8, so opening from the
		// closed position takes about 1.6 seconds; if it is already open, the loop is skipped and
		// the event fires at once.
		while(top.anchorMin.y < 0.8f)
        {
			// Waiting first makes deltaTime the length of the frame that just finished.
			yield return new WaitForEndOfFrame();

			float targetMinAnchorY = top.anchorMin.y + 0.5f * Time.deltaTime;
            top.anchorMin = new Vector2(top.anchorMin.x, targetMinAnchorY);
            // Max stays at min plus 1, so the panel stays a full screen tall while it shifts.
            top.anchorMax = new Vector2(top.anchorMax.x, targetMinAnchorY + 1);

            // The bottom panel mirrors the top by negating the offset, and both share the top
            // panel's x anchors.
            bot.anchorMin = new Vector2(top.anchorMin.x, -targetMinAnchorY);
            bot.anchorMax = new Vector2(top.anchorMax.x, -targetMinAnchorY + 1);
		}
		transform.GetChild(0).gameObject.SetActive(false);
		EventsManager.TriggerEvent("LoadingPanelOpened");
	}
	
	[ContextMenu("Close")]
	public void close()
    {
		StartCoroutine(coroutine_Close());
	}
    private IEnumerator coroutine_Close()
    {
		transform.GetChild(0).gameObject.SetActive(true);

		// Closing runs at 1.0 per second, twice the opening speed, so from 0.8 it takes about 0.8
		// seconds.
		while(top.anchorMin.y > 0.0f)
        {
			yield return new WaitForEndOfFrame();

			float targetMinAnchorY = top.anchorMin.y - 1.0f * Time.deltaTime;
            top.anchorMin = new Vector2(top.anchorMin.x, targetMinAnchorY);
            top.anchorMax = new Vector2(top.anchorMax.x, targetMinAnchorY + 1);

            bot.anchorMin = new Vector2(top.anchorMin.x, -targetMinAnchorY);
            bot.anchorMax = new Vector2(top.anchorMax.x, -targetMinAnchorY + 1);
		}

		// The last step can overshoot below 0, so the anchors snap back to exactly 0 and 1.
		top.anchorMin = new Vector2(top.anchorMin.x, 0);
        top.anchorMax = new Vector2(top.anchorMax.x, 1);

        bot.anchorMin = new Vector2(top.anchorMin.x, 0);
        bot.anchorMax = new Vector2(top.anchorMax.x, 1);

		yield return new WaitForSeconds(.5f);
		EventsManager.TriggerEvent("LoadingPanelClosed");

	}
    
	void Update()
	{
		// 360 degrees per second is one full turn each second at any frame rate.
		gear.Rotate(new Vector3(0, 0, 360 * Time.deltaTime));
    }
}
