/*
 * Plays levels through host commands and checks the gameplay screen by what it prints: a "+" line
 * for each element shown and a "-" line for each one removed, with its label, tint or alpha. Some
 * tests also read GameplayGUI fields through Screen. The last test checks the signed save store.
 */
using UnityEngine;
using Xunit;

public class ScreenTests : Play
{
	[Fact]
	public void LevelOpensWithItsHud_PauseResumeGridAndHelp()
	{
		string opened = Do("level Level3");
		Assert.Contains("+ levelName \"LEVEL 3\"", opened);
		Assert.Contains("+ hintBS/ver1/label \"HINT 1/3\"", opened);
		Assert.Contains("+ costLabel \"0 / 290\"", opened);
		Assert.Contains("+ materialMenu/mat1BS/On", opened);
		Assert.Contains("+ materialMenu/mat2BS/Off tint 0.6 0.6 0.6", opened);
		Assert.Contains("+ materialMenu/mat3BS/Off tint 0.6 0.6 0.6", opened);

		Assert.Contains("+ pauseMenu/best hint/ver1/label \"1/3\"", Do("tap pauseBS"));
		Assert.Contains("- pauseMenu", Do("tap resumeBS"));
		Assert.Contains("+ myGridGO alpha 0", Do("tap gridBS"));
		// After the grid toggle, reloading the level still prints the grid at alpha 0.
		Assert.Contains("+ myGridGO alpha 0", Do("level Level3"));
		Assert.Contains("+ HelpTexts(Clone)/clearAllBS", Do("tap helpButton"));
		Assert.Contains("- HelpTexts(Clone)/clearAllBS", Do("tap helpButton"));
		// After help is closed and the game is paused and resumed, one tap opens help again.
		Do("tap helpButton", "tap pauseBS", "tap resumeBS");
		Assert.Contains("+ HelpTexts(Clone)/clearAllBS", Do("tap helpButton"));
	}

	[Fact]
	public void LockedMaterialOpensItsPopup_AvailableOneIsChosen()
	{
		Do("level Level3");
		Assert.Contains("+ matNovAv/label \"STEEL IS NOT\\nAVAILABLE YET\"", Do("tap mat2BS"));
		// The locked material's popup leaves Wood as the active material.
		Assert.Equal(ConstraintType.Wood, Screen.activeConstrainType);
		Assert.Contains("- matNovAv", Do("tap matNovAvCancel"));

		// On Level7 the steel cable is available, so tapping mat3BS switches to it.
		Do("level Level7");
		string chosen = Do("tap mat3BS");
		Assert.Contains("+ materialMenu/mat3BS/On", chosen);
		Assert.Contains("- materialMenu/mat1BS/On", chosen);
		Assert.Equal(ConstraintType.SteelCable, Screen.activeConstrainType);
	}

	[Fact]
	public void NewMaterialPulsesUntilConfirmed_OnlyOnce()
	{
		Assert.Contains("+ newMaterialPopup", Do("level Level7"));
		Transform cable = Screen.mat3BS.transform;
		float scale = cable.localScale.x;
		// The new material's button pulses, so its scale has changed after 0.3 seconds.
		Do("wait 0.3");
		Assert.NotEqual(scale, cable.localScale.x);

		Do("tap newMaterialOK", "wait 0.3");
		Assert.Equal(1, cable.localScale.x);
		// In the same save, the popup shows only once, so reloading Level7 does not bring it back.
		Assert.DoesNotContain("newMaterialPopup", Do("level Level7"));

		Assert.Contains("+ newWorldPopup", Do("level Level13"));
		Assert.Contains("- newWorldPopup", Do("tap newWorldOK"));
	}

	[Fact]
	public void TutorialHidesHintButton_AndGreysPauseHintEntry()
	{
		Assert.DoesNotContain("hintBS", Do("level Level1"));
		string paused = Do("tap pauseBS");
		Assert.Contains("+ pauseMenu/best hint untouchable", paused);
		Assert.Contains("+ pauseMenu/best hint/ver1/Sprite tint 0.6 0.6 0.6", paused);
		// The host prints this message for an element that is not on screen and does not send the
		// tap.
		Assert.Contains("hintBestTypePause is not on screen", Do("tap hintBestTypePause"));
	}

	[Fact]
	public void QualityPopupOpensOnCall_AndCancels()
	{
		Do("level Level3");
		Assert.Contains("+ qualitySetPopup", Do("send GameplayGUI showQualityPopup"));
		Assert.Contains("- qualitySetPopup", Do("tap qualityCancelButton"));
	}

	[Fact]
	public void SaveWithoutItsSignatureReadsAsDefault()
	{
		PlayerPrefsMD5.SetInt("gridState", 3);
		Assert.Equal(3, PlayerPrefsMD5.GetInt("gridState"));
		// The plain key is overwritten without its signature, so the signed read returns 0.
		PlayerPrefs.SetInt("gridState", 5);
		Assert.Equal(0, PlayerPrefsMD5.GetInt("gridState"));
	}
}
