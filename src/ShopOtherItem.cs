/*
 * Shows one cup-priced shop item and its buy state. SetupData fills the name, description and
 * icon, then asks DataManager for the item's status; Reload repeats only the status step. One of
 * four buttons ends up active: buy-on when the item is buyable and the player has enough cups,
 * buy-off when it is buyable but the player is short of cups, owned, or locked for any other
 * status. OnBuy spends through DataManager and switches the entry to owned.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopOtherItem : CachedMonoBehaviour
{
    [SerializeField]
    private Text LBL_ITEM_NAME;
    [SerializeField]
    private Text LBL_ITEM_DES;
    [SerializeField]
    private Image IMG_ITEM_ICON;
    [SerializeField]
    private GameObject BTN_BUY_ON;
    [SerializeField]
    private Text LBL_BUY_ON_PRICE;
    [SerializeField]
    private GameObject BTN_BUY_OFF;
    [SerializeField]
    private Text LBL_BUY_OFF_PRICE;
    [SerializeField]
    private GameObject BTN_OWNED;
    [SerializeField]
    private GameObject BTN_BUY_LOCKED;

    private ItemData itemData;

    /// <summary>
    /// Public so other code can read the status last computed here; hidden from the Inspector
    /// because it is set at run time.
    /// </summary>
    [HideInInspector]
    public ITEM_STATUS itemStatus;

    public void SetupData(ItemData data, Sprite itemSpr)
    {
        itemData = data;

        LBL_ITEM_NAME.text = itemData.item_name;
        LBL_ITEM_DES.text = itemData.item_descript;
        IMG_ITEM_ICON.sprite = itemSpr;

        itemStatus = DataManager.I.CheckItemStatus(itemData);

        if (itemStatus == ITEM_STATUS.CAN_BUY)
        {
            // Cups are the currency here, and a price equal to the cup count counts as affordable.
            if (DataManager.I.saveData.cup >= itemData.item_price)
            {
                LBL_BUY_ON_PRICE.text = itemData.item_price.ToString();
                BTN_BUY_ON.SetActive(true);
                BTN_BUY_OFF.SetActive(false);
                BTN_OWNED.SetActive(false);
                BTN_BUY_LOCKED.SetActive(false);
            }
            else
            {
                LBL_BUY_OFF_PRICE.text = itemData.item_price.ToString();
                BTN_BUY_ON.SetActive(false);
                BTN_BUY_OFF.SetActive(true);
                BTN_OWNED.SetActive(false);
                BTN_BUY_LOCKED.SetActive(false);
            }
        }
        else if (itemStatus == ITEM_STATUS.OWNED)
        {
            BTN_BUY_ON.SetActive(false);
            BTN_BUY_OFF.SetActive(false);
            BTN_OWNED.SetActive(true);
            BTN_BUY_LOCKED.SetActive(false);
        }
        else
        {
            // Any status other than CAN_BUY or OWNED shows the locked button.
            BTN_BUY_ON.SetActive(false);
            BTN_BUY_OFF.SetActive(false);
            BTN_OWNED.SetActive(false);
            BTN_BUY_LOCKED.SetActive(true);
        }
    }

    /// <summary>
    /// Call after cups or ownership change; the text and icon set by SetupData are kept.
    /// </summary>
    public void Reload()
    {
        itemStatus = DataManager.I.CheckItemStatus(itemData);

        if (itemStatus == ITEM_STATUS.CAN_BUY)
        {
            if (DataManager.I.saveData.cup >= itemData.item_price)
            {
                LBL_BUY_ON_PRICE.text = itemData.item_price.ToString();
                BTN_BUY_ON.SetActive(true);
                BTN_BUY_OFF.SetActive(false);
                BTN_OWNED.SetActive(false);
                BTN_BUY_LOCKED.SetActive(false);
            }
            else
            {
                LBL_BUY_OFF_PRICE.text = itemData.item_price.ToString();
                BTN_BUY_ON.SetActive(false);
                BTN_BUY_OFF.SetActive(true);
                BTN_OWNED.SetActive(false);
                BTN_BUY_LOCKED.SetActive(false);
            }
        }
        else if (itemStatus == ITEM_STATUS.OWNED)
        {
            BTN_BUY_ON.SetActive(false);
            BTN_BUY_OFF.SetActive(false);
            BTN_OWNED.SetActive(true);
            BTN_BUY_LOCKED.SetActive(false);
        }
        else
        {
            BTN_BUY_ON.SetActive(false);
            BTN_BUY_OFF.SetActive(false);
            BTN_OWNED.SetActive(false);
            BTN_BUY_LOCKED.SetActive(true);
        }
    }

    public void OnBuy()
    {
        // Cups are checked again at click time, since they can change after the buttons were last
        // drawn.
        if (itemData.item_price <= DataManager.I.saveData.cup)
        {
            DataManager.I.BuyNewItem(itemData);
            BTN_BUY_ON.SetActive(false);
            BTN_BUY_OFF.SetActive(false);
            BTN_OWNED.SetActive(true);
            BTN_BUY_LOCKED.SetActive(false);
            // Set directly instead of asking DataManager again, so the entry reads as owned at
            // once.
            itemStatus = ITEM_STATUS.OWNED;
            // Only shop upgrades make IngameManager recompute the earning increase.
            if (itemData.item_type == ITEM_TYPE.SHOP_UPGRADE)
            {
                IngameManager.I.UpdateInCreaseEarning();
            }
        }
    }
}
