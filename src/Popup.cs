/*
 * Holds the title and content text fields that callers fill in to show a message.
 */
using UnityEngine;
using UnityEngine.UI;

public class Popup : MonoBehaviour 
{
	public Text title;
	public Text content;
}
