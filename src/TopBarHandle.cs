/*
 * Top bar showing diamonds, cups, level and an experience bar from DataManager's save data. Its
 * buttons open the IAP, currency exchange and career views. UpdateLevel also runs level-ups: it
 * grants rewards, tells the in-game managers and shows or queues the level-up view.
 */
using RalraLia.Analytics;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TopBarHandle : CachedMonoBehaviour
{
	[SerializeField]
	private Text LBL_DIAMOND;
	[SerializeField]
	private Text LBL_CUP;
	[SerializeField]
	private Text LBL_LEVEL;
	[SerializeField]
	private Image EXP_BAR;

	public void Setup()
	{
		UpdateDiamond();
		UpdateCup();
		ShowLevel();
	}

	public void UpdateDiamond()
	{
		// Scrambles digits into the new value over half a second.
		LBL_DIAMOND.DOText(DataManager.I.saveData.diamond.ToString(), 0.5f, false, ScrambleMode.Numerals);
	}

	public void UpdateCup()
	{
		LBL_CUP.DOText(DataManager.I.saveData.cup.ToString(), 0.5f, false, ScrambleMode.Numerals);
	}

	/// <summary>
	/// The bar fill is exp over the current level's requirement, so 30 of 120 tweens to 0.25 over
	/// 0.2 s.
	/// </summary>
	public void ShowLevel()
	{
		int level = DataManager.I.saveData.level;
		int exp = DataManager.I.saveData.exp;
		int exp_to_level = ConfigManager.fruitFieldConfig.GetLevelData(level).exp;
		LBL_LEVEL.text = level.ToString();
		float percent = exp / (float)exp_to_level;
		DOTween.To(() => EXP_BAR.fillAmount, x => EXP_BAR.fillAmount = x, percent, 0.2f);
	}

	/// <summary>
	/// Handles at most one level-up per call. For example, level 3 needing 100 with 130 exp becomes
	/// level 4 with 30 exp, and the bar shows 30 over level 4's requirement. At the last level
	/// GetLevelData returns null, so exp keeps rising and the fill target goes past 1.
	/// </summary>
	public void UpdateLevel()
	{
		int level = DataManager.I.saveData.level;
		int exp = DataManager.I.saveData.exp;
		int exp_to_level = ConfigManager.fruitFieldConfig.GetLevelData(level).exp;

		if (exp >= exp_to_level)
		{
			// Rewards and the next requirement come from the new level's entry.
			LevelData next_data = ConfigManager.fruitFieldConfig.GetLevelData(level + 1);
			if (next_data != null)
			{
				exp -= exp_to_level;
				level = level + 1;
				DataManager.I.LevelUp(exp);
				exp_to_level = next_data.exp;
				// Snaps the bar to empty so the tween below fills it from zero for the new level.
				EXP_BAR.fillAmount = 0;
				int num_reward = next_data.reward.Length;
				for (int i = 0; i < num_reward; i++)
				{
					if (next_data.reward[i].reward_type == REWARD_TYPE.GEM)
					{
						DataManager.I.AddDiamond(next_data.reward[i].number);
					}
					else if (next_data.reward[i].reward_type == REWARD_TYPE.COIN)
					{
						DataManager.I.AddMoney(next_data.reward[i].number);
					}
					else if (next_data.reward[i].reward_type == REWARD_TYPE.CUP)
					{
						DataManager.I.AddCup(next_data.reward[i].number);
					}
				}

				IngameManager.I.OnLevelUp(next_data);
				FruitFieldManager.I.OnLevelUp(next_data);

				// Outside the main view the level-up view is queued in ViewManager.needShowView
				// instead of interrupting the current view.
				if (ViewManager.I.currentViewIndex == ViewIndex.MainView)
				{
					ViewManager.SwitchView(ViewIndex.LevelUpView);
				}
				else
				{
					ViewManager.needShowView.Enqueue(ViewIndex.LevelUpView);
				}
			}
		}

		LBL_LEVEL.text = level.ToString();
		float percent = exp / (float)exp_to_level;
		DOTween.To(() => EXP_BAR.fillAmount, x => EXP_BAR.fillAmount = x, percent, 0.2f);
	}

	public void OnAddDiamond()
	{
		if (ViewManager.I.currentViewIndex != ViewIndex.IAPView)
		{
			ViewManager.SwitchView(ViewIndex.IAPView);
		}
	}

	public void OnAddCup()
	{
		if (ViewManager.I.currentViewIndex != ViewIndex.CurrencyExchangeView)
		{
			ViewManager.SwitchView(ViewIndex.CurrencyExchangeView);
		}
	}

	public void OnCareer()
	{
		ViewManager.SwitchView(ViewIndex.CareerView);
	}
}
