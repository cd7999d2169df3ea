using System;

/// <summary>
/// Starts the game at a level (Level1 when none is given), then takes commands from standard input,
/// one a line.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Host host = new Host(Console.Out);
		host.Run("level " + (args.Length > 0 ? args[0] : "Level1"));
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			host.Run(line);
		}
	}
}
