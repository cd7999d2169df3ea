using UnityEngine;

/// <summary>
/// The end popup of a level (the EndScreen prefab): the stars earned, or failed.
/// </summary>
public class EndGameGUI : MonoBehaviour
{
	/// <summary>
	/// set when the menu scene is to open at the levels list
	/// </summary>
	public static bool quitToLevels = false;

	/// <summary>
	/// the level left, from 0, for the menu scene
	/// </summary>
	public static int playedLevel = 0;

	public bool popupAlreadyShown = false;

	/// <summary>
	/// Shows the popup with the stars (0: failed), once until the level restarts
	/// </summary>
	public void TryShowEndPopup(int stars)
	{
		if (popupAlreadyShown)
		{
			return;
		}
		popupAlreadyShown = true;
		gameObject.SetActive(true);
		for (int star = 1; star <= 3; star++)
		{
			transform.FindChild("Star" + star).gameObject.SetActive(star <= stars);
		}
		transform.FindChild("Failed").gameObject.SetActive(stars == 0);
		showIcons();
	}

	/// <summary>
	/// Hides the popup and restarts the level
	/// </summary>
	public void restart()
	{
		GameObject.Find("Finish").GetComponent<ProgressController>().restartLevelCommand();
	}

	public void showIcons()
	{
		transform.FindChild("IconsLeft").GetComponent<IconsContainerController>().ShowIcons(0.25f);
		transform.FindChild("IconsRight").GetComponent<IconsContainerController>().ShowIcons(0.25f);
	}
}
