using UnityEngine;
using System;
using System.Globalization;

/// <summary>
/// A built beam of the bridge: its material and two end points
/// </summary>
public class Constraint
{
	/// <summary>
	/// price of a metre of each material: wood, steel, steel cable
	/// </summary>
	static readonly int[] prices = { 10, 25, 15 };

	public ConstraintType type;
	public Vector3 start;
	public Vector3 end;

	public Constraint(ConstraintType type, Vector3 start, Vector3 end)
	{
		this.type = type;
		this.start = start;
		this.end = end;
	}

	/// <summary>
	/// length times the material's price
	/// </summary>
	public int Cost
	{
		get { return (int)Math.Round(Vector3.Distance(start, end) * prices[(int)type]); }
	}

	/// <summary>
	/// Distance of a point from the beam
	/// </summary>
	public float DistanceTo(Vector3 point)
	{
		Vector3 along = end - start;
		Vector3 toPoint = point - start;
		float lengthSquared = along.x * along.x + along.y * along.y;
		float t = lengthSquared == 0 ? 0 : Math.Clamp((toPoint.x * along.x + toPoint.y * along.y) / lengthSquared, 0, 1);
		return Vector3.Distance(point, start + along * t);
	}

	/// <summary>
	/// "MATERIAL X1 Y1 X2 Y2", the text form of a saved bridge
	/// </summary>
	public override string ToString()
	{
		return string.Join(" ", type, Text(start.x), Text(start.y), Text(end.x), Text(end.y));
	}

	static string Text(float value)
	{
		return Math.Round(value, 2).ToString(CultureInfo.InvariantCulture);
	}
}
