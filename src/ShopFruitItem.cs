/*
 * Drives one fruit entry in the shop. SetupData stores the fruit's name and level, then CheckLock
 * decides whether to hide the fruit, and ShowPrice picks which buy button to show from the price
 * record for that fruit level at the player's current level. ReloadData repeats both steps, while
 * CheckPrice re-evaluates only the sale badge and affordability for gold-priced fruit, using the
 * stored record. OnGoldBuy and OnDiamondBuy ask FruitFieldManager to place the fruit and charge
 * the player only if that succeeds.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopFruitItem : MonoBehaviour {
    [SerializeField]
    private Text LBL_FRUIT_NAME;

    [SerializeField]
    private Image IMG_FRUIT_ICON;

    [SerializeField]
    private Button BTN_GOLD_BUY;
    [SerializeField]
    private CanvasGroup BTN_GOLD_GROUP;
    [SerializeField]
    private Text LBL_GOLD_PRICE;

    [SerializeField]
    private GameObject BTN_DIAMOND_BUY;
    [SerializeField]
    private Text LBL_DIAMOND_PRICE;

    [SerializeField]
    private GameObject BTN_LOCK_BUY;

    [SerializeField]
    private Image IMG_SPD_FILL;
    [SerializeField]
    private Image IMG_EARNINGS_FILL;

    [SerializeField]
    private GameObject OBJ_SALE;
    [SerializeField]
    private Text LBL_SALE;

    /// <summary>
    /// Set by ShowPrice and reused by CheckPrice and both buy handlers, so ShowPrice must have run
    /// for an unhidden entry before they are used.
    /// </summary>
    private ConfigFruitPriceRecord priceData;
    private string fruitName;
    private int fruit_lv;
    /// <summary>
    /// True when the entry is shown hidden; ShowPrice and CheckPrice return early in that case.
    /// </summary>
    private bool isLock;

    public void SetupData(FruitData fruitData, Sprite fruitSpr)
    {
        fruitName = fruitData.fruit_name;
        fruit_lv = fruitData.fruit_lv;

        LBL_FRUIT_NAME.text = fruitName;
        IMG_FRUIT_ICON.sprite = fruitSpr;

        CheckLock();

        ShowPrice();
    }

    private void CheckLock()
    {
        // The entry is shown hidden whenever DataManager.IsUnlockFruit returns true for this fruit
        // level.
        isLock = DataManager.I.IsUnlockFruit(fruit_lv);
        if (isLock)
        {
            IMG_FRUIT_ICON.color = Color.black;
            LBL_FRUIT_NAME.text = "??????";
            BTN_LOCK_BUY.SetActive(true);
            BTN_DIAMOND_BUY.SetActive(false);
            BTN_GOLD_BUY.gameObject.SetActive(false);
            OBJ_SALE.SetActive(false);
            IMG_SPD_FILL.fillAmount = 0;
            IMG_EARNINGS_FILL.fillAmount = 0;
        }
        else
        {
            IMG_FRUIT_ICON.color = Color.white;
            // The real name is restored here because a reload can turn a hidden entry visible
            // again.
            LBL_FRUIT_NAME.text = fruitName;
        }
    }

    private void ShowPrice()
    {
        if (isLock)
        {
            return;
        }
        // The record depends on the player's level as well, so ReloadData picks up level changes.
        priceData = ConfigManager.configFruitPrice.GetFruitByLv(fruit_lv, DataManager.I.saveData.level);
        // Both prices zero means the fruit cannot be bought now, shown with the lock button.
        if (priceData.gold_price == 0 && priceData.diamond_price == 0)
        {
            BTN_LOCK_BUY.SetActive(true);
            BTN_DIAMOND_BUY.SetActive(false);
            BTN_GOLD_BUY.gameObject.SetActive(false);
            OBJ_SALE.SetActive(false);
        }
        else if (priceData.diamond_price > 0)
        {
            // Diamond pricing wins when both prices are set, and no discount applies to it.
            LBL_DIAMOND_PRICE.text = priceData.diamond_price.ToString();
            BTN_LOCK_BUY.SetActive(false);
            BTN_DIAMOND_BUY.SetActive(true);
            BTN_GOLD_BUY.gameObject.SetActive(false);
            OBJ_SALE.SetActive(false);
            if (priceData.diamond_price <= DataManager.I.saveData.diamond)
            {
                BTN_DIAMOND_BUY.GetComponent<CanvasGroup>().alpha = 1;
                BTN_DIAMOND_BUY.GetComponent<Button>().interactable = true;
            }
            else
            {
                BTN_DIAMOND_BUY.GetComponent<CanvasGroup>().alpha = 0.4f;
                BTN_DIAMOND_BUY.GetComponent<Button>().interactable = false;
            }
        }
        else if (priceData.gold_price > 0)
        {
            if (IngameManager.I.saleOff > 0)
            {
                OBJ_SALE.SetActive(true);
                LBL_SALE.text = IngameManager.I.saleOff + "%";
            }
            else
            {
                OBJ_SALE.SetActive(false);
            }
            // saleOff is a percentage: a gold price of 1000 with 25 off gives 1000 * 0.75 = 750,
            // and any fraction is truncated by the int cast.
            int totalCost = (int)(priceData.gold_price * (1 - IngameManager.I.saleOff / 100f));
            LBL_GOLD_PRICE.text = totalCost.ToString();
            BTN_LOCK_BUY.SetActive(false);
            BTN_DIAMOND_BUY.SetActive(false);
            BTN_GOLD_BUY.gameObject.SetActive(true);
            if (totalCost <= DataManager.I.saveData.money)
            {
                BTN_GOLD_GROUP.alpha = 1;
                BTN_GOLD_BUY.interactable = true;
            }
            else
            {
                BTN_GOLD_GROUP.alpha = 0.4f;
                BTN_GOLD_BUY.interactable = false;
            }
        }
    }

    public void ReloadData()
    {
        CheckLock();
        ShowPrice();
    }

    public void CheckPrice()
    {
        if (isLock)
        {
            return;
        }
        // Only gold-only fruit is refreshed here; the price label keeps the text ShowPrice gave
        // it.
        if (priceData.gold_price > 0 && priceData.diamond_price == 0)
        {
            if (IngameManager.I.saleOff > 0)
            {
                OBJ_SALE.SetActive(true);
                LBL_SALE.text = IngameManager.I.saleOff + "%";
            }
            else
            {
                OBJ_SALE.SetActive(false);
            }
            int totalCost = (int)(priceData.gold_price * (1 - IngameManager.I.saleOff / 100f));
            if (totalCost <= DataManager.I.saveData.money)
            {
                BTN_GOLD_GROUP.alpha = 1;
                BTN_GOLD_BUY.interactable = true;
            }
            else
            {
                BTN_GOLD_GROUP.alpha = 0.4f;
                BTN_GOLD_BUY.interactable = false;
            }
        }
    }

    public void OnGoldBuy()
    {
        int totalCost = (int)(priceData.gold_price * (1 - IngameManager.I.saleOff / 100f));
        if (totalCost <= DataManager.I.saveData.money)
        {
            // The fruit is placed first and money is charged only on success; otherwise
            // GlobalUI.ShowNoSlot is called and nothing is spent.
            if (FruitFieldManager.I.BuyNewFruit(fruit_lv))
            {
                DataManager.I.AddMoney(-totalCost);
                IngameManager.I.UpdateMoney();
            }
            else
            {
                GlobalUI.I.ShowNoSlot();
            }
        }
    }

    public void OnDiamondBuy()
    {
        // Same order as OnGoldBuy, paid in diamonds at the undiscounted price.
        if (priceData.diamond_price <= DataManager.I.saveData.diamond)
        {
            if (FruitFieldManager.I.BuyNewFruit(fruit_lv))
            {
                DataManager.I.AddDiamond(-priceData.diamond_price);
                IngameManager.I.TOPBAR.UpdateDiamond();
            }
            else
            {
                GlobalUI.I.ShowNoSlot();
            }
        }
    }
}
