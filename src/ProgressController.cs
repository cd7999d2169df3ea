using UnityEngine;

/// <summary>
/// The level's progress, on "Finish": the stars earned when the vehicle reaches it, the restart in
/// place and the way to the menu.
/// </summary>
public class ProgressController : MonoBehaviour
{
	/// <summary>
	/// number of the level that is open
	/// </summary>
	public static int currentlyPlayedLevel = 0;

	public int starNumber = 0;
	public GameObject endScreen;
	public GameplayGUI gameplayGUI;

	void Awake()
	{
		currentlyPlayedLevel = LevelNameHelper.GetLevelNumber(Application.loadedLevelName);
	}

	/// <summary>
	/// The best stars saved for the level and mode, 0 when it was never passed
	/// </summary>
	public static int GetStarsNumberForLevel(int level, GameMode mode)
	{
		return PlayerPrefsMD5.GetInt("stars_" + level + mode);
	}

	/// <summary>
	/// The vehicle reached the finish: three stars within the budget, two within half as much again,
	/// else one.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		Bridge bridge = Globals.engine.bridge;
		starNumber = bridge.cost <= bridge.maxTotalCost ? 3 : bridge.cost * 2 <= bridge.maxTotalCost * 3 ? 2 : 1;
		if (starNumber > GetStarsNumberForLevel(currentlyPlayedLevel, GameModeHelper.currentMode))
		{
			PlayerPrefsMD5.SetInt("stars_" + currentlyPlayedLevel + GameModeHelper.currentMode, starNumber);
		}

		if (starNumber < 3)
		{
			gameplayGUI.ShowThreeStarsSolution();
		}
		else
		{
			endScreen.GetComponent<EndGameGUI>().TryShowEndPopup(starNumber);
		}
	}

	/// <summary>
	/// Restarts the level in place: the end popup closed, back to editing if a run is on, and the
	/// bridge emptied.
	/// </summary>
	public void restartLevelCommand()
	{
		endScreen.GetComponent<EndGameGUI>().popupAlreadyShown = false;
		endScreen.SetActive(false);
		if (gameplayGUI.isSimulation)
		{
			gameplayGUI.RunTestTUHandler(null);
		}
		gameplayGUI.engineUserInteraction.RemoveAllConstraints();
	}

	public void mainMenuCommand()
	{
		Loading.LoadLevel("menu");
	}
}
