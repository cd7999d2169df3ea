using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The hints of a level: parts of its solutions, from the hint data (Resources/Hints.txt), built into
/// the bridge or shown as ghost objects; and the count of owned hints per level, type and mode.
/// </summary>
public class HintHelper : MonoBehaviour
{
	/// <summary>
	/// suffix of the data name of a level's best solution, one part a hint
	/// </summary>
	public const string BEST_SOLUTION_SUFIX = "_best";

	/// <summary>
	/// suffix of the data name of a level's extreme solution, in one part
	/// </summary>
	public const string EXTREME_SOLUTION_SUFIX = "_extreme";

	List<GameObject> ghostObjects = new List<GameObject>();

	public static void MarkHintAsAvailable(int level, string hintType, GameMode mode, int count)
	{
		PlayerPrefsMD5.SetInt("hintAvailable_" + level + hintType + mode, count);
	}

	/// <summary>
	/// The number of owned hints of the type
	/// </summary>
	public static int IsHintAvailable(int level, string hintType, GameMode mode)
	{
		return PlayerPrefsMD5.GetInt("hintAvailable_" + level + hintType + mode);
	}

	/// <summary>
	/// The parts of the named solution ("Level3_best"), each in the text form of a saved bridge
	/// </summary>
	public static List<string> LoadParts(string dataName)
	{
		List<string> parts = new List<string>();
		foreach (string line in ((TextAsset)Resources.Load("Hints")).text.Split('\n'))
		{
			if (line.StartsWith(dataName + "="))
			{
				parts.Add(line.Substring(dataName.Length + 1));
			}
		}
		return parts;
	}

	/// <summary>
	/// Part number part (from 1) of the open level's solution; none when the data has no such part
	/// </summary>
	static List<Constraint> LoadPart(string hintType, int part)
	{
		List<string> parts = LoadParts(Application.loadedLevelName + hintType);
		return part >= 1 && part <= parts.Count ? Bridge.Parse(parts[part - 1]) : new List<Constraint>();
	}

	/// <summary>
	/// Builds the part into the bridge, where it costs like built constraints
	/// </summary>
	public void CreatePlayableHint(string hintType, int part)
	{
		Globals.engine.bridge.constraints.AddRange(LoadPart(hintType, part));
	}

	/// <summary>
	/// Shows the part as ghost objects that are not in the bridge, in place of any ghost shown
	/// </summary>
	public void DisplayGhostHint(string hintType, int part)
	{
		HideHint();
		foreach (Constraint constraint in LoadPart(hintType, part))
		{
			ghostObjects.Add(new GameObject("ghost " + constraint));
		}
	}

	public void HideHint()
	{
		foreach (GameObject ghost in ghostObjects)
		{
			Destroy(ghost);
		}
		ghostObjects.Clear();
	}
}
