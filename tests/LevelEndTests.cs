/*
 * Finishes or fails Level3 by sending OnTriggerEnter to the Finish or FailCollider object during a
 * test run. It then checks the end screen, the stars and what the pause menu's restart and quit
 * do.
 */
using UnityEngine;
using Xunit;

public class LevelEndTests : Play
{
	[Fact]
	public void FinishWithinBudgetGivesThreeStars_HintButtonTurns()
	{
		Do("level Level3", "drag 312 300 712 300", "tap runTestBS");
		string end = Do("send Finish OnTriggerEnter");
		Assert.Contains("+ EndScreen(Clone)/Star3", end);
		// One beam fits the 290 budget, so three stars come without the ThreeStarsSolution offer.
		Assert.DoesNotContain("ThreeStarsSolution", end);
		Assert.Contains("+ hintBS/ver2", Do("level Level3"));
	}

	[Fact]
	public void FinishOverBudgetOffersSolution_CancelShowsStars_YesRestartsIntoHint()
	{
		Do("level Level3", "drag 12 300 1012 300", "drag 12 200 1012 200", "tap runTestBS");
		Assert.Contains("+ ThreeStarsSolution/ThreeStarsSolutionYes", Do("send Finish OnTriggerEnter"));
		string stars = Do("tap ThreeStarsSolutionCancel");
		Assert.Contains("+ EndScreen(Clone)/Star2", stars);
		Assert.DoesNotContain("Star3", stars);

		Do("tap runTestBS", "wait 0.5", "drag 12 100 1012 100", "tap runTestBS", "send Finish OnTriggerEnter");
		// A third full-width beam drops the finish to one star.
		Assert.Equal(1, GameObject.Find("Finish").GetComponent<ProgressController>().starNumber);
		string restarted = Do("tap ThreeStarsSolutionYes");
		Assert.Contains("- EndScreen(Clone)", restarted);
		Assert.Contains("+ hintMenu2", restarted);
		Assert.Equal(0, Bridge.cost);
		Assert.False(Screen.isSimulation);
		// The level's saved stars stay at 2 from the earlier finish, not the 1 just scored.
		Assert.Equal(2, ProgressController.GetStarsNumberForLevel(3, GameMode.NormalMode));
	}

	[Fact]
	public void FallingShowsFailedPopupOnce()
	{
		Do("level Level3", "tap runTestBS");
		Assert.Contains("+ EndScreen(Clone)/Failed", Do("send FailCollider OnTriggerEnter"));
		// A second fall adds no end screen.
		Assert.DoesNotContain("EndScreen", Do("send FailCollider OnTriggerEnter"));
	}

	[Fact]
	public void PauseRestartsLevel_OrQuitsToLevels()
	{
		Do("level Level3", "drag 312 300 712 300");
		Assert.Contains("scene Level3", Do("tap pauseBS", "tap restartLevel"));
		// Restart reloads the level with an empty bridge.
		Assert.Equal(0, Bridge.cost);
		Assert.Contains("menu scene: quitToLevels True, playedLevel 2", Do("tap pauseBS", "tap backToLevels"));
	}
}
