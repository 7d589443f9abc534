/*
 * Fades a canvas group in from fully transparent each time its object is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class OnEnableFadeIn : MonoBehaviour 
{
	private CanvasGroup cg;

	void Awake()
	{
		cg = GetComponent<CanvasGroup>();
	}

	void OnEnable()
	{
		StartCoroutine(fadeIn());
	}

	private IEnumerator fadeIn()
	{
		cg.alpha = 0;
		while (cg.alpha < 1)
		{
			yield return new WaitForEndOfFrame();
			// At 1.5 alpha per second, the fade lasts about two thirds of a second.
			cg.alpha += 1.5f * Time.deltaTime;
		}
	}
}
