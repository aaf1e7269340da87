/*
 * Shows the offline amount, formatted by StringHelper, and keeps it for crediting. OnClose adds
 * the stored money to the save and then hides the dialog.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class OfflineEarningsDialog : BaseDialog
{
	[SerializeField]
	private Text LBL_MONEY;

	private int money;

	public override void Setup(DialogParams dialogParams)
	{
		OfflineDialogParam p = dialogParams as OfflineDialogParam;
		LBL_MONEY.text = string.Format("+{0}", StringHelper.ConvertNumberMilion(p.money));
		money = p.money;
	}

	public void OnGetX2()
	{
		DialogManager.Hide();
	}

	public void OnGetX3()
	{
		DialogManager.Hide();
	}

	public void OnClose()
	{
		DataManager.I.AddMoney(money);
		DialogManager.Hide();
	}
}
