/// <summary>
/// Game modes: the name keys the saved stars and hints, and the number (0 to 2) keys the saved
/// bridge.
/// </summary>
public enum GameMode
{
	NormalMode,
	EasyMode,
	HardMode
}
