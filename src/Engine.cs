/// <summary>
/// The level's engine: it holds the bridge, with the level's budget, and loads the bridge saved for
/// the level and game mode when the level opens. The physics of a test run is the engine's; in the
/// engine stand-in nothing moves.
/// </summary>
public class Engine
{
	public Bridge bridge = new Bridge();

	public Engine(string levelName)
	{
		bridge.maxTotalCost = LevelNameHelper.levels[levelName].budget;
		// the key GameplayGUI saves the bridge under on the way to the menu
		bridge.constraints = Bridge.Parse(PlayerPrefsMD5.GetString(levelName + "Mode" + (int)GameModeHelper.currentMode));
	}
}
