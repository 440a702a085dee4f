/*
 * Serializable pair of a title and description string for popup messages.
 */
using UnityEngine;

[System.Serializable]
public class PopupMessageText {

	public string title;
	public string desc;
	
}
