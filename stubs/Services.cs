// Stand-ins for the ad, store, remote settings and analytics plugins: there is no network here.
// The remote and local parameters are the key=value lines of PluginSettings.txt beside this file
// (copied to the output); a run changes them by editing that file, a test by setting parameters.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class PluginManager
{
	public static Dictionary<string, string> parameters = ReadSettings();

	public static event Action RateThisAppFailEvent;
#pragma warning disable 67 // raised by a store page that is rated, which there is not here
	public static event Action RateThisAppSuccessEvent;
#pragma warning restore 67

	public static Dictionary<string, string> ReadSettings()
	{
		Dictionary<string, string> settings = new Dictionary<string, string>();
		foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "PluginSettings.txt")))
		{
			int split = line.IndexOf('=');
			if (split > 0)
			{
				settings[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim();
			}
		}
		return settings;
	}

	public static string GetRemoteParameter(string name)
	{
		string value;
		return parameters.TryGetValue(name, out value) ? value : "";
	}

	public static string GetLocalParameter(string name)
	{
		return GetRemoteParameter(name);
	}

	/// <summary>
	/// There is no store to show the app's page in, so the page closes unrated.
	/// </summary>
	public static void DisplayAppInStore(string appId)
	{
		Debug.Log("store: page of app " + appId + " closed unrated");
		if (RateThisAppFailEvent != null)
		{
			RateThisAppFailEvent();
		}
	}
}

public class PluginManagerFacade
{
	public static readonly PluginManagerFacade Instance = new PluginManagerFacade();

	public event Action VideoWatchedWithSuccessEvent;
	public event Action FailWhileWathchingVideoEvent;

	/// <summary>
	/// The "inReview" setting: 1 while the store reviews the build.
	/// </summary>
	public bool IsInReview()
	{
		return PluginManager.GetLocalParameter("inReview") == "1";
	}

	/// <summary>
	/// No video plays here: it counts as watched, unless the "noVideoAd" setting is 1.
	/// </summary>
	public void ShowVideoAd(string placement)
	{
		Debug.Log("ads: video " + placement);
		Action result = PluginManager.GetLocalParameter("noVideoAd") == "1" ? FailWhileWathchingVideoEvent : VideoWatchedWithSuccessEvent;
		if (result != null)
		{
			result();
		}
	}

	public void PerformOnGameplayStartedOperations()
	{
		Debug.Log("ads: gameplay started");
	}

	public void PerformOnSuccessOrFailMenuHideOpertaions(bool restart)
	{
		Debug.Log("ads: menu hidden, restart " + restart);
	}
}

/// <summary>
/// No store here: every purchase is answered unpaid. Only a test's own call of CompletePurchase
/// makes one succeed.
/// </summary>
public class IAPManager
{
	public static readonly IAPManager Instance = new IAPManager();

	public event Action<string, string> PurchaseSuccessful;

	public void PurchaseProduct(string productId, Action<bool> callback)
	{
		Debug.Log("store: " + productId + " not paid");
		if (callback != null)
		{
			callback(false);
		}
	}

	public void CompletePurchase(string productId)
	{
		if (PurchaseSuccessful != null)
		{
			PurchaseSuccessful(productId, "test");
		}
	}
}

public class AnaliticsHelper
{
	public static readonly AnaliticsHelper Instance = new AnaliticsHelper();

	public void ReportHintObtained(int level, string mode, string hintType, string currency, string from, int hintNumber)
	{
		Debug.Log("analytics: hint obtained, level " + level + ", " + mode + ", " + hintType + ", currency '" + currency + "', from " + from + ", hint " + hintNumber);
	}
}
