/// <summary>
/// The mode in play; the saved bridge and the saved stars are keyed by it.
/// </summary>
public static class GameModeHelper
{
	public static GameMode currentMode = GameMode.NormalMode;
}
