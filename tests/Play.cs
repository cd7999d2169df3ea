using UnityEngine;
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays from a fresh save through the example's host, as a user does, and fails on an
/// exception that the engine logged.
/// </summary>
public abstract class Play : IDisposable
{
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;
	readonly Host host;

	protected Play()
	{
		Console.SetOut(output);
		PlayerPrefs.DeleteAll();
		PluginManager.parameters = PluginManager.ReadSettings();
		host = new Host(output);
	}

	/// <summary>
	/// Runs the command lines and returns what they printed.
	/// </summary>
	protected string Do(params string[] lines)
	{
		int start = output.GetStringBuilder().Length;
		foreach (string line in lines)
		{
			host.Run(line);
		}
		return output.ToString().Substring(start);
	}

	protected static GameplayGUI Screen
	{
		get { return GameObject.Find("GameplayGUI").GetComponent<GameplayGUI>(); }
	}

	protected static Bridge Bridge
	{
		get { return Globals.engine.bridge; }
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Assert.DoesNotContain("error:", output.ToString());
	}
}
