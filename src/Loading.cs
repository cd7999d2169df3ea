/*
 * Opens the named scene through Application.LoadLevel; the way to the menu goes through it.
 */
using UnityEngine;

public static class Loading
{
	public static void LoadLevel(string levelName)
	{
		Application.LoadLevel(levelName);
	}
}
