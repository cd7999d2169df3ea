/*
 * Walks Level3's and Level4's hint menus through Do and checks the returned text, the coins and
 * Bridge cost. IAPManager's PurchaseProduct always answers unpaid, so coins and the Deluxe pack
 * arrive only through CompletePurchase. Settings such as noVideoAd are written straight into
 * PluginManager.parameters.
 */
using UnityEngine;
using System;
using System.Reflection;
using Xunit;

public class HintTests : Play
{
	/// <summary>
	/// Level3's first hint, got with the free video and built: part 1, four wood beams of 1.8 m.
	/// </summary>
	string BuildFirstHint()
	{
		Do("level Level3", "tap hintBS", "tap hintFree2", "wait 1");
		return Do("tap hintBuildBS");
	}

	[Fact]
	public void FirstHintMenuAsksForCoins_StoreAnswersUnpaid_VideoBuildsPartOne()
	{
		Do("level Level3");
		Assert.Contains("+ hintMenu2/hintCoins2 \"0\"", Do("tap hintBS"));
		// With no coins and every purchase answered unpaid, none of these taps reaches the hint
		// type menu.
		string unpaid = Do("tap hintUse2", "tap hintGet252", "tap hintAll2", "wait 1");
		Assert.Contains("store: INAPP_25Coins not paid", unpaid);
		Assert.Contains("store: INAPP_DeluxePack not paid", unpaid);
		Assert.DoesNotContain("hintType2Menu", unpaid);
		Assert.Equal(0, CoinsManager.Instance.NumberOfCoins);

		Assert.Contains("+ hintType2Menu/hintBuildBS", Do("tap hintFree2", "wait 1"));
		string built = Do("tap hintBuildBS");
		// Four wood beams of 1.8 m make 7.2 m, which at 10 per metre gives 72 of the 290 budget.
		Assert.Contains("~ costLabel \"72 / 290\"", built);
		Assert.Contains("analytics: hint obtained, level 3, normal, _best", built);
	}

	[Fact]
	public void OldHintRebuildsPart_GhostShowsNextPartUnsaved()
	{
		BuildFirstHint();
		Assert.Contains("+ hintMenu/oldHint", Do("tap hintBS"));
		// Rebuilding part 1 lays its 72 again: 72 + 72 = 144.
		Assert.Contains("+ costLabel \"144 / 290\"", Do("tap oldHint", "tap hintBuildBS"));

		string ghost = Do("tap hintBS", "tap hintFree", "wait 1", "tap hintGhostBS");
		Assert.Contains("+ ghost Wood -2.7 -0.5 -1.8 -2", ghost);
		Assert.Contains("\"HINT 3/3\"", ghost);
		// The ghost adds nothing to the cost, and after a reload the label is back at HINT 2/3.
		Assert.Equal(144, Bridge.cost);
		Assert.Contains("+ ghost Wood -2.7 -0.5 -1.8 -2", Do("tap runTestBS", "tap runTestBS"));
		Assert.Contains("- ghost Wood -2.7 -0.5 -1.8 -2", Do("tap hintBS"));

		Assert.Contains("+ hintBS/ver1/label \"HINT 2/3\"", Do("level Level3"));
		Assert.Contains("+ hintType2Menu", Do("tap hintBS"));
	}

	[Fact]
	public void AfterAllPartsTheExtremeSolutionIsNext()
	{
		BuildFirstHint();
		for (int part = 2; part <= 3; part++)
		{
			Do("tap hintBS", "tap hintFree", "wait 1", "tap hintBuildBS");
		}
		Assert.Contains("+ hintMenu/Icon_v2", Do("tap hintBS"));
		int cost = Bridge.cost;
		string extreme = Do("tap hintFree", "wait 1", "tap hintBuildBS");
		Assert.Contains("+ hintBS/ver2", extreme);
		Assert.Contains("_extreme", extreme);
		// The extreme solution's beams add 164 to whatever the three parts cost.
		Assert.Equal(cost + 164, Bridge.cost);
	}

	[Fact]
	public void BoughtCoinsPayForHint_DeluxePackUnlocksOnlyTheHintItWasBoughtFor()
	{
		Do("level Level3", "tap hintBS", "tap hintAll2", "level Level4");
		IAPManager.Instance.CompletePurchase("INAPP_DeluxePack");
		// The pack bought from Level3's menu does not unlock Level4's hint, which still opens
		// hintMenu2.
		Assert.Contains("+ hintMenu2", Do("wait 1", "tap hintBS"));

		IAPManager.Instance.CompletePurchase("INAPP_25Coins");
		Assert.Equal("25", Screen.hintCoins2.text);
		Delegate coinsChanged = (Delegate)typeof(CoinsManager).GetField("NumberOfCoinsChanged", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(CoinsManager.Instance);
		// The private NumberOfCoinsChanged event holds exactly one handler, so opening the menus
		// has not stacked subscriptions. Using a hint then takes one coin, from 25 to 24.
		Assert.Single(coinsChanged.GetInvocationList());
		Assert.Contains("+ hintType2Menu", Do("tap hintUse2"));
		Assert.Equal(24, CoinsManager.Instance.NumberOfCoins);

		Do("tap hintBuildBS", "tap hintBS", "tap hintAll");
		IAPManager.Instance.CompletePurchase("INAPP_DeluxePack");
		// Completing the Deluxe purchase started from hintAll opens the hint type menu within a
		// second.
		Assert.Contains("+ hintType2Menu", Do("wait 1"));
	}

	[Fact]
	public void HintFromPauseReturnsToPause_InfoToo()
	{
		Do("level Level3", "tap pauseBS");
		string menu = Do("tap hintBestTypePause");
		Assert.Contains("+ hintMenu2", menu);
		Assert.Contains("- pauseMenu", menu);
		Assert.Contains("+ pauseMenu/resumeBS", Do("tap hintCancel2"));
		Assert.Contains("+ hintInfoMenu", Do("tap hintInfoPauseBS"));
		Assert.Contains("+ pauseMenu/resumeBS", Do("tap hintInfoCancelBS"));
	}

	[Fact]
	public void NoVideoShowsErrorPopup_CancelReopensHintMenu()
	{
		// With noVideoAd at 1, ShowVideoAd raises FailWhileWathchingVideoEvent instead of the
		// watched event.
		PluginManager.parameters["noVideoAd"] = "1";
		Do("level Level3", "tap hintBS");
		Assert.Contains("+ videoErrorPopup", Do("tap hintFree2", "wait 1"));
		Assert.Contains("+ hintMenu2/hintFree2", Do("tap videoErrorCancel"));
	}

	[Fact]
	public void ReviewHidesFreeVideoHint()
	{
		PluginManager.parameters["inReview"] = "1";
		Do("level Level3");
		Assert.DoesNotContain("hintFree2", Do("tap hintBS"));
	}
}
