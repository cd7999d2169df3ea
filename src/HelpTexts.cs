using UnityEngine;

/// <summary>
/// The help texts: each child of the prefab is named after the field of the button that it explains.
/// </summary>
public class HelpTexts : MonoBehaviour
{
	public GameObject clearAllBS;
	public GameObject hintBS;
	public GameObject gridBS;
	public GameObject mainMenuBS;
	public GameObject budgetBS;
	public GameObject testBS;
	public GameObject undoBS;
	public GameObject modeBS;
	public GameObject materialBS;

	/// <summary>
	/// Puts each help text beside its button, toward the middle of the screen.
	/// </summary>
	public void ArrangeTexts()
	{
		PlaceText("clearAllBS", clearAllBS);
		PlaceText("hintBS", hintBS);
		PlaceText("gridBS", gridBS);
		PlaceText("mainMenuBS", mainMenuBS);
		PlaceText("budgetBS", budgetBS);
		PlaceText("testBS", testBS);
		PlaceText("undoBS", undoBS);
		PlaceText("modeBS", modeBS);
		PlaceText("materialBS", materialBS);
	}

	void PlaceText(string textName, GameObject button)
	{
		Vector3 pos = button.transform.position;
		transform.FindChild(textName).position = new Vector3(pos.x < 0 ? pos.x + 60 : pos.x - 60, pos.y, pos.z);
	}
}
