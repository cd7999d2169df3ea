using UnityEngine;

/// <summary>
/// On "FailCollider": the vehicle fell, and the level is failed.
/// </summary>
public class FailColliderScript : MonoBehaviour
{
	public GameObject endScreen;

	void OnTriggerEnter(Collider other)
	{
		endScreen.GetComponent<EndGameGUI>().TryShowEndPopup(0);
	}
}
