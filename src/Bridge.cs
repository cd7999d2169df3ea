using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The bridge the player builds: its constraints, saved as text, one "MATERIAL X1 Y1 X2 Y2" each,
/// separated by ";".
/// </summary>
public class Bridge
{
	public List<Constraint> constraints = new List<Constraint>();

	/// <summary>
	/// the level's budget
	/// </summary>
	public int maxTotalCost;

	/// <summary>
	/// whether a test run shows the stress of the constraints
	/// </summary>
	public bool isStressEnabled = true;

	/// <summary>
	/// the summed cost of the constraints
	/// </summary>
	public int cost
	{
		get
		{
			int sum = 0;
			foreach (Constraint constraint in constraints)
			{
				sum += constraint.Cost;
			}
			return sum;
		}
	}

	public void SaveToPlayerPrefsMD5(string key)
	{
		PlayerPrefsMD5.SetString(key, string.Join(";", constraints));
	}

	public static List<Constraint> Parse(string text)
	{
		List<Constraint> parsed = new List<Constraint>();
		foreach (string item in text.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
		{
			string[] words = item.Trim().Split(' ');
			parsed.Add(new Constraint((ConstraintType)Enum.Parse(typeof(ConstraintType), words[0]), Point(words[1], words[2]), Point(words[3], words[4])));
		}
		return parsed;
	}

	static Vector3 Point(string x, string y)
	{
		return new Vector3(float.Parse(x, CultureInfo.InvariantCulture), float.Parse(y, CultureInfo.InvariantCulture), 0);
	}
}
