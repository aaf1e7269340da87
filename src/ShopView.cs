/*
 * Builds the shop's fruit and item lists from config on the first setup and only reloads their
 * data on later visits; Setup also resets to the fruit tab. While the view is shown it listens for
 * coin changes to update the top bar and each fruit row's price state. It subscribes in WalkedIn
 * and unsubscribes in PreWalkOut, so the handler does not stay attached after leaving.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopView : View
{
    private enum SHOP_TAB
    {
      FRUIT = 0,
      OTHER = 1
    }
    private SHOP_TAB currentTab;
    [SerializeField] UITopBar uiTopBar;
    [SerializeField]
    GameObject
    FRUIT_GROUP,
    ORTHER_GROUP;

    [SerializeField] GameObject FRUIT_ITEM_PREFAB;
    [SerializeField] Transform fruitListParent;
    [SerializeField] GameObject OTHER_ITEM_PREFAB;
    [SerializeField] Transform otherListParent;
    [SerializeField] ShopTabBtn fruitTabBtn,otherTabBtn;
    [SerializeField] UnityEngine.U2D.SpriteAtlas FRUIT_PACK;
    [SerializeField] UnityEngine.U2D.SpriteAtlas ITEM_PACK;
    private List<ShopFruitItem> fruitItemList;
    private List<ShopOtherItem> otherItemList;

    public override void Setup(ViewParams viewParams)
    {
        uiTopBar.RefreshData();
        // InitFruitList assigns this list, so non-null means both lists were built on an earlier
        // visit.
        if(fruitItemList != null)
        {
            ReloadFruitList();
            ReloadItemList();
        }
        else
        {
          StartCoroutine(InitFruitList());
          StartCoroutine(InitOtherList());
        }
        currentTab = SHOP_TAB.FRUIT;
        ShowTab();
    }    

    public override void WalkedIn()
    {
        DataManager.OnChangeCoin += OnChangeCoin;
        base.WalkedIn();
    }

    public override bool PreWalkOut()
    {
        DataManager.OnChangeCoin -= OnChangeCoin;
        return base.PreWalkOut();
    }

    void OnChangeCoin()
    {
        uiTopBar.UpdateCoin();
        // The list exists by now: a coroutine runs synchronously up to its first yield, so
        // InitFruitList assigned it during Setup.
        int fleng = fruitItemList.Count;
        for (int i = 0; i < fleng; i++)
        {
            fruitItemList[i].CheckPrice();
        }
    }

    #region  --FRUIT--

     /// <summary>
     /// Creates one row per configured fruit. After one frame, once the layout group and size
     /// fitter have placed the rows, both are turned off so the rows stay where they were laid out.
     /// </summary>
     private IEnumerator InitFruitList()
    {
        fruitItemList = new List<ShopFruitItem>();
        int fruitLeng = ConfigManager.fruitFieldConfig.fruitList.Length;
        for (int i = 0; i < fruitLeng; i++)
        {
            FruitData fruitD = ConfigManager.fruitFieldConfig.fruitList[i];
            GameObject temp = Instantiate(FRUIT_ITEM_PREFAB);
            // SetParent keeps the world transform by default, which can alter local scale, so the
            // scale is reset to keep rows at prefab size.
            temp.transform.SetParent(fruitListParent);
            temp.transform.localScale = Vector3.one;
            ShopFruitItem shopItem = temp.GetComponent<ShopFruitItem>();
            shopItem.SetupData(fruitD, FRUIT_PACK.GetSprite(fruitD.fruit_spr));
            fruitItemList.Add(shopItem);
        }
        yield return null; // Time.deltaTime after instaniate
        fruitListParent.GetComponent<VerticalLayoutGroup>().enabled = false;
        fruitListParent.GetComponent<ContentSizeFitter>().enabled = false;
    }

    private void ReloadFruitList()
    {
        int fruitLeng = fruitItemList.Count;
        for (int i = 0; i < fruitLeng; i++)
        {
            fruitItemList[i].ReloadData();
        }
    }

    #endregion
   
   #region --OTHER--
    /// <summary>
    /// Builds the item rows the same way, then after one frame orders them by status instead of
    /// config order.
    /// </summary>
    private IEnumerator InitOtherList()
    {
        otherItemList = new List<ShopOtherItem>();
        int itemleng = ConfigManager.fruitFieldConfig.itemList.Length;
        for (int i = 0; i < itemleng; i++)
        {
            ItemData itemD = ConfigManager.fruitFieldConfig.itemList[i];
            GameObject temp = Instantiate(OTHER_ITEM_PREFAB);
            temp.transform.SetParent(otherListParent);
            temp.transform.localScale = Vector3.one;
            ShopOtherItem shopItem = temp.GetComponent<ShopOtherItem>();
            shopItem.SetupData(itemD, ITEM_PACK.GetSprite(itemD.item_spr));
            otherItemList.Add(shopItem);
        }
        yield return null;
        SetItemPosition();
    }

    /// <summary>
    /// Two passes set sibling order: all CAN_BUY items first, then all OWNED, each in list order,
    /// with other children after them. For example, statuses [OWNED, CAN_BUY, OWNED] end up as item
    /// 1, item 0, item 2.
    /// </summary>
    private void SetItemPosition()
    {
        int sibblingIndex = 0;
        int fleng = otherItemList.Count;
        for (int i = 0; i < fleng; i++)
        {
            if (otherItemList[i].itemStatus == ITEM_STATUS.CAN_BUY)
            {
                otherItemList[i].transform_.SetSiblingIndex(sibblingIndex);
                sibblingIndex++;
            }
        }
        for (int i = 0; i < fleng; i++)
        {
            if (otherItemList[i].itemStatus == ITEM_STATUS.OWNED)
            {
                otherItemList[i].transform_.SetSiblingIndex(sibblingIndex);
                sibblingIndex++;
            }
        }
    }    

    /// <summary>
    /// The order is rebuilt after reloading, since the statuses that SetItemPosition reads may have
    /// changed.
    /// </summary>
    private void ReloadItemList()
    {
        int itemleng = otherItemList.Count;
        for (int i = 0; i < itemleng; i++)
        {
            otherItemList[i].Reload();
        }
        SetItemPosition();
    }
    #endregion

    #region UI_CALLBACK

    /// <summary>
    /// Acts only when switching away from the other tab, so tapping the active tab does nothing.
    /// </summary>
    public void OnFruitTab()
    {
        if (currentTab == SHOP_TAB.OTHER)
        {
            currentTab = SHOP_TAB.FRUIT;
            ShowTab();
        }
    }

    public void OnOtherTab()
    {
        if (currentTab == SHOP_TAB.FRUIT)
        {
            currentTab = SHOP_TAB.OTHER;
            ShowTab();
        }
    }

    /// <summary>
    /// Shows one group and highlights its button while hiding the other.
    /// </summary>
    void ShowTab()
    {
        if (currentTab == SHOP_TAB.FRUIT)
        {
            FRUIT_GROUP.SetActive(true);
            ORTHER_GROUP.SetActive(false);
            fruitTabBtn.ActiveTab(true);
            otherTabBtn.ActiveTab(false);
        }
        else if (currentTab == SHOP_TAB.OTHER)
        {
            FRUIT_GROUP.SetActive(false);
            ORTHER_GROUP.SetActive(true);
            fruitTabBtn.ActiveTab(false);
            otherTabBtn.ActiveTab(true);
        }
    }
    public void OnClose()
    {
        ViewManager.SwitchView(ViewIndex.MainView);
    }
    
    #endregion
}
