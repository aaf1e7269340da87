/*
 * Lets the player trade money for cups in whole units priced at EXCHANGE_PRICE each. The chosen
 * count starts at 1 on Setup and is changed by ChangeNum, OnMax and OnMin, each of which calls
 * ShowUI to redraw the count, the total cost and the exchange button's enabled state. While the
 * view is shown it listens to DataManager.OnChangeCoin so the button follows money changes,
 * subscribing in WalkedIn and unsubscribing in PreWalkOut. OnExchange spends the money, adds cups
 * and returns to the main view, and WalkedOut then refreshes the top bar's cup and money displays.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrencyExchangeView : View
{
    [SerializeField]
    private Animator animCtr;
    [SerializeField]
    private Text EXCHANGE_NUM;
    [SerializeField]
    private Text EXCHANGE_COST;
    [SerializeField]
    private CanvasGroup BTN_EXCHANGE_GROUP;
    [SerializeField]
    private Button BTN_EXCHANGE;

    /// <summary>
    /// Number of cups to buy; every method that sets it keeps it at 1 or more.
    /// </summary>
    private int enchange_num;
    private int EXCHANGE_PRICE = 10000;

    public override void Setup(ViewParams viewParams)
    {
        enchange_num = 1;
        ShowUI();
    }

    public override void WalkedIn()
    {
        DataManager.OnChangeCoin += OnChangeCoin;
        int statePop = Animator.StringToHash("currency_exchange_show");
        animCtr.Play(statePop);
    }

    public override bool PreWalkOut()
    {
        DataManager.OnChangeCoin -= OnChangeCoin;
        return base.PreWalkOut();
    }

    /// <summary>
    /// Re-checks only affordability when money changes; the count and cost labels keep what ShowUI
    /// last wrote.
    /// </summary>
    void OnChangeCoin()
    {
        int totalCost = EXCHANGE_PRICE * enchange_num;
        if (totalCost > DataManager.I.saveData.money)
        {
            BTN_EXCHANGE_GROUP.alpha = 0.4f;
            BTN_EXCHANGE.interactable = false;
        }
        else
        {
            BTN_EXCHANGE_GROUP.alpha = 1;
            BTN_EXCHANGE.interactable = true;
        }
    }

    void ShowUI()
    {
        EXCHANGE_NUM.text = enchange_num.ToString();

        int totalCost = EXCHANGE_PRICE * enchange_num;
        EXCHANGE_COST.text = StringHelper.ConvertNumberMilion(totalCost);

        if (totalCost > DataManager.I.saveData.money)
        {
            BTN_EXCHANGE_GROUP.alpha = 0.4f;
            BTN_EXCHANGE.interactable = false;
        }
        else
        {
            BTN_EXCHANGE_GROUP.alpha = 1;
            BTN_EXCHANGE.interactable = true;
        }
    }

    public void ChangeNum(int num)
    {
        enchange_num += num;
        if(enchange_num < 1)
        {
            enchange_num = 1;
        }
        ShowUI();
    }

    public void OnMax()
    {
        // Largest affordable count by integer division, e.g. 35000 money gives 3; with under 10000
        // money it falls back to 1 and ShowUI disables the button.
        enchange_num = DataManager.I.saveData.money / EXCHANGE_PRICE;
        if(enchange_num == 0)
        {
            enchange_num = 1;
        }
        ShowUI();
    }

    public void OnMin()
    {
        enchange_num = 1;
        ShowUI();
    }

    public void OnExchange()
    {
        int totalCost = EXCHANGE_PRICE * enchange_num;
        // The cost is checked again at click time, and the view returns to the main view whether
        // or not the exchange happened.
        if (totalCost <= DataManager.I.saveData.money)
        {
            DataManager.I.AddMoney(-totalCost);
            DataManager.I.AddCup(enchange_num);
        }
        ViewManager.SwitchView(ViewIndex.MainView);
    }

    public void OnClose()
    {
        ViewManager.SwitchView(ViewIndex.MainView);
    }

    public override void WalkedOut()
    {
        base.WalkedOut();
        IngameManager.I.TOPBAR.UpdateCup();
        IngameManager.I.UpdateMoney();
    }
}
