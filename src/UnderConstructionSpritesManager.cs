using UnityEngine;

/// <summary>
/// Shows the constraint under construction while a build touch is dragged.
/// </summary>
public class UnderConstructionSpritesManager : MonoBehaviour
{
	Constraint constraint;
	GameObject sprite;

	/// <summary>
	/// cost of the constraint under construction, 0 when there is none
	/// </summary>
	public int Cost
	{
		get { return constraint == null ? 0 : constraint.Cost; }
	}

	void Awake()
	{
		Refs.UnderConstructionSpritesManager = this;
		sprite = new GameObject("UnderConstruction");
		sprite.transform.parent = transform;
		sprite.SetActive(false);
	}

	public void Show(Constraint underConstruction)
	{
		constraint = underConstruction;
		sprite.name = "UnderConstruction " + underConstruction;
		sprite.SetActive(true);
	}

	public void Hide()
	{
		constraint = null;
		sprite.SetActive(false);
	}
}
