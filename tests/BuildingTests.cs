/*
 * Checks Level7's building screen by feeding Do taps, drags and waits, then reading the text it
 * returns and the static Bridge. Drags build beams whose cost costLabel shows against the 380
 * budget. The wait 0.5 steps let the half-second build block after a button tap run out.
 */
using UnityEngine;
using Xunit;

public class BuildingTests : Play
{
	/// <summary>
	/// Level7 with its new material popup closed; a drag of 400 pixels is 8 metres.
	/// </summary>
	void OpenLevel7()
	{
		Do("level Level7", "tap newMaterialOK");
	}

	[Fact]
	public void DragBuildsActiveMaterial_CountedWhileUnderConstruction()
	{
		OpenLevel7();
		string wood = Do("drag 312 300 712 300");
		Assert.Contains("~ costLabel \"40 / 380\"", wood);
		// Only the output before the last "- engineUserInteraction" entry is kept. Its final line
		// is 80, which is 8 m of wood at 10 per metre; the earlier 40 was the beam half dragged.
		Assert.EndsWith("~ costLabel \"80 / 380\"", wood.Substring(0, wood.LastIndexOf("- engineUserInteraction")).TrimEnd());
		Assert.Equal(ConstraintType.Wood, Bridge.constraints[0].type);

		Do("tap mat3BS");
		// Steel cable's 8 m lifts the cost from 80 to 200, so it costs 15 per metre.
		Assert.Contains("~ costLabel \"200 / 380\"", Do("drag 312 400 712 400"));
		Assert.Equal(ConstraintType.SteelCable, Bridge.constraints[1].type);
	}

	[Fact]
	public void DestroyModeTapRemovesConstraint_UndoBringsItBack()
	{
		OpenLevel7();
		Do("drag 312 300 712 300", "drag 312 400 712 400");
		Assert.Contains("+ modeBS/DestroMode", Do("tap modeBS", "wait 0.5"));
		// A zero-length drag at the first beam's midpoint, (312 + 712) / 2 = 512, removes that
		// beam.
		Assert.Contains("~ costLabel \"80 / 380\"", Do("drag 512 300 512 300"));
		Assert.Equal(0.32f, Bridge.constraints[0].start.y, 3);
		Assert.Contains("~ costLabel \"160 / 380\"", Do("tap undoBS"));
		Assert.Equal(2, Bridge.constraints.Count);
	}

	[Fact]
	public void ButtonTouchBlocksBuildingForHalfASecond()
	{
		OpenLevel7();
		Do("tap gridBS", "drag 312 300 712 300");
		Assert.Empty(Bridge.constraints);
		Do("wait 0.5", "drag 312 300 712 300");
		Assert.Single(Bridge.constraints);
	}

	[Fact]
	public void CostLabelTurnsRedOverBudget_WhiteAgainUnder()
	{
		OpenLevel7();
		Do("drag 12 300 1012 300");
		// Two 20 m wood beams cost 200 + 200 = 400, which is over 380, so the label is tinted red;
		// after undo no tint follows the label.
		Assert.Contains("~ costLabel \"400 / 380\" tint 1 0 0", Do("drag 12 100 1012 100"));
		Assert.Contains("~ costLabel \"200 / 380\"\n", Do("tap undoBS").Replace("\r", ""));
	}

	[Fact]
	public void ClearAllAsksFirst_CancelKeepsYesEmpties()
	{
		OpenLevel7();
		Do("drag 312 300 712 300");
		string asked = Do("tap clearAllBS");
		Assert.Contains("+ clearMenu/clearYes", asked);
		Assert.Contains("- costLabel", asked);
		Assert.Contains("+ costLabel \"80 / 380\"", Do("tap clearCancel"));
		Assert.Contains("+ costLabel \"0 / 380\"", Do("tap clearAllBS", "tap clearYes"));
	}

	[Fact]
	public void TestRunMovesCameraNotBridge_StressToggles_BackToEditKeepsBridge()
	{
		OpenLevel7();
		Do("drag 312 300 712 300");
		string run = Do("tap runTestBS");
		Assert.Contains("- undoBS", run);
		Assert.Contains("+ stressBS/StressOff", run);
		Assert.Contains("+ runTestBS/BackToEdit", run);

		// In a test run a drag pans the camera instead: 100 pixels leftwards move it 2 m right,
		// the same 50 pixels per metre as building.
		Assert.Contains("~ Main Camera at (2, 0, -10)", Do("drag 512 384 412 384"));
		Assert.Single(Bridge.constraints);
		Assert.Contains("+ stressBS/StressOn", Do("tap stressBS"));
		Assert.False(Bridge.isStressEnabled);

		Assert.Contains("+ undoBS", Do("tap runTestBS"));
		Assert.Equal(80, Bridge.cost);
	}

	[Fact]
	public void BackToMenuSavesBridge_LevelOpensWithIt()
	{
		OpenLevel7();
		Do("drag 312 300 712 300", "tap mat3BS", "drag 312 400 712 400");
		Assert.Contains("scene menu", Do("tap pauseBS", "tap backToMenuBS"));
		Assert.Contains("+ costLabel \"200 / 380\"", Do("level Level7"));
		Assert.Equal(ConstraintType.SteelCable, Bridge.constraints[1].type);
	}
}
