public static class Globals
{
	/// <summary>
	/// the engine of the level that is open
	/// </summary>
	public static Engine engine;
}
