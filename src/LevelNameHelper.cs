using System.Collections.Generic;

/// <summary>
/// The levels: scene names in level order, what each level offers and its budget.
/// </summary>
public static class LevelNameHelper
{
	public class Level
	{
		public bool steelAvailable;
		public bool cablesAvailable;
		/// <summary>
		/// the bridge's maximal total cost for three stars
		/// </summary>
		public int budget;
	}

	/// <summary>
	/// Scene names in level order: level n is levelBinding[n - 1]
	/// </summary>
	public static List<string> levelBinding = new List<string>();

	public static Dictionary<string, Level> levels = new Dictionary<string, Level>();

	static readonly int[] budgets = { 280, 290, 290, 310, 320, 330, 380, 390, 400, 480, 480, 500, 520, 530, 740, 760, 770, 800, 820, 830 };

	static LevelNameHelper()
	{
		// Levels 7 and 15 introduce cables and steel.
		for (int number = 1; number <= budgets.Length; number++)
		{
			levelBinding.Add("Level" + number);
			levels.Add("Level" + number, new Level { cablesAvailable = number >= 7, steelAvailable = number >= 15, budget = budgets[number - 1] });
		}
	}

	/// <summary>
	/// The level's number, 0 for a scene that is not a level
	/// </summary>
	public static int GetLevelNumber(string sceneName)
	{
		return levelBinding.IndexOf(sceneName) + 1;
	}

	/// <summary>
	/// The number of parts of the level's best solution in the hint data
	/// </summary>
	public static int HintAmountAvailableForLevel(int levelNumber)
	{
		return HintHelper.LoadParts(levelBinding[levelNumber - 1] + HintHelper.BEST_SOLUTION_SUFIX).Count;
	}
}
