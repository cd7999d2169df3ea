/*
 * Hides its object, and with it its children, when hide is called.
 */
using UnityEngine;

public class IconsInMenu : MonoBehaviour
{
	public void hide()
	{
		gameObject.SetActive(false);
	}
}
