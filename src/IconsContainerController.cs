using UnityEngine;

/// <summary>
/// A container of icons (the children of its object).
/// </summary>
public class IconsContainerController : MonoBehaviour
{
	/// <summary>
	/// Shows the icons; time is the seconds of their slide in, which this plain version doesn't animate.
	/// </summary>
	public void ShowIcons(float time)
	{
		gameObject.SetActive(true);
	}

	public void HideIcons(float time)
	{
		gameObject.SetActive(false);
	}
}
