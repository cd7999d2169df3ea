using UnityEngine;

/// <summary>
/// The tutorial of a level's scene. While it is active the screen shows only what the tutorial allows.
/// </summary>
public class Tutorial : MonoBehaviour
{
	public static bool isTutorialActive = false;
	/// <summary>
	/// Whether the tutorial lets the run button show
	/// </summary>
	public static bool runButtonAvailable = false;

	void Awake()
	{
		isTutorialActive = true;
	}
}
