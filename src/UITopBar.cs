/*
 * Shows the saved gem, cup and money totals and opens the purchase or exchange screen from the
 * bar's buttons. RefreshData sets all three labels at once, while UpdateCoin animates only the
 * money label.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UITopBar : MonoBehaviour
{
    [SerializeField] Text LBL_COIN;
    [SerializeField] Text LBL_CUP;
    [SerializeField] Text LBL_GEM;
    public void RefreshData()
    {
        LBL_GEM.text = DataManager.I.saveData.diamond.ToString();
        LBL_CUP.text = DataManager.I.saveData.cup.ToString();
        LBL_COIN.text = StringHelper.ConvertNumberMilion(DataManager.I.saveData.money);
    }

    public void UpdateCoin()
    {
        string toValue = StringHelper.ConvertNumberMilion(DataManager.I.saveData.money);
        // Tweens the label to the formatted amount over 0.35 s, scrambling digits on the way.
        LBL_COIN.DOText(toValue,0.35f,false,ScrambleMode.Numerals,null);                
    }
    
    #region UI_CALLBACK
    public void OnAddGem()
    {
        // Skips the switch when that view is already current, as OnAddCup does too.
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
    #endregion
}
