using UnityEngine;

/// <summary>
/// Moves the camera with the user's drag while building is not allowed (a test run), unless it is blocked.
/// </summary>
public class CameraPosition : MonoBehaviour
{
	public bool isBlocked = false;
	Vector3 lastTouch;

	void Update()
	{
		Vector3 touch = Input.mousePosition;
		if (Input.GetMouseButton(0) && !Input.GetMouseButtonDown(0) && !isBlocked && !EngineUserInteraction.isBuildingAndDestroyingAllowed && EngineUserInteraction.isUserInteractionEnabled)
		{
			Camera camera = GetComponent<Camera>();
			transform.position = transform.position + camera.ScreenToWorldPoint(lastTouch) - camera.ScreenToWorldPoint(touch);
		}
		lastTouch = touch;
	}
}
