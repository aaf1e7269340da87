/*
 * Singleton that drives the main-screen HUD: a pulsing money label, money-per-second and
 * multiplier labels, the discounted fruit price, and the buy and boost buttons. DoInitalize fits
 * the camera to the screen, then fills every label from save data. Button events arrive through
 * EventHandle. FruitSlot multiplies each payout by increaseEarning, and saleOff is a percentage
 * taken off the fruit price.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class IngameManager : SingletonMono<IngameManager>
{
    public TopBarHandle TOPBAR;
    public BuyX2SpeedButton BTN_BUY_X2;
    public BuyFruitButton BTN_BUY_FRUIT;

    [SerializeField] private Text LBL_MONEY;
    [SerializeField] private Transform LBL_MONEY_TRANS;
    [SerializeField] private Text LBL_MONEY_PER_SECOND;
    [SerializeField] private Text LBL_INCREASE_EARNING;


    [SerializeField] private Transform BACKGROUND_IMG;


    private int fruitPrice;
    [HideInInspector] public float increaseEarning;
    [HideInInspector] public float saleOff;

    private float scaleSpeed;
    private float currentScale = 1f;

    /// <summary>
    /// ResizeScreen runs one frame after start, and TOPBAR.Setup one frame after that.
    /// UpdateFruitPrice runs before UpdateSaleOff, so UpdateSaleOff then recomputes the price with
    /// the discount applied.
    /// </summary>
    public IEnumerator DoInitalize()
    {
        yield return null;

        ResizeScreen();
        yield return null;

        TOPBAR.Setup();

        UpdateMoneyPerSecond();
        UpdateFruitPrice();
        UpdateMoney();

        CheckX2Time();
        UpdateInCreaseEarning();
        UpdateSaleOff();

        yield return null;
    }

    private void Update()
    {
        UpdateMoneyFX();
    }

    public void UpdateMoney()
    {
        LBL_MONEY.text = StringHelper.ConvertNumberMilion(DataManager.I.saveData.money);
        // Starts the label pulse that UpdateMoneyFX plays on each frame.
        scaleSpeed = 3f;

        CheckCanBuyFruit();
    }

    private void UpdateMoneyFX()
    {
        // Starting from scale 1, a speed of 3 reaches the 1.3 cap after 0.1 s, flips to -3, and
        // falls back to 1 in another 0.1 s, where it stays clamped. A call to UpdateMoney during
        // the fall starts rising again from the current scale.
        currentScale += scaleSpeed * Time.deltaTime;

        if (currentScale > 1.3f && scaleSpeed > 0f)
        {
            currentScale = 1.3f;
            scaleSpeed = -3f;
        }
        else if (currentScale < 1f)
        {
            currentScale = 1f;
        }

        LBL_MONEY_TRANS.localScale = new Vector3(currentScale, currentScale, currentScale);
    }


    public void UpdateFruitPrice()
    {
        ConfigFruitPriceRecord tmpPrice = ConfigManager.configFruitPrice.GetFruitByLv(1, DataManager.I.saveData.level);
        fruitPrice = tmpPrice.gold_price;

        
        // The cast truncates, so a price of 999 with 15 percent off becomes 849.15 and is stored
        // as 849.
        fruitPrice = (int) (fruitPrice * (1f - (saleOff / 100f)));


        BTN_BUY_FRUIT.SetFruitPrice(fruitPrice);
        CheckCanBuyFruit();
    }

    public void CheckCanBuyFruit()
    {
        if (DataManager.I.saveData.money >= fruitPrice)
        {
            BTN_BUY_FRUIT.SetFade(false);
        }
        else
        {
            BTN_BUY_FRUIT.SetFade(true);
        }
    }

    public void CheckX2Time()
    {
        System.TimeSpan diff = System.DateTime.Now - DataManager.I.saveData.x2StartTime;
        // Resumes the countdown if fewer than 150 seconds have passed since the saved start time.
        double timeleft = 150 - diff.TotalSeconds;

        if (timeleft > 0)
        {
            BTN_BUY_X2.ShowX2Time();
        }
    }

    public void UpdateMoneyPerSecond()
    {
        LBL_MONEY_PER_SECOND.text = string.Format("{0}/sec", DataManager.I.GetMoneyPerSecond());
    }

    public void UpdateInCreaseEarning()
    {
        increaseEarning = 1f;
        BoughtItem bItem = DataManager.I.GetBoughtItem(ITEM_TYPE.BLENDER);
        if (bItem != null)
        {
            ItemData iData = bItem.GetConfigData();
            if (iData != null)
            {
                // item_value is a percent bonus, so 50 gives 1.5, shown as "X 1.5". With no
                // blender item the label shows "X 1".
                increaseEarning = (1f + iData.item_value / 100f);
            }
        }

        LBL_INCREASE_EARNING.text = string.Format("X {0}", increaseEarning);
    }


    public void UpdateSaleOff()
    {
        saleOff = 0;
        BoughtItem bItem = DataManager.I.GetBoughtItem(ITEM_TYPE.DISCOUNT);
        if (bItem != null)
        {
            ItemData iData = bItem.GetConfigData();
            if (iData != null)
            {
                saleOff = iData.item_value;
            }
        }

        UpdateFruitPrice();
    }

    public void EventHandle(string eventName)
    {
        switch (eventName)
        {
            case "BUY_FRUIT":
                BuyFruit();
                break;
            case "BUY_SLOT":
                break;
            case "BUY_SPEED_X2":
                BuySpeedX2();
                break;
            case "OPEN_STORE":
                ViewManager.SwitchView(ViewIndex.ShopView);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Money is taken only when FruitFieldManager accepts a level-1 fruit. With too little money
    /// nothing happens, and with no free slot the no-slot notice is shown.
    /// </summary>
    void BuyFruit()
    {
        if (DataManager.I.saveData.money >= fruitPrice)
        {
            if (FruitFieldManager.I.BuyNewFruit(1))
            {
                DataManager.I.AddMoney(-fruitPrice);
                UpdateMoney();
            }
            else
            {
                GlobalUI.I.ShowNoSlot();
            }
        }
    }

    void BuySpeedX2()
    {
        EffectManager.I.SpawmX2FX();

        DataManager.I.ActiveSpeedX2();
        BTN_BUY_X2.ShowX2Time();
    }

    public void OnLevelUp(LevelData levelData)
    {
        UpdateFruitPrice();
    }

    void ResizeScreen()
    {
        Camera cam = Camera.main;
        float screenRatio = (float)Screen.width / Screen.height;

        float w = 13.34f;
        float h = 7.5f;

        float tmpW = w * screenRatio;
        float tmpH = h / screenRatio;

        // The design area is 13.34 by 7.5 units. At a width/height ratio of 0.5, tmpW is 6.67, so
        // orthographicSize becomes 15/2 = 7.5, the background scales by 15/13.34 ≈ 1.12, and the
        // top bar moves to y 7.0. At a ratio of 0.75, only the background scales, by 10.0/7.5 ≈
        // 1.33. Any tmpW between 7.3 and 7.5 changes nothing.
        if (tmpW < 7.3f)
        {
            cam.orthographicSize = tmpH / 2;

            float newScale = tmpH / w;
            BACKGROUND_IMG.localScale = new Vector3(newScale, newScale, 1f);

            float posY = tmpH / 2 - 0.5f;
            TOPBAR.transform_.position = new Vector3(0, posY, 0);
        }
        else if (tmpW > 7.5f)
        {
            float newScale = tmpW / h;
            BACKGROUND_IMG.localScale = new Vector3(newScale, newScale, 1);
        }
    }
}
