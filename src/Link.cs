/*
 * Opens the address set in the inspector when a button calls onClick.
 */
using UnityEngine;

public class Link : MonoBehaviour 
{
	public string link;

	public void onClick()
	{
		Application.OpenURL(link);
	}
}
