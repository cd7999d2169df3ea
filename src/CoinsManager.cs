using System;

/// <summary>
/// The player's coins, saved in PlayerPrefsMD5. A bought coin pack adds 25.
/// </summary>
public class CoinsManager
{
	public static readonly CoinsManager Instance = new CoinsManager();

	public event Action<int> NumberOfCoinsChanged;

	CoinsManager()
	{
		IAPManager.Instance.PurchaseSuccessful += (productId, receipt) =>
		{
			if (productId == "INAPP_25Coins")
			{
				SetNumberOfCoins(NumberOfCoins + 25);
			}
		};
	}

	public int NumberOfCoins
	{
		get { return PlayerPrefsMD5.GetInt("coins"); }
	}

	/// <summary>
	/// Takes the coins and returns true, or returns false when there are fewer
	/// </summary>
	public bool ConsumeNumberOfCoins(int amount)
	{
		if (NumberOfCoins < amount)
		{
			return false;
		}
		SetNumberOfCoins(NumberOfCoins - amount);
		return true;
	}

	void SetNumberOfCoins(int coins)
	{
		PlayerPrefsMD5.SetInt("coins", coins);
		if (NumberOfCoinsChanged != null)
		{
			NumberOfCoinsChanged(coins);
		}
	}
}
