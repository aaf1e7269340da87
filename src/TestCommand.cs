/*
 * Registers debug-console commands that reset save data or add currency and experience. Each
 * command calls DataManager first, then refreshes the matching on-screen display.
 */
using IngameDebugConsole;
using UnityEngine.SceneManagement;
using UnityEngine;

public class TestCommand : MonoBehaviour {

	/// <summary>
	/// Test command
	/// </summary>
	[ConsoleMethod("reset_game", "Reset Game Data")]
	public static void ResetGame()
	{
		DataManager.I.ResetData();
		// Reloads the main scene so play starts again from the reset data.
		SceneManager.LoadScene(SceneIndex.MainScene);
	}
	[ConsoleMethod("add_coin", "Add coin")]
	public static void AddCoin(int coin)
	{
		DataManager.I.AddMoney(coin);
		IngameManager.I.UpdateMoney();
	}
	
	[ConsoleMethod("add_cup", "Add cup")]
	public static void AddCup(int cup)
	{
		DataManager.I.AddCup(cup);
		IngameManager.I.TOPBAR.UpdateCup();
	}
	[ConsoleMethod("add_gem", "Add Gem")]
	public static void AddGem(int gem)
	{
		DataManager.I.AddDiamond(gem);
		IngameManager.I.TOPBAR.UpdateDiamond();
	}

	[ConsoleMethod("add_exp", "Add Exp")]
	public static void AddExp(int exp)
	{
		DataManager.I.AddExp(exp);
		IngameManager.I.TOPBAR.UpdateLevel();
	}
}
