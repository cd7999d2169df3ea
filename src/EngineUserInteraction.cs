using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's touches on the level: in build mode a touch dragged across the level builds a
/// constraint of the screen's active material between its two end points, in destroy mode a tap
/// removes the constraint under it.
/// </summary>
public class EngineUserInteraction : MonoBehaviour
{
	/// <summary>
	/// shortest constraint a drag builds, in metres
	/// </summary>
	const float minimalLength = 0.5f;

	/// <summary>
	/// how near a tap must be to a constraint to remove it, in metres
	/// </summary>
	const float touchRadius = 0.3f;

	public static bool isBuildingAndDestroyingAllowed = true;
	public static bool isUserInteractionEnabled = true;

	/// <summary>
	/// set while a touch on a GUI button is not to be taken as a build or destroy input
	/// </summary>
	public bool isButtonPressed = false;
	public bool isBuildingModeActive = true;
	public Bridge bridge;

	/// <summary>
	/// the screen whose active material is built
	/// </summary>
	public GameplayGUI gameplayGUI;

	/// <summary>
	/// builds (true) and removals (false), the last on top, for undo
	/// </summary>
	Stack<KeyValuePair<Constraint, bool>> history = new Stack<KeyValuePair<Constraint, bool>>();

	/// <summary>
	/// the bridge as it was built, while a test run is on
	/// </summary>
	List<Constraint> builtConstraints;

	bool isTouching = false;
	Vector3 touchStart;

	void Awake()
	{
		Globals.engine = new Engine(Application.loadedLevelName);
		bridge = Globals.engine.bridge;
	}

	void Update()
	{
		UnderConstructionSpritesManager ucsm = Refs.UnderConstructionSpritesManager;
		if (!isUserInteractionEnabled || !isBuildingAndDestroyingAllowed || isButtonPressed)
		{
			isTouching = false;
			ucsm.Hide();
			return;
		}

		Vector3 touch = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
		touch.z = 0;
		if (Input.GetMouseButtonDown(0))
		{
			isTouching = true;
			touchStart = touch;
		}
		if (!isTouching)
		{
			return;
		}

		Constraint constraint = new Constraint(gameplayGUI.activeConstrainType, touchStart, touch);
		if (Input.GetMouseButton(0))
		{
			if (isBuildingModeActive)
			{
				ucsm.Show(constraint);
			}
			return;
		}

		isTouching = false;
		ucsm.Hide();
		if (isBuildingModeActive)
		{
			if (Vector3.Distance(touchStart, touch) >= minimalLength)
			{
				bridge.constraints.Add(constraint);
				history.Push(new KeyValuePair<Constraint, bool>(constraint, true));
			}
		}
		else
		{
			Constraint touched = bridge.constraints.FindLast(c => c.DistanceTo(touch) <= touchRadius);
			if (touched != null)
			{
				bridge.constraints.Remove(touched);
				history.Push(new KeyValuePair<Constraint, bool>(touched, false));
			}
		}
	}

	/// <summary>
	/// Takes back the last build or removal
	/// </summary>
	public void Undo()
	{
		if (history.Count == 0)
		{
			return;
		}
		KeyValuePair<Constraint, bool> last = history.Pop();
		if (last.Value)
		{
			bridge.constraints.Remove(last.Key);
		}
		else
		{
			bridge.constraints.Add(last.Key);
		}
	}

	public void RemoveAllConstraints()
	{
		bridge.constraints.Clear();
		history.Clear();
	}

	/// <summary>
	/// Stops (true) or frees (false) the camera's movement
	/// </summary>
	public void blockCamera(bool block)
	{
		Camera.mainCamera.GetComponent<CameraPosition>().isBlocked = block;
	}

	/// <summary>
	/// Puts the bridge under test
	/// </summary>
	public void StartSimulation()
	{
		builtConstraints = new List<Constraint>(bridge.constraints);
	}

	/// <summary>
	/// Back to editing, with the bridge as it was built
	/// </summary>
	public void StopSimulation()
	{
		bridge.constraints.Clear();
		bridge.constraints.AddRange(builtConstraints);
	}
}
