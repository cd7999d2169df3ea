using UnityEngine;
using System;

/// <summary>
/// A GUI button: raises TouchDown when a touch goes down on it, and TouchUpInside when it is released on it.
/// </summary>
public class ButtonScript : MonoBehaviour
{
	public event Action<GameObject> TouchDown;
	public event Action<GameObject> TouchUpInside;

	void OnMouseDown()
	{
		if (TouchDown != null)
		{
			TouchDown(gameObject);
		}
	}

	void OnMouseUpAsButton()
	{
		if (TouchUpInside != null)
		{
			TouchUpInside(gameObject);
		}
	}
}
