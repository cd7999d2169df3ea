/*
 * Checks, through the printed add and remove lines, how the pause menu's rate button follows the
 * hint-amount and inReview settings, including after a rating.
 */
using Xunit;

public class RateTests : Play
{
	[Fact]
	public void RatingFromPauseRebuildsPauseMenu()
	{
		Do("level Level3", "tap pauseBS");
		// This is set after the menu is open, so the label with 2 hints can only come from the
		// rebuild that rating causes.
		PluginManager.parameters["rateMe_hint_hintAmount"] = "2";
		string rated = Do("tap rateButton_v1");
		Assert.Contains("store: page of app 000000000 closed unrated", rated);
		Assert.Contains("+ pauseMenu/rateButton_v2/Label \"RATE ME - GET 2 FREE HINTS\"", rated);
		Assert.Contains("- pauseMenu/rateButton_v1", rated);
	}

	[Fact]
	public void PauseRateButtonFollowsSettings()
	{
		PluginManager.parameters["rateMe_hint_hintAmount"] = "1";
		Assert.Contains("+ pauseMenu/rateButton_v2/Label \"RATE ME - GET 1 FREE HINT\"", Do("level Level3", "tap pauseBS"));
		PluginManager.parameters["inReview"] = "1";
		Do("tap resumeBS");
		Assert.DoesNotContain("rateButton", Do("tap pauseBS"));
	}
}
